/*
 * Shows a back-volumes report. On first load, the year list gets the current year in Indian time
 * and the nine years before it, and the master page's body is set to run a client script on load.
 * Client script then calls ShowReport through the Ajax library. ShowReport reads back-volume rows
 * from CAPEmpDAL and returns one HTML string: a header table plus one numbered row per volume, for
 * the browser to insert.
 */
using System;
using System.Data;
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
public class Library_backvolumesreport : System.Web.UI.Page
{
    /// <summary>
    /// Both lists are assigned when the page's control tree is built. ddlMonth comes with twelve
    /// fixed month items, and ddlYear stays empty until Page_Load fills it.
    /// </summary>
    protected DropDownList ddlMonth;
    protected DropDownList ddlYear;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, so the AjaxMethod-marked methods stay
        // callable from the browser.
        Ajax.Utility.RegisterTypeForAjax(typeof(Library_backvolumesreport));
        if (!IsPostBack)
        {
            int currentyear = General.ConvertUTCTimeToIndianTime().Year;
            // Adds ten years, newest first: for a current year Y the items are Y, Y-1, and so on
            // down to Y-9.
            for (int i = 0; i < 10; i++)
            {
                ddlYear.Items.Add(currentyear.ToString());
                currentyear--;
            }
            // The onload attribute is set only when the master page exposes a MasterBody control;
            // otherwise this step is skipped.
            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (body != null)
            {
                body.Attributes.Add("onload", "_onRadioClick('A')");
            }
        }
    }
    #region Server functions from Aspx Page
    [Ajax.AjaxMethod()]
    public string ShowReport(string SearchPeriod)
    {
        StringBuilder sb = new StringBuilder();
        CAPEmpDAL objEmp = new CAPEmpDAL();
        DataTable dt;
        // An empty period selects the parameterless overload. A null period is not equal to the
        // empty string, so it goes to the overload that takes the period.
        if (SearchPeriod == "")
        {
            dt = objEmp.GetBackVolumes();
        }
        else
        {
            dt = objEmp.GetBackVolumes(SearchPeriod);
        }
        // When the data layer returns null, nothing is appended and the method returns an empty
        // string.
        if (dt != null)
        {
            // i is both the serial number shown in each row and a counter: after the loop, i is
            // one more than the number of rows written.
            int i = 1;
            sb.Append("<div id='tblReport' style='background-color:White'>");
            sb.Append("<table width='95%' cellpadding='2' cellspacing='0' class='reportTable'>");
            sb.Append("<tr><td>");
            sb.Append(General.ReportHead("BACK VOLUMES"));
            sb.Append("</td></tr>");
            sb.Append("<tr><td valign='top'>");
            sb.Append("<table cellspacing='0' cellpadding='2' width='100%'>");
            sb.Append("<tr class='reportHeading2WithBackground'>");
            sb.Append("<td>Sl.No</td><td align='left'>Vol.No</td><td align='left'>Title</td>");
            sb.Append("<td>From</td><td>To</td><td>From.No</td><td>To.No</td></tr>");
            sb.Append("</tr>");
            foreach (DataRow dr in dt.Rows)
            {
                sb.Append("<tr>");
                sb.Append("<td class='cellBorder'>" + i + "</td>");
                // Every column value is HTML-encoded before it goes into the markup, and DBNull
                // values print as empty cells.
                sb.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["VolumeNo"].ToString()) + "</td>");
                sb.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["Title"].ToString()) + "</td>");
                sb.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["FromPeriod"].ToString()) + "</td>");
                sb.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["ToPeriod"].ToString()) + "</td>");
                sb.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["IssueFrom"].ToString()) + "</td>");
                sb.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["IssueTo"].ToString()) + "</td>");
                sb.Append("</tr>");
                i++;
            }
            sb.Append("</table>");
            sb.Append("</td></tr>");
            sb.Append("</table>");
            sb.Append("</div><br/>");
            // The utility buttons appear only when at least one row was written; for example, with
            // three rows i ends at 4. Their script empties divReport and resizes the frame.
            if (i > 1)
            {
                sb.Append(General.AppendUtilityButtons(true, "$('#divReport').html('');ResizeIFrame();"));
            }
        }
        return sb.ToString();
    }
    #endregion
}
