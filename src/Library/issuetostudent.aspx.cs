/*
 * Builds HTML fragments and plain-text replies for Ajax calls on a library issue page, where books
 * are lent to a student or an employee. GetStudent or GetEmployee looks up the borrower by roll
 * number or employee code and returns a profile table, issue and due date inputs, and the list of
 * books they currently hold. GetBookDetails checks one accession number and returns either the
 * book's fields or a reason it cannot be lent. IssueBook then sends the chosen accession numbers,
 * borrower id, category and dates to the data layer. Each Ajax method creates its own CAPEmpDAL
 * and keeps no state between calls.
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

public partial class issuetostudent : System.Web.UI.Page, IRequiresSessionState
{
    /// <summary>
    /// Each Ajax method assigns a new CAPEmpDAL here before using it, so no call depends on an
    /// instance left by an earlier request.
    /// </summary>
    CAPEmpDAL objEmp;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Ajax registration and the body onload hook run only on the first request; postbacks skip
        // both.
        if (!IsPostBack)
        {
            Ajax.Utility.RegisterTypeForAjax(typeof(issuetostudent));
            // The master page must hold a control with ID MasterBody; without it the cast yields
            // null and Attributes.Add throws. The browser then runs InitializeControls when the
            // page loads.
            HtmlGenericControl myBody = (HtmlGenericControl)Master.FindControl("MasterBody");
            myBody.Attributes.Add("onload", "InitializeControls()");
        }
    }
    [Ajax.AjaxMethod]
    public string GetStudent(string RollNo)
    {
        StringBuilder strBuilder = new StringBuilder();
        objEmp = new CAPEmpDAL();
        //convert roll no to proper form
        string[] arrRollNo;
        // A hyphenated roll number is expanded around the college code: "22-123" becomes "22" +
        // CollegeCode + "0123", and "22-1234" becomes "22" + CollegeCode + "1234". Any other
        // length after the hyphen, or no hyphen, leaves RollNo unchanged.
        arrRollNo = RollNo.Split('-');
        if (arrRollNo.Length > 1)
        {
            string strColCode = General.CollegeCode;
            if (arrRollNo[1].Length == 3)
                RollNo = arrRollNo[0] + strColCode + "0" + arrRollNo[1];
            else if (arrRollNo[1].Length == 4)
                RollNo = arrRollNo[0] + strColCode + arrRollNo[1];
        }
        DataSet dsStudent = objEmp.GetStudentBookIssues(RollNo);
        if (dsStudent != null)
        {
            int intCount = dsStudent.Tables.Count;

            // More than one table means a student was found: table 0 holds the profile row and
            // table 1 holds the current issues. Exactly one table carries a message in its first
            // cell.
            if (intCount > 1)
            {
                // Table 0 must have at least one row; Rows[0] throws otherwise.
                DataRow dr = dsStudent.Tables[0].Rows[0];
                strBuilder.Append("<table width='100%' cellspacing='0' cellpadding='2' id='tblStudent' class='popupTable'>");
                strBuilder.Append("<tr align='left'><td align='right' style='width:15%'><b>Name :</b></td><td style='width:25%'>" + HttpUtility.HtmlEncode(dr["StudentName"].ToString()) + "</td>");
                strBuilder.Append("<td align='right' style='width:15%'><b>Course :</b></td><td style='width:25%'>" + HttpUtility.HtmlEncode(dr["Course"].ToString()) + "</td><td rowspan='3'>");
                string strFileName;
                strFileName = RollNo + ".jpg";
                // The mapped path of "<RollNo>.jpg" has "ajax" replaced with "StudentPhotos" to
                // find the photo on disk. If no file is there, a placeholder image is shown.
                if (System.IO.File.Exists(HttpContext.Current.Server.MapPath(strFileName).Replace("ajax", "StudentPhotos")))
                    strBuilder.Append("<img src='../StudentPhotos/" + strFileName + "' height='100' width='100'/>");
                else
                    strBuilder.Append("<img src='../images/imgna.gif' height='100' width='100'/>");
                // BooksLimit must parse as an integer, or int.Parse throws and no HTML is
                // returned.
                int intBooksLimit = int.Parse(dr["BooksLimit"].ToString());
                strBuilder.Append("</td></tr>");
                strBuilder.Append("<tr align='left'><td align='right'><b>Branch :</b></td><td>" + HttpUtility.HtmlEncode(dr["Branch"].ToString()) + "</td>");
                strBuilder.Append("<td align='right'><b>Semester :</b></td><td>" + HttpUtility.HtmlEncode(dr["Semester"].ToString()) + "</td></tr>");
                string strCaste = dr["Caste"].ToString();
                // Only the codes "BK" and "SW" get their own labels; every other value, including
                // empty, is shown as "General".
                if (strCaste == "BK")
                    strCaste = "Book Bank";
                else if (strCaste == "SW")
                    strCaste = "Social Welfare";
                else
                    strCaste = "General";
                strBuilder.Append("<tr align='left'><td align='right'><b>Category :</b></td><td><span id='spnCaste'>" + strCaste + "</span></td>");
                strBuilder.Append("<td align='right'><b>Books Limit :</b></td><td align='left'><span id='spnLimit'>" + intBooksLimit + "</span></td></tr>");
                // The student's id goes into the hidden hdnId field. IssueBook takes a borrower id
                // as Id when IssueTo is "S".
                strBuilder.Append("<tr><td colspan='4'><input type='hidden' id='hdnId' value='" + dr["StudentId"].ToString() + "'/></td></tr>");

                int intBooksHeld = dsStudent.Tables[1].Rows.Count;
                // Issue inputs appear only while the number of held rows is below the limit. With
                // a limit of 3, holding 2 shows the inputs and holding 3 shows the "Already you
                // have taken" line.
                if (intBooksHeld < intBooksLimit)
                {
                    strBuilder.Append("<tr><td colspan='2' align='right'><b>Issue.Date :</b></td>");
                    strBuilder.Append("<td><input type='text' id='txtDate'  style='width:45%' readonly='readonly' value='" + General.ConvertUTCTimeToIndianTime().ToString("dd/MM/yyyy") + "'/><a href='javascript:void(0)' onclick=\"OnDatePickerClick('txtDate')\"><img name='popcal' align='absMiddle' src='../DateTime/calbtn.gif' width='20' height='20' border='0' alt='' id='IMG' /></a></td>");
                    strBuilder.Append("</tr>");
                    int intNoDays = Convert.ToInt16(dr["LendingPeriod"]);
                    // The due date is today in Indian time plus LendingPeriod days. A period of 14
                    // puts it two weeks ahead. The user can still change it with the date picker.
                    DateTime dtDueDate = General.ConvertUTCTimeToIndianTime().AddDays(intNoDays);
                    strBuilder.Append("<tr><td colspan='2' align='right'><b>Due.Date :</b></td>");
                    strBuilder.Append("<td><input type='text' id='txtDueDate'  style='width:45%' readonly='readonly' value='" + dtDueDate.ToString("dd/MM/yyyy") + "'/><a href='javascript:void(0)' onclick=\"OnDatePickerClick('txtDueDate')\"><img name='popcal' align='absMiddle' src='../DateTime/calbtn.gif' width='20' height='20' border='0' alt='' id='IMG' /></a></td>");
                    strBuilder.Append("</tr>");
                    strBuilder.Append("<tr align='left'><td align='right' colspan='2'><b>Acc No :</b></td><td><input type='text' id='txtAccNo' onkeypress='_onAccNoKeyPress()'/>&nbsp;<input type='button' class='buttonStyle' value='Go...' onclick='LoadBookDetails()'/>");
                    strBuilder.Append("</td></tr>");
                }
                else
                {
                    strBuilder.Append("<tr><td colspan='4' class='style24'>Already you have taken " + intBooksHeld.ToString() + " books</td></tr>");
                }
                strBuilder.Append("</table>");
                // The held-books table follows a '~', so callers can split the reply into the
                // profile part and the issues part.
                if (intBooksHeld > 0)
                {
                    strBuilder.Append("~<table  width='100%' id='tblIssues' cellspacing='0' cellpadding='2' " +
                        "class='popupTable'>");
                    strBuilder.Append("<tr><td colspan='5' align='left' class='subMainHead'><b>List of books taken by student</b></td></tr>");
                    strBuilder.Append("<tr align='left' class='gvHeaderStyle'><td style='width:10%'>Acc No</td><td  style='width:45%'>Title</td>");
                    strBuilder.Append("<td style='width:20%'>Author</td><td style='width:10%'>Issue Date</td><td style='width:10%'>Due Date</td><td style='display:none'>fine days</td></tr>");
                    DateTime dtActDueDate;
                    TimeSpan diffDate;
                    int intfineDays;
                    for (int i = 0; i < intBooksHeld; i++)
                    {
                        dr = dsStudent.Tables[1].Rows[i];
                        dtActDueDate = Convert.ToDateTime(dr["ActDueDate"]);
                        // Days elapsed since the actual due date, truncated toward zero by
                        // TimeSpan.Days. A book due 5.7 days ago gives 5, and one due tomorrow
                        // gives -1 or 0. The value goes into the hidden last column.
                        diffDate = General.ConvertUTCTimeToIndianTime() - dtActDueDate;
                        intfineDays = diffDate.Days; //dif days
                        // '~' in titles and author names is replaced with '-', so book data does
                        // not add extra copies of the separator used between the two tables.
                        strBuilder.Append("<tr align='left'><td>" + HttpUtility.HtmlEncode(dr["AccNo"].ToString()) + "</td><td>" + HttpUtility.HtmlEncode(dr["Title"].ToString().Replace('~','-')) + "</td>");
                        strBuilder.Append("<td>" + HttpUtility.HtmlEncode(dr["AuthorNames"].ToString().Replace('~', '-'))+ "</td><td>" + dr["IssueDate"].ToString() + "</td><td>" + dr["DueDate"].ToString() + "</td><td style='display:none'>" + intfineDays + "</td></tr>");
                    }
                    strBuilder.Append("</table>");
                }
            }
            else if (intCount == 1)
            {
                // The message text from the single table is written without HTML encoding.
                strBuilder.Append("<span class='subMainHead'>" + dsStudent.Tables[0].Rows[0][0].ToString() + "</span>");
            }
        }
        return strBuilder.ToString();
    }
    [Ajax.AjaxMethod]
    public string GetBookDetails(string AccNo)
    {
        StringBuilder sb = new StringBuilder();
        // A numeric accession number is normalised by parsing, so "00123" becomes "123" before the
        // lookup.
        if (General.IsNumber(AccNo))
        {
            AccNo = Convert.ToString(int.Parse(AccNo));
        }
        objEmp = new CAPEmpDAL();
        char chrIssued = 'Y';
        // chrIssued is passed by reference and read after the call. Its preset 'Y' means details
        // are shown only if the call changes it to 'N'.
        DataTable dt = objEmp.GetBookDetails(AccNo, ref chrIssued,true);
        // An empty table produces "Invalid acc no".
        if (dt.Rows.Count > 0)
        {
            DataRow dr = dt.Rows[0];
            // A multi-column row carries book details. A single-column row carries only a status
            // code, which is checked below.
            if (dt.Columns.Count > 1)
            {
                if (chrIssued == 'N')
                {
                    // Six fields joined by '~' in fixed order: Title, Author, Publisher, CallNo,
                    // Category, Type.
                    sb.Append(dr["Title"].ToString() + "~" + dr["Author"].ToString() + "~" + dr["Publisher"].ToString()
                        + "~" + dr["CallNo"].ToString() + "~" + dr["Category"].ToString() + "~" + dr["Type"].ToString());
                }
                else
                {
                    sb.Append("Already issued !");
                }
            }
            else
            {
                // Only R, D, B and M give a message; any other code leaves the reply empty.
                char chrType = Convert.ToChar(dr[0]);
                if (chrType == 'R')
                    sb.Append("This is a reference book !");
                else if (chrType == 'D')
                    sb.Append("This book  issued to department !");
                else if (chrType == 'B')
                    sb.Append("This book send to binding !");
                else if (chrType == 'M')
                    sb.Append("This book damaged !");

            }
        }
        else
            sb.Append("Invalid acc no");
        return sb.ToString();
    }
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.ReadWrite)]
    public string IssueBook(int Id, string AccNos, string category,string IssueTo, string _issueDate, string _dueDate, string strTitles, string strAuthors, string strCode)
    {
        // Dates arrive in the dd/MM/yyyy form the inputs show. Non-empty ones go through
        // General.DateConversion, and empty strings are passed on unchanged.
        if (_issueDate != "")
            _issueDate = General.DateConversion(_issueDate);
        if (_dueDate != "")
            _dueDate = General.DateConversion(_dueDate);
        objEmp = new CAPEmpDAL();
        string[] arrAccNos = AccNos.Split('|');
        string[] arrTitles = strTitles.Split('|');
        string[] arrauthors = strAuthors.Split('|');
        AccNos = "";
        // The '|'-separated list is rebuilt with empty entries dropped and numeric entries
        // stripped of leading zeros, each followed by '|'. For example, "007|A12||" becomes
        // "7|A12|".
        for (int i = 0; i < arrAccNos.Length; i++)
        {
            if (arrAccNos[i] != "")
            {
                int a = 0;
                if (General.IsNumber(arrAccNos[i]))
                {
                    a = int.Parse(arrAccNos[i]);
                    AccNos += a + "|";
                }
                else
                    AccNos += arrAccNos[i] + "|";
            }
        }
        int intUserId = 0;
        // Without a UserId in session, 0 is recorded as the issuing user.
        if (HttpContext.Current.Session["UserId"] != null)
            intUserId = Convert.ToInt16(HttpContext.Current.Session["UserId"]);
        string strret = "";
        // The same Id fills the student slot when IssueTo is "S" and the second slot otherwise.
        // The unused slot gets 0.
        if (IssueTo == "S")
        {
            // category must be exactly one character, or char.Parse throws.
            strret = objEmp.BookIssue(AccNos, Id, 0, char.Parse(category), _issueDate, _dueDate, intUserId, string.Empty);
        }
        else
        {
            strret = objEmp.BookIssue(AccNos, 0, Id, char.Parse(category), _issueDate, _dueDate, intUserId, string.Empty);
        }

        StringBuilder str = new StringBuilder();
        if (strret != "")
            str.Append(strret);
        return str.ToString();
    }
    [Ajax.AjaxMethod]
    public string GetEmployee(string EmployeeCode)
    {
        StringBuilder strBuilder = new StringBuilder();
        objEmp = new CAPEmpDAL();
        DataSet dsStaff = objEmp.GetStaffBookIssues(EmployeeCode);
        if (dsStaff != null)
        {
            // When any table is present, table 0 must have a row and table 1 must also exist,
            // because both are read without further checks.
            if (dsStaff.Tables.Count > 0)
            {
                DataRow dr = dsStaff.Tables[0].Rows[0];
                strBuilder.Append("<table><tr><td style='width:80%'><table width='95%' cellspacing='2' cellpadding='2' id='tblStaff'  class='innerTable'>");
                strBuilder.Append("<tr align='left'><td align='right' style='width:20%'><b>Name :</b></td><td style='width:35%'>" + HttpUtility.HtmlEncode(dr["EmployeeName"].ToString()) + "</td>");
                strBuilder.Append("<td align='right' style='width:20%'><b>Designation :</b></td><td style='width:25%'>" + HttpUtility.HtmlEncode(dr["Designation"].ToString()) + "</td></tr>");
                strBuilder.Append("<tr align='left'><td align='right'><b>Department :</b></td><td>" + HttpUtility.HtmlEncode(dr["Department"].ToString()) + "</td></tr>");
                strBuilder.Append("<tr><td colspan='4'><input type='hidden' id='hdnId' value='" + dr["EmployeeId"].ToString() + "'/></td></tr>");
                int intBooksLimit = int.Parse(dr["BooksLimit"].ToString());
                // Issue inputs are offered only while held rows are below BooksLimit. At the
                // limit, "No issue tokens !" is shown instead.
                int intBooksHeld = dsStaff.Tables[1].Rows.Count;
                if (intBooksHeld < intBooksLimit)
                {
                    strBuilder.Append("<tr><td colspan='2' align='right'><b>Issue.Date :</b></td>");
                    strBuilder.Append("<td><input type='text' id='txtDate'  style='width:75%' readonly='readonly' value='" + General.ConvertUTCTimeToIndianTime().ToString("dd/MM/yyyy") + "'/><a href='javascript:void(0)' onclick=\"OnDatePickerClick('txtDate')\"><img name='popcal' align='absMiddle' src='../DateTime/calbtn.gif' width='20' height='20' border='0' alt='' id='IMG' /></a></td>");
                    strBuilder.Append("</tr>");
                    int intNoDays = Convert.ToInt16(dr["LendingPeriod"]);
                    DateTime dtDueDate = General.ConvertUTCTimeToIndianTime().AddDays(intNoDays);
                    strBuilder.Append("<tr><td colspan='2' align='right'><b>Due.Date :</b></td>");
                    strBuilder.Append("<td><input type='text' id='txtDueDate'  style='width:75%' readonly='readonly' value='" + dtDueDate.ToString("dd/MM/yyyy") + "'/><a href='javascript:void(0)' onclick=\"OnDatePickerClick('txtDueDate')\"><img name='popcal' align='absMiddle' src='../DateTime/calbtn.gif' width='20' height='20' border='0' alt='' id='IMG' /></a></td>");
                    strBuilder.Append("</tr>");
                    strBuilder.Append("<tr ><td align='right'><b>Acc No :</b></td><td colspan='2'><div style='float:left'><input type='text' id='txtAccNo' onkeypress='_onAccNoKeyPress()'/></div>");
                    strBuilder.Append("<div style='float:left'><input type='button' class='buttonStyle' value='Go...' onclick='LoadBookDetails()'/></div>");
                    // The limit is also written into a hidden spnLimit span.
                    strBuilder.Append("<div style='float:left'><span id='spnLimit' style='display:none'>"+intBooksLimit+"</span></div></td></tr>");
                }
                else
                {
                    strBuilder.Append("<tr><td colspan='4' class='style24'>No issue tokens !</td></tr>");
                }
                strBuilder.Append("</table></td>");
                strBuilder.Append("<td style='width:20%'>");
                string strFileName;
                strFileName = EmployeeCode + ".jpg";
                // The photo lookup tries "<EmployeeCode>.jpg" first, then "<EmployeeId>.jpg", and
                // falls back to the placeholder image.
                if (System.IO.File.Exists(HttpContext.Current.Server.MapPath(strFileName).Replace("ajax", "EmployeePhotos")))
                    strBuilder.Append("<img src='../EmployeePhotos/" + strFileName + "' height='100' width='100'/>");
                else
                {
                    strFileName = dr["EmployeeId"].ToString() + ".jpg";
                    if (System.IO.File.Exists(HttpContext.Current.Server.MapPath(strFileName).Replace("ajax", "EmployeePhotos")))
                        strBuilder.Append("<img src='../EmployeePhotos/" + strFileName + "' height='100' width='100'/>");
                    else
                        strBuilder.Append("<img src='../images/imgna.gif' height='100' width='100'/>");
                }
                strBuilder.Append("</td></tr></table>");
                if (intBooksHeld > 0)
                {
                    strBuilder.Append("~<table  width='100%' id='tblIssues' cellspacing='0' cellpadding='2' border='0' " +
                "class='popupTable'>");
                    strBuilder.Append("<tr><td colspan='4' align='left' style='color:blue'><b>List of books taken</b></td></tr>");
                    strBuilder.Append("<tr align='left' class='gvHeaderStyle'><td style='width:25%'>Acc No</td><td  style='width:45%'>Title</td>");
                    strBuilder.Append("<td style='width:15%'>Issue Date</td><td style='width:15%'>Due Date</td></tr>");
                    for (int i = 0; i < intBooksHeld; i++)
                    {
                        dr = dsStaff.Tables[1].Rows[i];
                        // Unlike the student list, accession numbers and titles here are written
                        // without HTML encoding. Only '~' in titles is replaced.
                        strBuilder.Append("<tr align='left'><td>" + dr["AccNo"].ToString() + "</td><td>" + dr["Title"].ToString().Replace('~', '-') + "</td>");
                        strBuilder.Append("<td>" + dr["IssueDate"].ToString() + "</td><td>" + dr["DueDate"].ToString() + "</td></tr>");
                    }
                    strBuilder.Append("</table>");
                }
            }
            else
            {
                strBuilder.Append("<span class='style24'>Invalid employee code...</span>");
            }
        }
        else
        {
            strBuilder.Append("<span class='style24'>Database error...</span>");
        }
        return strBuilder.ToString();
    }
}
