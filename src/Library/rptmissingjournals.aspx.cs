/*
 * Produces the missing-journals report for one year as an HTML string, which client script fetches
 * through the single Ajax method. The page load only registers the class with the Ajax library.
 * The method queries GetMissingJournals, writes one row per journal with its subscription period
 * and missing issues, and falls back to a short message when the query yields null or no rows.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NsCAPDAL;
using Ajax;
using System.Text;

public partial class Library_rptmissingjournals : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Library_rptmissingjournals));
    }
    [Ajax.AjaxMethod()]
    public string ShowMissingJournals(int searchyear)
    {
        StringBuilder sbData = new StringBuilder();
        CAPEmpDAL objLib = new CAPEmpDAL();
        DataTable dt = objLib.GetMissingJournals(searchyear);
        if(dt!=null)
        {
            if (dt.Rows.Count > 0)
            {
                sbData.Append("<div id='tblReport' style='background-color:White'>");
                sbData.Append("<table width='95%' cellpadding='2' cellspacing='0'>");
                sbData.Append("<tr><td align='center'>" + General.ReportHead("MISSING JOURNALS FOR THE YEAR " + searchyear) + "</td></tr>");
                // The report date is the current UTC time converted by
                // General.ConvertUTCTimeToIndianTime and formatted by General.IndianDateFormat,
                // not a date taken from the data.
                sbData.Append("<tr><td align='right' class='reportData1'><b>Date:" + General.IndianDateFormat(General.ConvertUTCTimeToIndianTime()) + "</b></td></tr>");
                sbData.Append("<tr><td valign='top'>");
                sbData.Append("<table width='100%' cellpadding='2' cellspacing='0'>");
                sbData.Append("<tr class='reportHeading2WithBackground'>");
                sbData.Append("<td class='headcellBorder' align='center'>Sl.No</td>");
                sbData.Append("<td class='headcellBorder' align='center'>Entry Type</td>");
                sbData.Append("<td class='headcellBorder' align='center'>Periodicity</td>");
                sbData.Append("<td class='headcellBorder' align='center'>Subscription Period</td>");
                sbData.Append("<td class='headcellBorder' align='left'>Title</td>");
                sbData.Append("<td class='headcellBorder' align='center'>Missing Issues</td>");
                sbData.Append("<td class='headcellBorder' align='center'>Serial Numbers</td>");
                sbData.Append("</tr>");
                // Serial number for display only, counting rows from 1 in query order.
                int i = 1;
                foreach (DataRow dr in dt.Rows)
                {
                    sbData.Append("<tr>");
                    sbData.Append("<td class='cellBorder' align='center'>" + i + "</td>");
                    sbData.Append("<td class='cellBorder' align='center'>" + dr["entrytype"].ToString() + "</td>");
                    sbData.Append("<td class='cellBorder' align='center'>" + dr["periodicity"].ToString() + "</td>");
                    // The subscription period cell stacks sfdate above stdate with a 'to' line
                    // between them.
                    sbData.Append("<td class='cellBorder' align='center'>" + dr["sfdate"].ToString() + "<br/>to</br>" + dr["stdate"].ToString() + "</td>");
                    sbData.Append("<td class='cellBorder' align='left'>" + dr["jtitle"].ToString() + "</td>");
                    // TrimEnd drops any trailing commas from the missing-month and serial lists,
                    // e.g. "1,3," becomes "1,3"; it strips every trailing comma, not just one.
                    sbData.Append("<td class='cellBorder' align='left'>" + dr["missingmonths"].ToString().TrimEnd(',') + "</td>");
                    sbData.Append("<td class='cellBorder' align='left'>" + dr["missingslno"].ToString().TrimEnd(',') + "</td>");
                    sbData.Append("</tr>");
                    i++;
                }
                sbData.Append("</table>");
                sbData.Append("</td></tr>");
                sbData.Append("</table>");
                sbData.Append("</div><br/>");
                // The second argument is script text that empties #divreport and calls
                // ResizeIFrame, handed to General.AppendUtilityButtons together with true.
                sbData.Append(General.AppendUtilityButtons(true, "$('#divreport').html('');ResizeIFrame();"));                
            }
            else
            {
                // A non-null table with zero rows gets this message; a null table gets the error
                // message below.
                sbData.Append("<span class='style24'>No data found</span>");
            }
        }
        else
        {
            sbData.Append("<span class='style24'>Error while getting data</span>");
        }
        return sbData.ToString();
    }
}
