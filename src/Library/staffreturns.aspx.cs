/*
 * Serves the Ajax calls of a staff book-return page. FillStaff looks up an employee code and
 * returns their details and held books, each accession number linking to a GetBookDetails call
 * with that issue id. GetBookDetails shows one issue with a Return button and a hidden span
 * packing the values the return needs. returnEmp then records the return through CAPEmpDAL,
 * tagging it with the session's user id.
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
using System.Web.SessionState;

public partial class staffreturns : System.Web.UI.Page,IRequiresSessionState
{
    /// <summary>
    /// Each Ajax method assigns a new CAPEmpDAL here before use.
    /// </summary>
    CAPEmpDAL empdal = null;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Unlike the issue page, registration and the onload hook run on every request, postbacks
        // included. The master page must contain MasterBody.
        Ajax.Utility.RegisterTypeForAjax(typeof(staffreturns));
        HtmlGenericControl myBody = (HtmlGenericControl)Master.FindControl("MasterBody");
        myBody.Attributes.Add("onload", "InitializeControls()");
    }

    [Ajax.AjaxMethod]
    public string FillStaff(string  EmpCode)
    {
        empdal = new CAPEmpDAL();
        StringBuilder strStaff = new StringBuilder();
        DataSet dsStaff = empdal.GetStaffBookIssues(EmpCode);
        // With at least one table, table 0 must have a row. No tables is the only case reported as
        // an invalid code, and a null data set throws here.
        if (dsStaff.Tables.Count > 0)
        {            
            DataRow drStaff = dsStaff.Tables[0].Rows[0];
            strStaff.Append("<table width='100%' cellpadding='2' cellspacing='2' id='tblStaff' class='innerTable'>");
            strStaff.Append("<tr align='left'><td style='width:15%'><b>Name</b></td><td style='width:2%'><b>:</b></td><td>" + HttpUtility.HtmlEncode(drStaff["EmployeeName"].ToString()) + "</td></tr>");
            strStaff.Append("<tr align='left'><td><b>Department</b></td><td style='width:2%'><b>:</b></td><td>" + HttpUtility.HtmlEncode(drStaff["Department"].ToString()) + "</td></tr>");
            strStaff.Append("<tr align='left'><td><b>Designation</b></td><td style='width:2%'><b>:</b></td><td>" + HttpUtility.HtmlEncode(drStaff["Designation"].ToString()) + "</td></tr>");
            strStaff.Append("<tr><td colspan='3'></td><input id='hdEmpId' type='hidden' value='" + drStaff["EmployeeId"].ToString() + "' /></tr>");
            strStaff.Append("</table>");
            if (dsStaff.Tables.Count > 1)
            {
                int iCount = dsStaff.Tables[1].Rows.Count;
                if (iCount > 0)
                {
                    strStaff.Append("<table width='100%' cellpadding='2' cellspacing='2' id='tblIssues' class='innerTable'>");
                    strStaff.Append("<tr align='left' class='gvHeaderStyle'><td style='display:none'>Id</td><td style='width:25%'>Acc.No</td><td style='width:25%'>Call No</td><td>Title</td></tr>");

                    for (int i = 0; i < iCount; i++)
                    {
                        drStaff = dsStaff.Tables[1].Rows[i];
                        string strTitle = drStaff["Title"].ToString();
                        string[] arrTitle;
                        // The stored title is split on '~'. Part 0 is shown as Title and part 1,
                        // if present, as Call No, so "Algorithms~QA76" shows "QA76" and
                        // "Algorithms".
                        arrTitle = strTitle.Split('~');

                        // The hidden first cell and the link both carry IssueId. The link passes
                        // it and the anchor to the client-side GetBookDetails.
                        strStaff.Append("<tr align='left'><td style='display:none'>" + drStaff["IssueId"].ToString() + "</td><td><a href='#' onclick='GetBookDetails(" + drStaff["IssueId"].ToString()
                        + ",this)' class='spanLink'>" + HttpUtility.HtmlEncode(drStaff["AccNo"].ToString()) + "</a></td>");
                        strStaff.Append("<td>" + HttpUtility.HtmlEncode(arrTitle.Length > 1 ? arrTitle[1] : "") + "</td><td>" + HttpUtility.HtmlEncode(arrTitle[0]) + "</td></tr>");
                    }
                    strStaff.Append("</table>");
                }
                else
                {
                    strStaff.Append("<br/><span class='style24'>No books are issue to this Employee</span>");
                }
            }
        }
        else
        {
            strStaff.Append("<span class='style24'>Invalid Employee Code</span>");
        }

        return strStaff.ToString();
    }
    [Ajax.AjaxMethod]
    public string GetBookDetails(int IssueId, string AccNo)
    {
        StringBuilder strTable = new StringBuilder();
        empdal = new CAPEmpDAL();
        DataTable dt = empdal.GetIssueBookDetails(AccNo, IssueId);
        strTable.Append("<table width='100%' cellpadding='2' cellspacing='2' id='tblReturn' class='innerTable'>");
        // The lookup must return at least one row; Rows[0] throws otherwise.
        DataRow dr = dt.Rows[0];
        strTable.Append("<tr align='left'><td style='width:25%'><b>Call No</b><td style='width:2%'><b>:</b></td><td>" + HttpUtility.HtmlEncode(dr["CallNo"].ToString()) + "</td></tr>");
        strTable.Append("<tr align='left'><td><b>Title</b><td style='width:2%'><b>:</b></td><td>" + HttpUtility.HtmlEncode(dr["Title"].ToString()) + "</td></tr>");
        strTable.Append("<tr align='left'><td><b>Author</b><td style='width:2%'><b>:</b></td><td>" + HttpUtility.HtmlEncode(dr["Author"].ToString()) + "</td></tr>");
        strTable.Append("<tr align='left'><td><b>Publisher</b><td style='width:2%'><b>:</b></td><td>" + HttpUtility.HtmlEncode(dr["Publisher"].ToString()) + "</td></tr>");
        strTable.Append("<tr align='left'><td><b>Issue Date</b><td style='width:2%'><b>:</b></td><td>" + dr["IssueDate"].ToString() + "</td></tr>");
        strTable.Append("<tr align='left'><td><b>Due Date</b><td style='width:2%'><b>:</b></td><td>" + dr["DueDate"].ToString() + "</td></tr>");
        // The return date shown is today in Indian time. It is display only and is not part of the
        // packed values below.
        strTable.Append("<tr align='left'><td><b>Return Date</b></td><td><b>:</b></td><td>" + General.ConvertUTCTimeToIndianTime().ToString("dd/MM/yyyy") + "</td></tr>");
        strTable.Append("<tr><td colspan='3'><input type='button' class='buttonStyle' value='Return' onclick='OnReturnEmp()' />&nbsp;<input type='button' class='buttonStyle' value='Cancel' onclick='OnCancel2Click()'/></td></tr>");
        // The hidden span packs AccNo, IssueDate and IssueId joined by '*' for the Return button's
        // handler.
        strTable.Append("<tr><td colspan='3'><span style='display:none' id='spnIssueDtNaccno'>" + HttpUtility.HtmlEncode(AccNo) + "*" + dr["IssueDate"].ToString()+"*"+IssueId+ "</span></td></tr>");
        strTable.Append("</table>");
        return strTable.ToString();
    }
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.ReadWrite)]
    public string returnEmp(int intEmpId, string AccNo,string issueDate,int issueId)
    {
        empdal = new CAPEmpDAL();
        int intCurId = 0;
        // Without a UserId in session, 0 is recorded as the user handling the return.
        if (HttpContext.Current.Session["UserId"] != null)
            intCurId = Convert.ToInt16(HttpContext.Current.Session["UserId"]);

        // The issue date is converted with General.DateConversion before the call. The remaining
        // arguments are fixed at 0, 0, false and an empty string, and the data layer's reply is
        // returned unchanged.
        return empdal.BookReturn(intEmpId, AccNo, 0, 0, General.DateConversion(issueDate),issueId, false, string.Empty, intCurId);
    }
}
