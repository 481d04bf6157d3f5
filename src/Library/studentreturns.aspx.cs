/*
 * Handles the page for recording a student's book return. FillStudent normalises the roll number,
 * loads the student and the books currently issued, and renders each issue as a clickable link.
 * GetBookDetails renders one issue with its fine, if any, and an editable amount being paid.
 * OnStudentReturn records the return through the data layer. Hidden spans spnCategory,
 * spnStudentId and spnIssueNaccno hold values in the rendered HTML for the client-side script to
 * read.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data;
using NsCAPDAL;
using System.Text;


public partial class studentreturns : System.Web.UI.Page
{

    private CAPEmpDAL objEmp;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Unlike the other library pages, registration and the onload hook run only on the
            // first request, not on postbacks.
            Ajax.Utility.RegisterTypeForAjax(typeof(studentreturns));
            HtmlGenericControl objBody = (HtmlGenericControl)this.Master.FindControl("MasterBody");
            objBody.Attributes.Add("onload", "InitializeControls()");
        }
    }

    [Ajax.AjaxMethod]
    public string FillStudent(string RollNo)
    {
        StringBuilder strBuilder = new StringBuilder();

        objEmp = new CAPEmpDAL();

        //converting
        string[] arr = RollNo.Split('-');
        // The part after the first hyphen sets the rewrite. "15-123" becomes "15521A0123" and
        // "15-1234" becomes "15521A1234", so both end in four digits. Other lengths, or no hyphen,
        // leave the input unchanged.
        if (arr.Length > 1)
        {
            if (arr[1].Length == 3)
            {
                RollNo = arr[0] + "521A0" + arr[1];
            }
            else if (arr[1].Length == 4)
            {
                RollNo = arr[0] + "521A" + arr[1];
            }

        }


        DataSet dsStd = objEmp.GetStudentBookIssues(RollNo);
        if (dsStd.Tables.Count > 0)
        {
            // A first table with one column or fewer is treated as an invalid roll number rather
            // than as student data.
            if (dsStd.Tables[0].Columns.Count > 1)
            {
                DataRow row = dsStd.Tables[0].Rows[0];
                strBuilder.Append("<table width='100%' cellpadding='2' cellspacing='2' id='tblStudent' class='innerTable'>");
                strBuilder.Append("<tr align='left'><td style='width:15%'><b>Name</b></td><td style='width:2%'><b>:</b></td><td>" + HttpUtility.HtmlEncode(row["StudentName"].ToString()) + "</td></tr>");
                strBuilder.Append("<tr align='left'><td><b>Course</b><td style='width:2%'><b>:</b></td><td>" + HttpUtility.HtmlEncode(row["Course"].ToString()) + "</td></tr>");
                strBuilder.Append("<tr align='left'><td><b>Branch</b><td style='width:2%'><b>:</b></td><td>" + HttpUtility.HtmlEncode(row["Branch"].ToString()) + "</td></tr>");
                strBuilder.Append("<tr align='left'><td><b>Semester</b><td style='width:2%'><b>:</b></td><td>" + HttpUtility.HtmlEncode(row["Semester"].ToString()) + "</td></tr>");
                // The Caste value is kept hidden in spnCategory for the client script.
                strBuilder.Append("<tr><td style='display:none' colspan='3'><span id='spnCategory'>" + row["Caste"].ToString() + "</span></td></tr>");
                strBuilder.Append("<tr><td colspan='3'><span id='spnStudentId' style='display:none'>" + row["StudentId"].ToString() + "</span></td></tr><tr><td colspan='3'>&nbsp;</td></tr></table>");
                // If the set has only one table, just the student details are returned, with no
                // issue list and no message.
                if (dsStd.Tables.Count > 1)
                {
                    int iRows = dsStd.Tables[1].Rows.Count;
                    if (iRows > 0)
                    {
                        strBuilder.Append("<table width='100%' cellpadding='2' cellspacing='2' id='tblIssues' class='innerTable'>");
                        strBuilder.Append("<tr align='left' class='gvHeaderStyle'><td style='display:none'>Id</td><td style='width:15%'>Acc.No</td><td style='width:25%'>Call No</td><td>Title</td><td>Author</td></tr>");
                        for (int i = 0; i < iRows; i++)
                        {
                            row = dsStd.Tables[1].Rows[i];


                            string[] arrTitle;
                            string strTitle;
                            strTitle = row["Title"].ToString();
                            // Title is stored as "title~callno". "Optics~535 HEC" gives the call
                            // number "535 HEC" and the title "Optics", and a title with no '~'
                            // shows "-" as its call number.
                            arrTitle = strTitle.Split('~');

                            // The link passes the IssueId and the clicked span element to the
                            // client function GetBookDetails.
                            strBuilder.Append("<tr align='left'><td style='display:none'>" + row["IssueId"].ToString() + "</td><td valign='top'><span class='spanLink' onclick='GetBookDetails(" +
                                row["IssueId"].ToString() + ",this)' ><b>" + HttpUtility.HtmlEncode(row["AccNo"].ToString()) + "</b></span></td>");
                            strBuilder.Append("<td valign='top'>" + HttpUtility.HtmlEncode((arrTitle.Length > 1) ? arrTitle[1] : "-") + "</td><td valign='top'>" + HttpUtility.HtmlEncode(arrTitle[0]) + "</td><td valign='top'>" + HttpUtility.HtmlEncode(row["AuthorName"].ToString()) + "</td></tr>");
                        }
                        strBuilder.Append("</table>");
                    }
                    else
                    {
                        strBuilder.Append("<br/><span class='style24'>No books are issue to this student</span>");
                    }
                }
            }
            else
            {
                strBuilder.Append("<span class='style24'>Invalid roll number</span>");
            }
        }
        else
        {
            strBuilder.Append("<span class='style24'>Invalid roll number</span>");
        }
        return strBuilder.ToString();
    }

    [Ajax.AjaxMethod]
    public string GetBookDetails(int IssueId, string AccNo, string StudentCategory)
    {
        // An empty category defaults to "G"; Char.Parse throws unless the string is exactly one
        // character.
        if (StudentCategory == "")
        {
            StudentCategory = "G";
        }

        StringBuilder strBuilder = new StringBuilder();

        objEmp = new CAPEmpDAL();
        DataTable dtIssue = objEmp.GetIssueBookDetails(AccNo, IssueId, Char.Parse(StudentCategory));

        strBuilder.Append("<table width='100%' cellpadding='2' cellspacing='2' id='tblReturn' class='innerTable'>");

        DataRow row = dtIssue.Rows[0];
        strBuilder.Append("<tr align='left'><td style='width:25%'><b>Call No</b><td style='width:2%'><b>:</b></td><td>" + HttpUtility.HtmlEncode(row["CallNo"].ToString()) + "</td></tr>");
        strBuilder.Append("<tr align='left'><td><b>Title</b><td style='width:2%'><b>:</b></td><td>" + HttpUtility.HtmlEncode(row["Title"].ToString()) + "</td></tr>");
        strBuilder.Append("<tr align='left'><td><b>Author</b><td style='width:2%'><b>:</b></td><td>" + HttpUtility.HtmlEncode(row["Author"].ToString()) + "</td></tr>");
        strBuilder.Append("<tr align='left'><td><b>Publisher</b><td style='width:2%'><b>:</b></td><td>" + HttpUtility.HtmlEncode(row["Publisher"].ToString()) + "</td></tr>");
        strBuilder.Append("<tr align='left'><td><b>Issue Date</b><td style='width:2%'><b>:</b></td><td>" + row["IssueDate"].ToString() + "</td></tr>");
        strBuilder.Append("<tr align='left'><td><b>Due Date</b><td style='width:2%'><b>:</b></td><td>" + row["DueDate"].ToString() + "</td></tr>");
        // FineAmount must parse as an int; the fine and editable txtFine rows appear only when it
        // is above zero.
        if (int.Parse(row["FineAmount"].ToString()) > 0)
        {
            strBuilder.Append("<tr><td><b>Fine</b><td style='width:2%'><b>:</b></td><td>" + row["FineAmount"].ToString() + "</td></tr>");
            strBuilder.Append("<tr><td><b>Being Paid</b><td style='width:2%'><b>:</b></td><td><input id='txtFine' style='text-align:right' value='" + row["FineAmount"].ToString() + "'/></td></tr>");
        }
        // The return date shown is today's date from General.ConvertUTCTimeToIndianTime, formatted
        // dd/MM/yyyy, and is for display only.
        strBuilder.Append("<tr align='left'><td><b>Return Date</b></td><td><b>:</b></td><td>" + General.ConvertUTCTimeToIndianTime().ToString("dd/MM/yyyy") + "</td></tr>");
        strBuilder.Append("<tr><td colspan='3'><input type='button' class='buttonStyle' value='Return' onclick='OnReturnClick()' />&nbsp;<input type='button' class='buttonStyle' value='Cancel' onclick='OnCancel2Click()'/></td></tr>");
        // Issue id, accession number, issue date and fine are joined with '*' in this order for
        // the client script to split.
        strBuilder.Append("<tr><td colspan='3'><span id='spnIssueNaccno' style='display:none'>" + IssueId + "*" + HttpUtility.HtmlEncode(AccNo) + "*" + row["IssueDate"].ToString()
            + "*" + row["FineAmount"].ToString() + "</span></td></tr>");
        strBuilder.Append("</table>");

        return strBuilder.ToString();
    }

    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.ReadWrite)]
    public string OnStudentReturn(int stdId, string Accno, int fineAmt, int paidAmt, string issueDate, int issueId)
    {
        objEmp = new CAPEmpDAL();
        int iLibUserId = 0;

        // With no UserId in session, iLibUserId stays 0 and the return is still sent, unlike the
        // fine receipt save, which refuses.
        if (HttpContext.Current.Session["UserId"] != null)
        {
            iLibUserId = Convert.ToInt16(HttpContext.Current.Session["UserId"]);
        }

        // issueDate goes through General.DateConversion first, and BookReturn's result string goes
        // straight back to the client.
        return objEmp.BookReturn(stdId, Accno, fineAmt, paidAmt, General.DateConversion(issueDate), issueId, true, string.Empty, iLibUserId);
    }
}
