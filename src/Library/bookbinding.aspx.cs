/*
 * Looks up one book by accession number and lets the user change its status, all through two Ajax
 * calls. ShowBookDetails returns an HTML fragment containing the book's details, a status
 * drop-down whose title attribute holds the current status code, and update and cancel buttons
 * wired to client functions. UpdateStatus passes the chosen and previous status codes to CAPEmpDAL
 * and returns its reply string unchanged. Each call creates its own CAPEmpDAL before use.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Net.Mail;
using System.Web.Configuration;
using NsCAPDAL;
using System.Text;
using AmountInWords;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
public class Library_bookbinding : System.Web.UI.Page
{
    /// <summary>
    /// Overwritten with a new instance at the start of each Ajax method, so no state carries over
    /// between calls through this field.
    /// </summary>
    CAPEmpDAL objEmp;
    protected void Page_Load(object sender, EventArgs e)
    {
        Ajax.Utility.RegisterTypeForAjax(typeof(Library_bookbinding));
        if (!IsPostBack)
        {
            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (body != null)
            {
                // Makes the browser call the client function _onBodyLoad when the master page's
                // body finishes loading, on first load only.
                body.Attributes.Add("onload", "_onBodyLoad()");
            }
        }
    }
    #region Server functions from Aspx Page
    [Ajax.AjaxMethod()]
    public string ShowBookDetails(string AccNo)
    {
        StringBuilder sb = new StringBuilder();
        objEmp = new CAPEmpDAL();
        // Numeric input is normalised through int.Parse, which drops leading zeros: "00123"
        // becomes "123". Any other input is searched exactly as typed.
        if (General.IsNumber(AccNo))
        {
            AccNo = Convert.ToString(int.Parse(AccNo));
        }
        // Searches with mode 'N'. If several rows match, only the first is shown.
        DataTable dt = objEmp.BookSearchNew('N', AccNo);
        if (dt != null)
        {
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                // Convert.ToChar needs a one-character value here; an empty string or DBNull in
                // BookStatus throws.
                char bookStatus = Convert.ToChar(dr["BookStatus"]);
                sb.Append("<table width='80%' class='popupTable' cellspacing='0' cellpadding='2'>");
                sb.Append("<tr><td style='width:25%' align='right'>Title</td><td style='width:1%'>:</td><td align='left'>" + HttpUtility.HtmlEncode(dr["Title"].ToString()) + "</td></tr>");
                sb.Append("<tr><td align='right'>Author</td><td>:</td><td align='left'>" + HttpUtility.HtmlEncode(dr["Author"].ToString()) + "</td></tr>");
                sb.Append("<tr><td align='right'>Publisher</td><td>:</td><td align='left'>" + HttpUtility.HtmlEncode(dr["PublisherName"].ToString()) + "</td></tr>");
                sb.Append("<tr><td align='right'>Call.No</td><td>:</td><td align='left'>" + HttpUtility.HtmlEncode(dr["CallNo"].ToString()) + "</td></tr>");
                sb.Append("<tr><td align='right'>Status</td><td>:</td>");
                sb.Append("<td align='left'>");
                // The current status is stored in the title attribute, where client script can
                // read it back as the previous status. The option values are single letters,
                // matching what UpdateStatus converts with Convert.ToChar.
                sb.Append("<select id='ddlStatus' title='"+HttpUtility.HtmlAttributeEncode(bookStatus.ToString())+"'><option value='0'>-Select-</option>");
                sb.Append("<option value='A'>AVAILABLE</option>");
                sb.Append("<option value='B'>BINDING</option>");
                sb.Append("<option value='M'>DAMAGED</option>");
                sb.Append("<option value='D'>DEPARTMENTAL LIBRARY</option>");
                sb.Append("<option value='I'>ISSUED</option>");
                sb.Append("<option value='L'>LOST</option>");
                sb.Append("<option value='R'>REFERENCE</option>");
                sb.Append("<option value='P'>REPLACED</option>");
                sb.Append("<option value='S'>SHELF</option>");
                sb.Append("<option value='W'>WITHDRAWLS</option>");
                sb.Append("<option value='X'>XEROX COPIES</option>");
                sb.Append("</select>");
                sb.Append("</td></tr>");
                sb.Append("</table>");
                sb.Append("<br/><input type='button' value='Update Status' class='buttonStyle' onclick='_onUpdateClick()'/>");
                sb.Append("<input type='button' value='Cancel' class='buttonStyle' onclick='_onCancel()'/>");
            }
            else
            {
                // Zero rows and a null table produce different messages, so a missing accession
                // number can be told apart from a failed query.
                sb.Append("<span class='style24'>Acc.No doesn't exists</span>");
            }
        }
        else
        {
            sb.Append("<span class='style24'>Sorry, database error !</span>");
        }
        return sb.ToString();
    }
    [Ajax.AjaxMethod()]
    public string UpdateStatus(string accNo, string bookStatus, string previousStatus)
    {
        objEmp = new CAPEmpDAL();
        // Both codes must be exactly one character, because Convert.ToChar throws on null or
        // longer strings. The '0' value of the placeholder option would pass through as the
        // character '0'.
        return objEmp.UpdateBookStatus(accNo, Convert.ToChar(bookStatus), Convert.ToChar(previousStatus));
    }
    #endregion
}
