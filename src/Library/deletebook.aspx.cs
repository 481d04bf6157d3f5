/*
 * Runs a book-deletion page. The browser script calls two server methods through the Ajax library:
 * one looks up a book by accession number and returns an HTML fragment, and the other deletes the
 * book. Page_Load registers the class so those calls can reach it, and on the first request only
 * it sets the master page body's onload to a client function. The fragment's Delete button carries
 * the accession number back to DeleteBook, so the lookup comes before the deletion in the normal
 * flow.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using Ajax;
using NsCAPDAL;

public partial class Library_deletebook : System.Web.UI.Page
{
    /// <summary>
    /// Page_Load never sets this; each Ajax method assigns a new instance before using it.
    /// </summary>
    CAPEmpDAL objEmp;

    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Library_deletebook));
        if (!IsPostBack)
        {
            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (body != null)
            {
                body.Attributes.Add("onload", "_onBodyLoad()");
            }
        }
    }
    [Ajax.AjaxMethod()]
    public string GetBookDetails(string AccNo)
    {
        StringBuilder stb = new StringBuilder();
        objEmp = new CAPEmpDAL();
        DataTable dt = objEmp.GetBookDetails(AccNo);
        // A null table is reported as a database error, while an empty table means the accession
        // number matched nothing. If several rows match, only the first is shown.
        if (dt != null)
        {
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                stb.Append("<center><table width='80%' id='tblDetails' class='popupTable'>");
                stb.Append("<tr><td style='width:40%' align='right'>Title</td><td style='width:1%'>:</td><td align='left'>" + dr["Title"].ToString() + "</td></tr>");
                stb.Append("<tr><td align='right'>Call.No</td><td>:</td><td align='left'>" + dr["CallNo"].ToString() + "</td></tr>");
                stb.Append("<tr><td align='right'>Publisher</td><td>:</td><td align='left'>" + dr["Publisher"].ToString() + "</td></tr>");
                stb.Append("<tr><td align='right'>Author</td><td>:</td><td align='left'>" + dr["Author"].ToString() + "</td></tr>");
                // The accession number is written into the Delete button's onclick, so the client
                // can pass it back to DeleteBook without keeping it anywhere else.
                stb.Append("<tr><td align='right' colspan='2'><input type='button' value='Delete' class='buttonStyle' onclick=\"_deleteBook('" + AccNo + "')\"/></td><td align='left'><input type='button' value='Cancel' class='buttonStyle' onclick='_deleteCancel()'/></td></tr>");
                stb.Append("</table></center>");
            }
            else
            {
                stb.Append("<center><span class='subMainHead' >Invalid Acc.No</span></center>");
            }
        }
        else
        {
            stb.Append("<center><span class='subMainHead'>Database error...</span></center>");
        }
        return stb.ToString();
    }
    [Ajax.AjaxMethod()]
    public string DeleteBook(string AccNo)
    {
        objEmp = new CAPEmpDAL();
        // The data layer's string result goes back to the browser script unchanged.
        return objEmp.DeleteBookByAccNo(AccNo);
    }
}
