/*
 * Builds, for Ajax calls, an HTML fragment that shows a borrower and the book issued under an
 * accession number, and forwards renewal requests to the data layer. Page_Load registers the page
 * type with the Ajax library so the page's script can call the two [AjaxMethod] members. On the
 * first load it also hooks the master body's onload. ShowIssueDetails writes hidden spans with
 * fixed ids (spnId, spnType, spnIssueId, spnIssueDate, spnDueDate, spnFine) that the page's script
 * can locate. BookRenewal takes an issue id and fine and returns the data layer's answer.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using NsCAPDAL;
using Ajax;
using System.Text;

public partial class Library_bookrenewal : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Each Ajax method assigns a new instance before using it, so no value carries over between
    /// calls.
    /// </summary>
    CAPEmpDAL objEmp;
    #region Events
    protected void Page_Load(object sender, EventArgs e)
    {
        // This runs on every request, postbacks included, so the Ajax methods stay callable from
        // whatever page is rendered.
        Utility.RegisterTypeForAjax(typeof(Library_bookrenewal));
        if (!IsPostBack)
        {
            // Master.FindControl gives null when the master has no control with this id; the
            // onload hook is then skipped.
            HtmlGenericControl MasterBody = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (MasterBody != null)
            {
                MasterBody.Attributes.Add("onload", "_onBodyLoad()");
            }
        }
    }
    #endregion

    #region AjaxMethods
    /// <summary>
    /// The data layer reports failure through mess, and an empty mess means success. Table 0 must
    /// then hold the borrower and table 1 the issue, each with at least one row, because row 0 of
    /// each is read directly. AllowNew only decides whether the Renewal button is rendered
    /// disabled.
    /// </summary>
    [AjaxMethod]
    public string ShowIssueDetails(string AccNo,bool AllowNew)
    {
        StringBuilder sb = new StringBuilder();
        objEmp = new CAPEmpDAL();
        string mess = "";
        DataSet ds = objEmp.GetIssueBookDetails(AccNo,ref mess);
        if (mess == "")
        {
            DataTable dtBorrower = ds.Tables[0];
            DataTable dtIssue = ds.Tables[1];
            DataRow dr = dtIssue.Rows[0];
            DataRow drBorrower = dtBorrower.Rows[0];
            sb.Append("<table width='75%' class='popupTable' cellspacing='0' cellpadding='2'>");
            // A non-null StudentId marks a student borrower; otherwise the employee columns are
            // read. The hidden spnType span carries "true" for a student and "false" for an
            // employee.
            if (dr["StudentId"] != DBNull.Value)
            {
                sb.Append("<tr class='gvHeaderStyle'><td colspan='3'>Student Details</td></tr>");
                sb.Append("<tr style='display:none'>");
                sb.Append("<td style='width:20%' align='right'>Id</td><td style='width:1%'>:</td>");
                sb.Append("<td align='left'><span id='spnId'>" + dr["StudentId"].ToString() + "</span><span id='spnType'>true</span></td>");
                sb.Append("</tr>");
                sb.Append("<tr><td align='right'>Roll.No</td><td>:</td><td align='left'>" + HttpUtility.HtmlEncode(drBorrower["RollNo"].ToString()) + "</td></tr>");
                sb.Append("<tr><td align='right'>Name</td><td>:</td><td align='left'>" + HttpUtility.HtmlEncode(drBorrower["StudentName"].ToString()) + "</td></tr>");
                // Branch gets a row only when it holds a value. Other DBNull columns render as
                // empty text, because DBNull.ToString returns an empty string.
                if (drBorrower["Branch"] != DBNull.Value)
                {
                    sb.Append("<tr><td align='right'>Branch</td><td>:</td><td align='left'>" + HttpUtility.HtmlEncode(drBorrower["Branch"].ToString()) + "</td></tr>");
                }
                sb.Append("<tr><td align='right'>Semester</td><td>:</td><td align='left'>" + HttpUtility.HtmlEncode(drBorrower["SemesterName"].ToString()) + "</td></tr>");
            }
            else
            {
                sb.Append("<tr class='gvHeaderStyle'><td colspan='3'>Employee Details</td></tr>");
                sb.Append("<tr style='display:none'>");
                sb.Append("<td style='width:20%' align='right'>Emp.Id</td><td style='width:1%'>:</td>");
                sb.Append("<td align='left'><span id='spnId'>" + dr["EmployeeId"].ToString() + "</span><span id='spnType'>false</span></td>");
                sb.Append("</tr>");
                sb.Append("<tr><td align='right'>Emp.Code</td><td>:</td><td align='left'>" + HttpUtility.HtmlEncode(drBorrower["EmployeeCode"].ToString()) + "</td></tr>");
                sb.Append("<tr><td align='right'>Name</td><td>:</td><td align='left'>" + HttpUtility.HtmlEncode(drBorrower["EmployeeName"].ToString()) + "</td></tr>");
                sb.Append("<tr><td align='right'>Department</td><td>:</td><td align='left'>" + HttpUtility.HtmlEncode(drBorrower["DepartmentName"].ToString()) + "</td></tr>");
            }
            sb.Append("</table><br/>");
            sb.Append("<table width='75%' class='popupTable' cellspacing='0' cellpadding='2'>");
            sb.Append("<tr class='gvHeaderStyle'><td colspan='3'>Book Details</td></tr>");
            sb.Append("<tr style='display:none'>");
            sb.Append("<td style='width:20%' align='right'>issueId</td><td style='width:1%'>:</td>");
            sb.Append("<td align='left' ><span id='spnIssueId'>" + dr["IssueId"].ToString() + "</span></td>");
            sb.Append("</tr>");
            sb.Append("<tr><td align='right'>Title</td><td>:</td><td align='left'>" + HttpUtility.HtmlEncode(dr["Title"].ToString()) + "</td></tr>");
            sb.Append("<tr><td align='right'>Call.No</td><td>:</td><td align='left'>" + HttpUtility.HtmlEncode(dr["CallNo"].ToString()) + "</td></tr>");
            sb.Append("<tr><td align='right'>Author</td><td>:</td><td align='left'>" + HttpUtility.HtmlEncode(dr["AuthorNames"].ToString()) + "</td></tr>");
            sb.Append("<tr><td align='right'>Publisher</td><td>:</td><td align='left'>" + HttpUtility.HtmlEncode(dr["Publisher"].ToString()) + "</td></tr>");
            sb.Append("<tr><td align='right'>Issue.Date</td><td>:</td><td align='left'><span id='spnIssueDate'>" + dr["IssueDate"].ToString() + "</span></td></tr>");
            sb.Append("<tr><td align='right'>Due.Date</td><td>:</td><td align='left'><span id='spnDueDate'>" + dr["DueDate"].ToString() + "</span></td></tr>");
            // The fine row is skipped when the fine's text is exactly "0". With "#.00", 12.5 shows
            // as "12.50" and 0.5 as ".50", because # drops the leading zero.
            if (dr["FineAmount"].ToString() != "0")
            {
                double fval = Convert.ToDouble(dr["FineAmount"]);
                sb.Append("<tr><td align='right'>Fine (Rs)</td><td>:</td><td align='left'><span id='spnFine'>" + fval.ToString("#.00") + "</span></td></tr>");
            }
            sb.Append("<tr><td colspan='3'>&nbsp;</td>");
            // With AllowNew false, the disabled attribute is added and the button cannot be
            // clicked.
            sb.Append("<tr><td colspan='3' ><input type='button' value='Renewal' id='btnRenewal' class='buttonStyle' onclick='_onRenewalClick()' "+(AllowNew ? "":"disabled='disabled'")+"/>&nbsp;");
            sb.Append("&nbsp;<input type='button' value='Cancel' class='buttonStyle' onclick='_onCancelClick()'></td></tr>");
            sb.Append("</table>");
        }
        else
        {
            // The data layer's message replaces both tables.
            sb.Append("<span class='style24'>" + mess + "</span>");
        }
        return sb.ToString();
    }

    /// <summary>
    /// Passes the issue id and fine straight to the data layer and returns its string unchanged.
    /// </summary>
    [AjaxMethod]
    public string BookRenewal(int IssueId, int Fine)
    {
        objEmp = new CAPEmpDAL();
        return objEmp.BookRenewal(IssueId, Fine);
    }
    #endregion
}
