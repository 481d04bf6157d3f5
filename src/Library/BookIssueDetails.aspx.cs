/*
 * Shows who currently holds one library book. Page_Load takes the accession number from the AccNo
 * query string and asks CAPEmpDAL for its issue record. It then writes a heading into the label
 * and an HTML table into divIssue. The table layout depends on which columns the record carries: a
 * student layout when a Name column exists, an employee layout otherwise. Both controls are
 * created and assigned by library_bookissuedetails_aspx before Page_Load runs.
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
using System.Text;

public class Library_BookIssueDetails : System.Web.UI.Page
{
    /// <summary>
    /// Heading label; its text stays empty when AccNo is missing or no issue row is found.
    /// </summary>
    protected Label lblAccNo;
    protected HtmlGenericControl divIssue;

    protected void Page_Load(object sender, EventArgs e)
    {
        CAPEmpDAL objEmp = new CAPEmpDAL();

        if (Request.QueryString["AccNo"] != null)
        {

            DataTable dtIssue = objEmp.GetBookIssueDetails(Request.QueryString["AccNo"]);
            // With no matching rows both controls keep their markup content, so the page shows an
            // empty body.
            if (dtIssue.Rows.Count > 0)
            {
                this.lblAccNo.Text = "Book Issue Details of AccNo: " + HttpUtility.HtmlEncode(Request.QueryString["AccNo"]);
                // Only the first row is rendered; any further rows are ignored.
                DataRow dr = dtIssue.Rows[0];
                StringBuilder htm = new StringBuilder();
                htm.Append("<table width='100%' cellspacing='0' cellpadding='2' class='gvStyle'>");
                htm.Append("<tr align='left' class='gvHeaderStyle'>");

                // A Name column marks a student issue with RollNo, Course, Branch and Semester.
                // Without it, the row is read through the employee columns EmployeeCode,
                // EmployeeName and DepartmentName.
                if (dtIssue.Columns.IndexOf("Name")>-1)
                {
                    htm.Append("<td style='width:15%'>RollNo.</td><td style='width:25%'>Name</td><td style='width:10%'>Course</td> ");
                    htm.Append("<td style='width:10%'>Branch</td> <td style='width:10%'>Semester</td> <td style='width:15%'>Issue.Date</td><td>Due.Date</td></tr>");
                    htm.Append("<tr align='left'><td style='text-transform:capitalize'>" + HttpUtility.HtmlEncode(dr["RollNo"].ToString()) + "</td>");
                    htm.Append("<td>" + HttpUtility.HtmlEncode(dr["Name"].ToString()) + "</td><td>" + HttpUtility.HtmlEncode(dr["Course"].ToString()) + "</td>");
                    htm.Append("<td>" + HttpUtility.HtmlEncode(dr["Branch"].ToString()) + "</td><td>" + HttpUtility.HtmlEncode(dr["Semester"].ToString()) + "</td><td>" + dr["IssueDate"].ToString() + "</td><td>" + dr["DueDate"].ToString() + "</td></tr>");
                }
                else
                {
                    htm.Append("<td style='width:20%'>Employee Code.</td><td style='width:35%'>Name</td><td style='width:25%'>Department</td> ");
                    htm.Append("<td style='width:20%'>IssueDate</td><td>Due.Date</td> </tr>");
                    htm.Append("<tr align='left'><td style='text-transform:capitalize'>" + HttpUtility.HtmlEncode(dr["EmployeeCode"].ToString()) + "</td>");
                    htm.Append("<td>" + HttpUtility.HtmlEncode(dr["EmployeeName"].ToString()) + "</td><td>" + HttpUtility.HtmlEncode(dr["DepartmentName"].ToString()) + "</td>");
                    htm.Append("<td>" + dr["IssueDate"].ToString() + "</td><td>" + dr["DueDate"].ToString() + "</td></tr>");

                }

                this.divIssue.InnerHtml = htm.ToString();
            }
        }

    }
}
