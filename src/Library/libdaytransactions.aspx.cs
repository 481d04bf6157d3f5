/*
 * Builds a one-day circulation report for the library. ShowLibTransactions is called from the
 * browser through the Ajax library. It asks CAPEmpDAL for a DataSet of six tables (student and
 * staff issues, returns and renewals, in that order) and turns it into one HTML string with one
 * section per table. Each section always gets its heading, followed either by a numbered table of
 * its rows or by a one-line "No ..." message. Utility buttons close the report.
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
public class Library_libdaytransactions : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only registers the page type for Ajax; unlike the other library pages, there is no
        // first-load setup here.
        Ajax.Utility.RegisterTypeForAjax(typeof(Library_libdaytransactions));
    }
    #region Server functions from Aspx Page
    /// <summary>
    /// transDate is passed unchanged to the data layer, so its format is whatever
    /// GetLibraryDayTransactions accepts. It is also echoed, HTML-encoded, in the report title.
    /// </summary>
    [Ajax.AjaxMethod()]
    public string ShowLibTransactions(string transDate)
    {
        // All six sections are appended to this one builder and returned as a single string;
        // nothing is written to the response directly.
        StringBuilder sb = new StringBuilder();
        CAPEmpDAL objEmp = new CAPEmpDAL();
        DataSet ds = objEmp.GetLibraryDayTransactions(transDate);
        // A null DataSet produces an empty string, with no error message and no buttons.
        if (ds != null)
        {
            // Tables are read by position, so the data layer must return them in this order. A
            // DataSet with fewer than six tables throws IndexOutOfRangeException at the first
            // missing index.
            DataTable dtStudentIssues = ds.Tables[0];
            DataTable dtStaffIssues = ds.Tables[1];
            DataTable dtStudentReturns = ds.Tables[2];
            DataTable dtStaffReturns = ds.Tables[3];
            DataTable dtStudentRenewals = ds.Tables[4];
            DataTable dtStaffRenewals = ds.Tables[5];
            // The outer table holds one full-width cell for each heading, section body or spacer
            // row.
            sb.Append("<div id='tblReport' style='background-color:White'>");
            sb.Append("<table width='98%' cellpadding='2' cellspacing='0' class='reportTable'>");
            sb.Append("<tr><td>"+General.ReportHead("LIBRARY TRANSACTIONS ON " +HttpUtility.HtmlEncode(transDate))+"</td></tr>");

            // The same section pattern repeats six times below: a heading row, then either a
            // nested table of rows or a message, then a blank spacer row.
            sb.Append("<tr><td class='reportHeading1'>STUDENTS ISSUES</td></tr>");
            // A table with zero rows still gets its heading, followed by the message row instead
            // of a nested table.
            if (dtStudentIssues.Rows.Count > 0)
            {
                sb.Append("<tr><td><table width='100%' cellspacing='0' cellpadding='2'>");
                // Only this first section's header uses the WithBackground heading style; the
                // other five sections use reportHeading2.
                sb.Append("<tr align='left' class='reportHeading2WithBackground'><td>Sl.No</td><td>Acc.No</td><td>Title</td><td>Author(s)</td>");
                sb.Append("<td>Roll.No</td><td>Student Name</td><td>Semester, Branch</td>");
                // The serial number restarts at 1 in each section, so it counts rows within a
                // section, not across the whole report.
                int i = 1;
                foreach (DataRow dr in dtStudentIssues.Rows)
                {
                    sb.Append("<tr align='left'><td class='cellBorder'>" + i + "</td>");
                    sb.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["AccNo"].ToString()) + "</td>");
                    sb.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["Title"].ToString()) + "</td>");
                    sb.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["Authors"].ToString()) + "</td>");
                    sb.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["RollNo"].ToString()) + "</td>");
                    sb.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["StudentName"].ToString()) + "</td>");
                    // Semester and branch share one cell. "S3" with branch "CSE" gives "S3, CSE".
                    // An empty branch, including a DBNull one (whose ToString is empty), leaves
                    // just "S3" with no trailing comma.
                    sb.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["SemesterName"].ToString()) + (dr["Branch"].ToString() != "" ? ", " + HttpUtility.HtmlEncode(dr["Branch"].ToString()) : "") + "</td>");
                    sb.Append("</tr>");
                    i++;
                }
                sb.Append("</table></td></tr>");
                // The spacer row separates this section from the next heading, in both the table
                // branch and the message branch.
                sb.Append("<tr><td>&nbsp;</td></tr>");
            }
            else
            {
                sb.Append("<tr><td class='reportData1'>No student issues...</td></tr><tr><td>&nbsp;</td></tr>");
            }

            // Staff sections show employee code, name and department where student sections show
            // roll number, student name and semester.
            sb.Append("<tr><td class='reportHeading1'>STAFF ISSUES</td></tr>");
            if (dtStaffIssues.Rows.Count > 0)
            {
                sb.Append("<tr><td><table width='100%' cellspacing='0' cellpadding='2'>");
                sb.Append("<tr align='left' class='reportHeading2'><td>Sl.No</td><td>Acc.No</td><td>Title</td><td>Author(s)</td>");
                sb.Append("<td>Emp.Code</td><td>Emp.Name</td><td>Department</td>");
                int i = 1;
                foreach (DataRow dr in dtStaffIssues.Rows)
                {
                    sb.Append("<tr align='left'><td class='cellBorder'>" + i + "</td>");
                    sb.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["AccNo"].ToString()) + "</td>");
                    sb.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["Title"].ToString()) + "</td>");
                    sb.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["Authors"].ToString()) + "</td>");
                    sb.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["EmployeeCode"].ToString()) + "</td>");
                    sb.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["EmployeeName"].ToString()) + "</td>");
                    sb.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["Department"].ToString()) + "</td>");
                    sb.Append("</tr>");
                    i++;
                }

                sb.Append("</table></td></tr>");
                sb.Append("<tr><td>&nbsp;</td></tr>");
            }
            else
            {
                sb.Append("<tr><td class='reportData1'>No staff issues...</td></tr><tr><td>&nbsp;</td></tr>");
            }


            // Return sections add an issue-date column. They draw lines through border='1' on the
            // nested table as well as through the cellBorder class on each cell.
            sb.Append("<tr><td class='reportHeading1'>STUDENT RETURNS</td></tr>");
            if (dtStudentReturns.Rows.Count > 0)
            {
                sb.Append("<tr><td><table width='100%' cellspacing='0' cellpadding='2' border='1'>");
                sb.Append("<tr align='left' class='reportHeading2'><td>Sl.No</td><td>Acc.No</td><td>Title</td><td>Author(s)</td>");
                sb.Append("<td>Issue.Date</td><td>Roll.No</td><td>Student Name</td><td>Semester, Branch</td>");
                int i = 1;
                foreach (DataRow dr in dtStudentReturns.Rows)
                {
                    sb.Append("<tr class='reportData2' align='left'><td class='cellBorder'>" + i + "</td>");
                    sb.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["AccNo"].ToString()) + "</td>");
                    sb.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["Title"].ToString()) + "</td>");
                    sb.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["Authors"].ToString()) + "</td>");
                    // IssueDate is printed through ToString, so its text depends on the column's
                    // data type and the server's culture settings.
                    sb.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["IssueDate"].ToString()) + "</td>");
                    sb.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["RollNo"].ToString()) + "</td>");
                    sb.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["StudentName"].ToString()) + "</td>");
                    sb.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["SemesterName"].ToString()) + (dr["Branch"].ToString() != "" ? ", " + HttpUtility.HtmlEncode(dr["Branch"].ToString()) : "") + "</td>");
                    sb.Append("</tr>");
                    i++;
                }
                sb.Append("</table></td></tr>");
                sb.Append("<tr><td>&nbsp;</td></tr>");
            }
            else
            {
                sb.Append("<tr><td class='reportData1'>No student returns...</td></tr><tr><td>&nbsp;</td></tr>");
            }

            // Staff returns pair the issue date with employee columns; the date heading reads
            // "Issued On" here.
            sb.Append("<tr><td class='reportHeading1'>STAFF RETURNS</td></tr>");
            if (dtStaffReturns.Rows.Count > 0)
            {
                sb.Append("<tr><td><table width='100%' cellspacing='0' cellpadding='2' border='1'>");
                sb.Append("<tr align='left' class='reportHeading2'><td>Sl.No</td><td>Acc.No</td><td>Title</td><td>Author(s)</td>");
                sb.Append("<td>Issued On</td><td>Emp.Code</td><td>Emp.Name</td><td>Department</td>");
                int i = 1;
                foreach (DataRow dr in dtStaffReturns.Rows)
                {
                    sb.Append("<tr class='reportData2' align='left'><td class='cellBorder'>" + i + "</td>");
                    sb.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["AccNo"].ToString()) + "</td>");
                    sb.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["Title"].ToString()) + "</td>");
                    sb.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["Authors"].ToString()) + "</td>");
                    sb.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["IssueDate"].ToString()) + "</td>");
                    sb.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["EmployeeCode"].ToString()) + "</td>");
                    sb.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["EmployeeName"].ToString()) + "</td>");
                    sb.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["Department"].ToString()) + "</td>");
                    sb.Append("</tr>");
                    i++;
                }
                sb.Append("</table></td></tr>");
                sb.Append("<tr><td>&nbsp;</td></tr>");
            }
            else
            {
                sb.Append("<tr><td class='reportData1'>No sstaff returns...</td></tr><tr><td>&nbsp;</td></tr>");
            }

            // Renewals use the same columns as returns, but their cells carry no cellBorder class,
            // so the lines come only from the table's border attribute.
            sb.Append("<tr><td class='reportHeading1'>STUDENT RENEWALS</td></tr>");
            if (dtStudentRenewals.Rows.Count > 0)
            {
                sb.Append("<tr><td><table width='100%' cellspacing='0' cellpadding='2' border='1'>");
                sb.Append("<tr align='left' class='reportHeading2'><td>Sl.No</td><td>Acc.No</td><td>Title</td><td>Author(s)</td>");
                sb.Append("<td>Issue.Date</td><td>Roll.No</td><td>Student Name</td><td>Semester, Branch</td>");
                int i = 1;
                foreach (DataRow dr in dtStudentRenewals.Rows)
                {
                    sb.Append("<tr class='reportData2' align='left'><td>" + i + "</td>");
                    sb.Append("<td>" + HttpUtility.HtmlEncode(dr["AccNo"].ToString()) + "</td>");
                    sb.Append("<td>" + HttpUtility.HtmlEncode(dr["Title"].ToString()) + "</td>");
                    sb.Append("<td>" + HttpUtility.HtmlEncode(dr["Authors"].ToString()) + "</td>");
                    sb.Append("<td>" + HttpUtility.HtmlEncode(dr["IssueDate"].ToString()) + "</td>");
                    sb.Append("<td>" + HttpUtility.HtmlEncode(dr["RollNo"].ToString()) + "</td>");
                    sb.Append("<td>" + HttpUtility.HtmlEncode(dr["StudentName"].ToString()) + "</td>");
                    sb.Append("<td>" + HttpUtility.HtmlEncode(dr["SemesterName"].ToString()) + (dr["Branch"].ToString() != "" ? ", " + HttpUtility.HtmlEncode(dr["Branch"].ToString()) : "") + "</td>");
                    sb.Append("</tr>");
                    i++;
                }
                sb.Append("</table></td></tr>");
                sb.Append("<tr><td>&nbsp;</td></tr>");
            }
            else
            {
                sb.Append("<tr><td class='reportData1'>No student renewals...</td></tr><tr><td>&nbsp;</td></tr>");
            }

            // Staff renewals mirror the staff-return columns, with Issue.Date as the date heading.
            sb.Append("<tr><td class='reportHeading1'>STAFF RENEWALS</td></tr>");
            if (dtStaffRenewals.Rows.Count > 0)
            {
                sb.Append("<tr><td><table width='100%' cellspacing='0' cellpadding='2' border='1'>");
                sb.Append("<tr align='left' class='reportHeading2'><td>Sl.No</td><td>Acc.No</td><td>Title</td><td>Author(s)</td>");
                sb.Append("<td>Issue.Date</td><td>Emp.Code</td><td>Emp.Name</td><td>Department</td>");
                int i = 1;
                foreach (DataRow dr in dtStaffRenewals.Rows)
                {
                    sb.Append("<tr class='reportData2' align='left'><td>" + i + "</td>");
                    sb.Append("<td>" + HttpUtility.HtmlEncode(dr["AccNo"].ToString()) + "</td>");
                    sb.Append("<td>" + HttpUtility.HtmlEncode(dr["Title"].ToString()) + "</td>");
                    sb.Append("<td>" + HttpUtility.HtmlEncode(dr["Authors"].ToString()) + "</td>");
                    sb.Append("<td>" + HttpUtility.HtmlEncode(dr["IssueDate"].ToString()) + "</td>");
                    sb.Append("<td>" + HttpUtility.HtmlEncode(dr["EmployeeCode"].ToString()) + "</td>");
                    sb.Append("<td>" + HttpUtility.HtmlEncode(dr["EmployeeName"].ToString()) + "</td>");
                    sb.Append("<td>" + HttpUtility.HtmlEncode(dr["Department"].ToString()) + "</td>");
                    sb.Append("</tr>");
                    i++;
                }
                sb.Append("</table></td></tr>");
                sb.Append("<tr><td>&nbsp;</td></tr>");
            }
            else
            {
                sb.Append("<tr><td class='reportData1'>No staff renewals...</td></tr><tr><td>&nbsp;</td></tr>");
            }
            // Closes the outer table and the tblReport wrapper before the buttons, so the buttons
            // sit outside the report block.
            sb.Append("</table>");
            sb.Append("</div>");
            // Unlike the back-volumes report, the buttons are added whenever the DataSet exists,
            // even if all six sections are empty. Their script clears _divreport's content and
            // resizes the frame.
            sb.Append("<br/>" + General.AppendUtilityButtons(true, "_divreport.innerHTML='';ResizeIFrame();"));
        }
        return sb.ToString();
    }
    #endregion
}
