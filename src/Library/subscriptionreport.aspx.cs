/*
 * Produces the library's subscription reports as HTML strings for Ajax calls from the browser. On
 * first load, Page_Load copies the report type from the rtype query string into a hidden field.
 * For type S it also fills the days and department lists that drive the client-side calls.
 * ShowSubscriptions lists subscriptions by a day count, ShowSubscriptionsByYear groups one year's
 * subscriptions by department with subtotals, and ShowMailingAddress lists payment and mailing
 * details. Each method fetches its rows from CAPEmpDAL and reports a null table as a database
 * error.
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
using NsCAPDAL;

public class Library_subscriptionreport : System.Web.UI.Page
{
    /// <summary>
    /// objEmp is replaced with a new CAPEmpDAL at the start of every Ajax method, so no state
    /// carries over between calls.
    /// </summary>
    CAPEmpDAL objEmp;
    protected DropDownList ddlDays;
    protected DropDownList ddldept;
    protected HtmlInputHidden hdnType;
    protected void Page_Load(object sender, EventArgs e)
    {
        Ajax.Utility.RegisterTypeForAjax(typeof(Library_subscriptionreport));
        // The body onload hook and the list setup below run only on the first, non-postback load.
        if (!IsPostBack)
        {
            HtmlGenericControl MasterBody = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (MasterBody != null)
            {
                MasterBody.Attributes.Add("onload", "_onBodyLoad()");
            }
            // Without rtype the hidden field keeps its value from the markup, and the lists below
            // are filled only when that value is S.
            if (Request.QueryString["rtype"] != null)
            {
                hdnType.Value = Request.QueryString["rtype"];
            }
            if (hdnType.Value == "S")
            {
                // Changing the day count calls _fillSubscriptions in the browser with the list
                // itself.
                ddlDays.Attributes.Add("onchange", "_fillSubscriptions(this)");
                // The list holds the values 1 to 60, and index 29 selects 30, so the page opens on
                // a 30-day window.
                for (int i = 1; i <= 60; i++)
                {
                    ddlDays.Items.Add(i.ToString());
                }
                ddlDays.SelectedIndex = 29;
                NsCAPDAL.CAPAdminDAL oAdmin = new NsCAPDAL.CAPAdminDAL();
                ddldept.DataTextField = "departmentname";
                ddldept.DataValueField = "departmentid";
                // GetDepartments is called with 0; its departmentname and departmentid columns
                // become the list's text and values.
                ddldept.DataSource = oAdmin.GetDepartments(0);
                ddldept.DataBind();
                // The -All- entry carries value 0, which ShowSubscriptionsByYear treats as the
                // case that gets a grand total.
                ddldept.Items.Insert(0, new ListItem("-All-", "0"));                
                ddldept.Attributes.Add("onchange", "showSubscriptionsByYear()");
            }
        }
    }
    [Ajax.AjaxMethod]
    public string ShowSubscriptions(int NoOfDays)
    {
        StringBuilder sbHTML = new StringBuilder();
        objEmp = new NsCAPDAL.CAPEmpDAL();
        DataTable dtSub = objEmp.GetSubscriptions(NoOfDays);
        // A null table is reported as a database error and an empty one as no subscriptions found;
        // neither produces a table.
        if (dtSub != null)
        {
            if (dtSub.Rows.Count > 0)
            {
                sbHTML.Append("<center><div id='tblReport' style='background-color:White'>");
                // The day count is echoed into the report title, e.g. 30 gives "... UNTIL 30
                // (days)".
                sbHTML.Append(General.ReportHead("SUBSCRIPTIONS VALID BELOW OR UNTIL " + NoOfDays + " (days)"));
                sbHTML.Append("<table width='100%' cellspacing='1' cellpadding='2' id='tblSubscriptions' style='background-color:Gray'>");
                sbHTML.Append("<tr class='reportHeading1' style='background-color:White'><td style='width:5%'>Sl.No</td><td align='left' style='width:40%'>Journal/Magazine</td>");
                sbHTML.Append("<td style='width:10%'>From</td><td style='width:10%'>To</td><td>No.Days</td><td>S.Date</td>");
                // Serial numbers start at 1 and follow the row order returned by GetSubscriptions.
                int i = 1;
                foreach (DataRow drSub in dtSub.Rows)
                {
                    sbHTML.Append("<tr class='reportData1' style='background-color:White'><td>" + i + "</td>");
                    sbHTML.Append("<td align='left'>" + drSub["JournalName"].ToString() + "</td>");
                    sbHTML.Append("<td>" + drSub["FromPeriod"].ToString() + "</td>");
                    sbHTML.Append("<td>" + drSub["ToPeriod"].ToString() + "</td>");
                    sbHTML.Append("<td>" + drSub["NoOfDays"].ToString() + "</td>");
                    sbHTML.Append("<td>" + drSub["DOS"].ToString() + "</td>");
                    sbHTML.Append("</tr>");
                    i++;
                }
                sbHTML.Append("</table>");
                sbHTML.Append("</div></center>");
                sbHTML.Append(General.AppendUtilityButtons(true, ""));
            }
            else
            {
                sbHTML.Append("<span class='style24'>No subscriptions found !</span>");
            }
        }
        else
        {
            sbHTML.Append("<span class='style24'>Database error !</span>");
        }
        return sbHTML.ToString();
    }
    /// <summary>
    /// Rows are grouped by walking arrdepartmentid, with arrdepartmentname read at the same index,
    /// so arrdepartmentname must be at least as long. Departments print in that array's order, and
    /// rows whose department is not in it are left out.
    /// </summary>
    [Ajax.AjaxMethod]
    public string ShowSubscriptionsByYear(int syear, int departmentid, int[] arrdepartmentid, string[] arrdepartmentname)
    {
        StringBuilder sbHTML = new StringBuilder();
        objEmp = new NsCAPDAL.CAPEmpDAL();
        DataTable dtSub = objEmp.GetSubscriptions(syear,departmentid);
        if (dtSub != null)
        {
            if (dtSub.Rows.Count > 0)
            {
                sbHTML.Append("<div id='tblReport' style='background-color:White'>");
                sbHTML.Append("<table width='95%' cellpadding='2' cellspacing='0' class='reportTable'>");
                sbHTML.Append("<tr><td align='center'>" + General.ReportHead("JOURNALS/MAGAZINES REPORT FOR THE YEAR " + syear) + "</td></tr>");
                // The date line shows the current time as converted by
                // General.ConvertUTCTimeToIndianTime and formatted by General.IndianDateFormat.
                sbHTML.Append("<tr><td align='right' class='reportData1'><b>Date:</b>" + General.IndianDateFormat(General.ConvertUTCTimeToIndianTime()) + "</td></tr>");
                sbHTML.Append("<tr><td valign='top'>");
                sbHTML.Append("<table width='100%' cellpadding='2' cellspacing='0'>");                
                sbHTML.Append("<tr class='reportHeading2WithBackground'>");
                sbHTML.Append("<td class='headcellBorder' align='center'>Sl.No</td>");
                sbHTML.Append("<td class='headcellBorder' align='center'>Entry Type</td>");
                sbHTML.Append("<td class='headcellBorder' align='left'>Title</td>");
                sbHTML.Append("<td class='headcellBorder' align='center'>Periodicity</td>");
                sbHTML.Append("<td class='headcellBorder' align='center'>From Date</td>");
                sbHTML.Append("<td class='headcellBorder' align='center'>To Date</td>");
                sbHTML.Append("<td class='headcellBorder' align='right'>Amount</td>");
                sbHTML.Append("<td class='headcellBorder' align='center'>Cheque/DD<br/>No</td>");
                sbHTML.Append("<td class='headcellBorder' align='center'>Cheque/DD<br/>Date</td>");
                sbHTML.Append("</tr>");
                // si keeps counting across departments, so serials run 1..n over the whole report
                // rather than restarting per group.
                int si=1;
                double gtotal = 0;
                // Worked example: department A with amounts 100 and 250, and department B with 50,
                // give A Total 350 and B Total 50. When departmentid is 0 they also give a Grand
                // Total of 400.
                for (int j = 0; j < arrdepartmentid.Length; j++)
                {                    
                    // arrdepartmentid holds ints, so the filter is a plain numeric comparison on
                    // the departmentid column.
                    DataRow[] drArray = dtSub.Select("departmentid=" + arrdepartmentid[j]);
                    // Departments with no rows get neither a heading nor a total line.
                    if (drArray.Length > 0)
                    {
                        double total = 0;
                        sbHTML.Append("<tr><td colspan='9' class='cellBorder'><b>" + arrdepartmentname[j] + "</b></td></tr>");
                        foreach (DataRow drSub in drArray)
                        {
                            sbHTML.Append("<tr>");
                            sbHTML.Append("<td align='center' class='cellBorder'>" + si + "</td>");
                            sbHTML.Append("<td align='center' class='cellBorder'>" + drSub["entrydescription"].ToString() + "</td>");
                            sbHTML.Append("<td align='left' class='cellBorder'>" + drSub["journalname"].ToString() + "</td>");
                            sbHTML.Append("<td align='left' class='cellBorder'>" + drSub["periodicity"].ToString() + "</td>");
                            sbHTML.Append("<td align='center' class='cellBorder'>" + drSub["FPeriod"].ToString() + "</td>");
                            sbHTML.Append("<td align='center' class='cellBorder'>" + drSub["TPeriod"].ToString() + "</td>");
                            sbHTML.Append("<td align='right' class='cellBorder'>" + drSub["amount"].ToString() + "</td>");
                            sbHTML.Append("<td align='center' class='cellBorder'>" + drSub["chequeno"].ToString() + "</td>");
                            sbHTML.Append("<td align='center' class='cellBorder'>" + drSub["chqdate"].ToString() + "</td>");                            
                            sbHTML.Append("</tr>");
                            total += Convert.ToDouble(drSub["amount"]);
                            si++;
                        }
                        // colspan 6 puts the subtotal under the seventh column, Amount. The final
                        // colspan 2 covers the two cheque columns, matching the nine header cells.
                        sbHTML.Append("<tr><td colspan='6' align='right' class='cellBorder'><b>" + arrdepartmentname[j] + " Total</b></td><td align='right' class='cellBorder'><b>" + total + "</b></td><td colspan='2' class='cellBorder'>&nbsp;</td></tr>");
                        gtotal += total;     
                    }
                }
                // Only departmentid 0, the -All- value set in Page_Load, adds the grand total row.
                if (departmentid == 0)
                {
                    sbHTML.Append("<tr><td colspan='6' align='right' class='cellBorder'><b>Grand Total</b></td><td align='right' class='cellBorder'><b>" + gtotal + "</b></td><td colspan='2' class='cellBorder'>&nbsp;</td></tr>");                    
                }
                sbHTML.Append("</table>");
                sbHTML.Append("</td></tr>");
                sbHTML.Append("</table>");
                sbHTML.Append("</div><br/>");                
                sbHTML.Append(General.AppendUtilityButtons(true, "$('#divReport').html('');ResizeIFrame();"));
            }
            else
            {
                sbHTML.Append("<span class='style24'>No data found</span>");
            }
        }
        else
        {
            sbHTML.Append("<span class='style24'>Error while getting data</span>");
        }
        return sbHTML.ToString();
    }
    /// <summary>
    /// coverage and jtype must each be exactly one character, because char.Parse throws on null or
    /// any other length.
    /// </summary>
    [Ajax.AjaxMethod]
    public string ShowMailingAddress(string coverage, string jtype)
    {
        StringBuilder sbHTML = new StringBuilder();
        objEmp = new NsCAPDAL.CAPEmpDAL();
        DataTable dtSub = objEmp.GetSubscriptions(char.Parse(coverage), char.Parse(jtype));
        // Unlike the other reports, an empty result still produces the headed table, just with no
        // data rows.
        if (dtSub != null)
        {
            sbHTML.Append("<div id='tblReport' style='background-color:White'>");
            sbHTML.Append(General.ReportHead("SUBSCRIPTIONS MAILING ADDRESS"));
            sbHTML.Append("<table  cellspacing='0' cellpadding='2' width='95%' class='reportTable'>");
            sbHTML.Append("<tr class='reportHeading2WithBackground' align='left'>");
            sbHTML.Append("<td class='headcellBorder'>Sl.No</td>");
            sbHTML.Append("<td class='headcellBorder'>Journal/Magazine</td>");
            // Subscription Period spans two columns, filled by the FPeriod and TPeriod cells of
            // each row.
            sbHTML.Append("<td colspan='2' class='headcellBorder'>Subscription Period</td>");
            sbHTML.Append("<td align='right' class='headcellBorder'>Cost</td>");
            sbHTML.Append("<td class='headcellBorder'>DD/Cheque, Favour Of</td>");
            sbHTML.Append("<td class='headcellBorder'>Mailing Address</td>");
            sbHTML.Append("</tr>");
            int i = 1;
            foreach (DataRow drSub in dtSub.Rows)
            {
                sbHTML.Append("<tr align='left'> ");
                sbHTML.Append("<td class='cellBorder'>" + i + "</td>");
                sbHTML.Append("<td class='cellBorder'>" + drSub["JournalName"].ToString() + "</td>");
                sbHTML.Append("<td class='cellBorder'>" + drSub["FPeriod"].ToString() + "</td>");
                sbHTML.Append("<td class='cellBorder'>" + drSub["TPeriod"].ToString() + "</td>");
                sbHTML.Append("<td align='right' class='cellBorder'>");
                double Cost = Convert.ToDouble(drSub["Amount"]);
                // A cost above zero is printed with the #.00 format and the row's currency, e.g.
                // 1500 becomes 1500.00 and 0.5 becomes .50. Zero or less leaves the cell blank.
                if (Cost > 0)
                {
                    sbHTML.Append(Cost.ToString("#.00") + " " + drSub["Currency"].ToString());
                }
                else
                {
                    sbHTML.Append("&nbsp;");
                }
                sbHTML.Append("</td>");
                // PayMode "-" leaves the cell blank. "D" shows DD and every other value shows
                // Cheque, followed by the payee from InFavourOf.
                if (drSub["PayMode"].ToString() != "-")
                {
                    sbHTML.Append("<td class='cellBorder'>" + ((drSub["PayMode"].ToString() == "D") ? "DD" : "Cheque") + ", " + drSub["InFavourOf"].ToString() + "</td>");
                }
                else
                {
                    sbHTML.Append("<td class='cellBorder'>" + "&nbsp;" + "</td>");
                }
                sbHTML.Append("<td class='cellBorder'>" + drSub["MailingAddress"].ToString() + "</td>");
                sbHTML.Append("</tr>");
                i++;
            }
            sbHTML.Append("</table>");
            sbHTML.Append("</div><br/>");
            sbHTML.Append(General.AppendUtilityButtons(true, ""));
        }
        else
        {
            sbHTML.Append("<span class='style24'>Sorry, database error !</span>");
        }
        return sbHTML.ToString();
    }
}
