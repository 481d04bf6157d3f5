/*
 * Manages library lending rules through one page: on the first load it fills the course and
 * designation dropdowns, and the rest is a set of Ajax methods that client script calls after
 * Page_Load registers them. The display methods read CAPEmpDAL.GetLibraryRules and return HTML
 * fragments: ticket rules from its first table and fines from its second. The write methods (save,
 * update, delete, extra books) first check Session["UserId"], then pass their arguments to
 * CAPEmpDAL and return its string result unchanged. Every Ajax method assigns a new CAPEmpDAL to
 * objEmp before use, so the field carries nothing from one call to the next.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Ajax;
using NsCAPDAL;
using System.Text;

public partial class Library_librules : System.Web.UI.Page
{
    /// <summary>
    /// Reassigned at the start of each Ajax method below, so it holds no state between requests.
    /// </summary>
    CAPEmpDAL objEmp;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Registration runs on every request, postbacks included, so the Ajax methods on this page
        // stay callable from client script.
        Utility.RegisterTypeForAjax(typeof(Library_librules));

        // Dropdown binding and the body onload hook are set up only on the initial request, not on
        // postbacks.
        if (!IsPostBack)
        {
            CAPAdminDAL objAdmin = new CAPAdminDAL();
            DataTable dtCourses = objAdmin.GetCourses(false)[0];

            // The placeholder row is inserted at index 0 so "-Select-" is the first, default item,
            // with value 0 standing for no course chosen.
            DataRow drCourse = dtCourses.NewRow();
            drCourse["CourseId"] = 0;
            drCourse["CourseName"] = "-Select-";
            dtCourses.Rows.InsertAt(drCourse, 0);

            ddlCourse.DataTextField = "CourseName";
            ddlCourse.DataValueField = "CourseId";
            ddlCourse.DataSource = dtCourses;
            ddlCourse.DataBind();

            DataTable dtDesigs = objAdmin.GetDesignations(0);
            // Same placeholder pattern as the course list, keyed on DesignationID 0.
            DataRow drDesig = dtDesigs.NewRow();
            drDesig["DesignationID"] = 0;
            drDesig["Designation"] = "-Select-";
            dtDesigs.Rows.InsertAt(drDesig, 0);
            ddlDesig.DataTextField = "Designation";
            ddlDesig.DataValueField = "DesignationID";
            ddlDesig.DataSource = dtDesigs;
            ddlDesig.DataBind();

            // If the master page has no MasterBody control, the onload hook is skipped rather than
            // failing.
            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (body != null)
            {
                body.Attributes.Add("onload", "_onBodyLoad()");
            }
        }
    }

    [AjaxMethod]
    public string SaveLibraryRules(Int32 SerialNo, Int32 CourseId, Int32 DesigId, Int32 IssueBooks, Int32 RefBooks, Int32 BookbankBooks, Int32 SWTickets)
    {
        // Without a signed-in user the message is returned in place of the data layer's result,
        // and nothing is saved.
        if (HttpContext.Current.Session["UserId"] == null)
            return "Your session has expired; sign in again";
        objEmp = new CAPEmpDAL();
        // The argument order differs from this method's parameter order: CourseId and DesigId go
        // after the three book counts, and SWTickets goes last.
        return objEmp.UpdateLibraryRules(SerialNo, IssueBooks, RefBooks, BookbankBooks, CourseId, DesigId, SWTickets);
    }

    [AjaxMethod]
    public string ShowLibraryTickets(string SearchBy, bool AllowEdit, bool AllowDelete)
    {
        StringBuilder sbTickets = new StringBuilder();
        objEmp = new CAPEmpDAL();

        // Tables[0] of this DataSet holds the per-course and per-designation ticket rules;
        // Tables[1] holds the fines that GetLibraryFines reads.
        DataSet dsTickets = objEmp.GetLibraryRules();
        if (dsTickets != null)
        {
            DataTable dtTickets = dsTickets.Tables[0];
            DataRow[] drr;
            // "C" selects course rules; any other SearchBy value falls through to designation
            // rules. A row with a zero id in the chosen column is never listed.
            if (SearchBy == "C")
            {
                drr = dtTickets.Select("CourseId>0");
            }
            else
            {
                drr = dtTickets.Select("DesignationId>0");
            }
            // If no rows match, or the DataSet is null, the method returns an empty string rather
            // than an empty table.
            if (drr.Length > 0)
            {
                sbTickets.Append("<table width='100%' class='popupTable' cellspacing='0' cellpadding='2' id='tblTickets'>");
                sbTickets.Append("<tr class='gvHeaderStyle'>");
                if (SearchBy == "C")
                {
                    sbTickets.Append("<td align='left'>Course</td>");
                }
                else
                {
                    sbTickets.Append("<td align='left'>Designation</td>");
                }
                // In course mode the Issue Tickets header spans three columns, over General,
                // Bookbank and Social Welfare in the second header row. In designation mode it
                // spans one column, matching the single blank cell placed under it.
                sbTickets.Append("<td " + (SearchBy == "C" ? "colspan='3'" : "") + " align='center'>Issue Tickets</td>");
                sbTickets.Append("<td></td><td></td><td></td>");
                sbTickets.Append("</tr>");
                sbTickets.Append("<tr class='gvHeaderStyle'><td></td>");
                if (SearchBy == "C")
                {
                    sbTickets.Append("<td>General</td>");
                    sbTickets.Append("<td>Bookbank</td>");
                    sbTickets.Append("<td>Social Welfare</td>");
                }
                else
                {
                    sbTickets.Append("<td></td>");
                }
                sbTickets.Append("<td >Reference.Tickets</td>");
                sbTickets.Append("<td ></td><td ></td>");
                sbTickets.Append("</tr>");
                // Starts at 2 because two header rows come before the data rows in tblTickets. The
                // value passed to _onEditClick is therefore the row's index in the table: the
                // first data row gets 2, the next 3, and so on.
                Int32 rowIndex = 2;

                foreach (DataRow dr in drr)
                {
                    sbTickets.Append("<tr>");
                    if (SearchBy == "C")
                    {
                        sbTickets.Append("<td align='left'>" + dr["CourseName"].ToString() + "</td>");
                    }
                    else
                    {
                        sbTickets.Append("<td align='left'>" + dr["Designation"].ToString() + "</td>");
                    }
                    sbTickets.Append("<td>" + dr["IssueTickets"].ToString() + "</td>");
                    if (SearchBy == "C")
                    {
                        sbTickets.Append("<td>" + dr["BookbankTickets"].ToString() + "</td>");
                        sbTickets.Append("<td>" + dr["SWIssueTickets"].ToString() + "</td>");
                    }
                    sbTickets.Append("<td>" + dr["RefTickets"].ToString() + "</td>");
                    if (AllowEdit)
                    {
                        // Edit passes both the table row index and the SerialNo, while Delete
                        // passes only the SerialNo.
                        sbTickets.Append("<td><span class='spanLink' onclick='_onEditClick(" + rowIndex + "," + dr["SerialNo"].ToString() + ")'>Edit</span></td>");
                    }
                    else
                    {
                        sbTickets.Append("<td></td>");
                    }
                    if (AllowDelete)
                    {
                        sbTickets.Append("<td><span class='spanLink' onclick='_onDeleteClick(" + dr["SerialNo"].ToString() + ")'>Delete</span></td>");
                    }
                    else
                    {
                        sbTickets.Append("<td></td>");
                    }
                    sbTickets.Append("</tr>");
                    rowIndex++;
                }
                sbTickets.Append("</table>");
            }
        }
        return sbTickets.ToString();
    }

    [AjaxMethod]
    public string GetLibraryFines(bool AllowEdit)
    {
        StringBuilder sbFines = new StringBuilder();
        objEmp = new CAPEmpDAL();

        DataSet dsFines = objEmp.GetLibraryRules();
        if (dsFines != null)
        {
            // Only the first row of the fines table is read, so the fines are handled as a single
            // record; an empty table yields an empty string.
            Int32 finerows = dsFines.Tables[1].Rows.Count;
            if (finerows > 0)
            {
                DataRow dr = dsFines.Tables[1].Rows[0];
                sbFines.Append("<div class='style24'>* All lending periods & fines are in days</div>");
                // The third fine row has no fixed label: its label is the FinePeriod3 value plus "
                // Days", so a value of 30 shows "30 Days" beside Period3Fine. The Edit button is
                // shown only when AllowEdit is true, and the Cancel button always starts hidden.
                sbFines.Append("<table width='75%' cellpadding='2' cellspacing='0' border='0' id='tblFines' class='popupTable'>" +
                    "<tr align='left' class='gvHeaderStyle'>" +
                    "<td colspan='3' >Library Fines</td>" +
                    "</tr>" +
                    "<tr align='left'><td align='right' style='width:50%'>No.of renewals</td><td style='width:3%'>:</td>" +
                    "<td >" + dr["NoOfRenewals"].ToString() + "</td></tr>" +
                    "<tr align='left'><td align='right'>Lending period</td><td>:</td>" +
                    "<td>" + dr["LendingPeriod"].ToString() + "</td></tr>" +
                    "<tr align='left'><td align='right'>First fine period</td><td>:</td>" +
                    "<td>" + dr["FinePeriod1"].ToString() + "</td>" +
                    "</tr>" +
                    "<tr align='left'><td align='right'>First period fine</td><td>:</td>" +
                    "<td>" + dr["Period1Fine"].ToString() + "</td>" +
                    "</tr>" +
                    "<tr align='left'><td align='right'>Second fine period</td><td>:</td>" +
                    "<td>" + dr["FinePeriod2"].ToString() + "</td>" +
                    "</tr>" +
                    "<tr align='left'><td align='right'>Second period fine</td><td>:</td>" +
                    "<td>" + dr["Period2Fine"].ToString() + "</td></tr>" +
                    "<tr align='left'><td align='right'>" + dr["FinePeriod3"].ToString() + " Days</td><td>:</td>" +
                    "<td>" + dr["Period3Fine"].ToString() + "</td></tr>" +
                    "<tr align='left'><td align='right'>Book bank lending Period</td><td>:</td>" +
                    "<td>" + dr["BookBankLendingPeriod"].ToString() + "</td></tr>" +
                    "<tr align='left'><td align='right'>Fine to book bank</td><td>:</td>" +
                    "<td>" + dr["BookBankFine"].ToString() + "</td></tr>" +
                    "<tr align='left'><td align='right'>Social welfare lending period</td><td>:</td>" +
                    "<td>" + dr["WelfareLendingPeriod"].ToString() + "</td></tr>" +
                    "<tr align='left'><td align='right'>Social welfare fine</td><td>:</td>" +
                    "<td>" + dr["WelfareFine"].ToString() + "</td></tr>" +
                    "<tr align='left'><td align='right'>Replacement charges</td><td>:</td>" +
                    "<td>" + dr["ReplacementCharges"].ToString() + "</td></tr>" +
                    "<tr align='left'><td align='right'>Teaching staff lending period</td><td>:</td>" +
                    "<td>" + dr["TSLendingPeriod"].ToString() + "</td></tr>" +
                    "<tr align='left'><td align='right'>Non-Teaching staff lending period</td><td>:</td>" +
                    "<td>" + dr["NTSLendingPeriod"].ToString() + "</td></tr>" +
                    "<tr align='left'><td align='right'>Exclude sundays when due date calculate</td><td>:</td>" +
                    "<td><input type='checkbox' id='chksundays' " + (Convert.ToBoolean(dr["excludesundays"])?"checked='checked'":string.Empty)+ "/></td></tr>" +
                    "<tr><td colspan='2' align='right'><input type='button' class='buttonStyle' value='Edit' onclick='OnFinesEditClick(this)' style='display:" + (AllowEdit ? "block" : "none") + "'/></td>" +
                    "<td align='left'><input type='button' class='buttonStyle' value='Cancel' id='fineCanc' onclick='OnFinesCancelClick()' style='display:none'/></td></tr></table>");
            }
        }
        return sbFines.ToString();
    }

    [AjaxMethod]
    public string UpdateFines(string AllVals,bool excludesundays)
    {
        if (HttpContext.Current.Session["UserId"] == null)
            return "Your session has expired; sign in again";
        // AllVals must end with one trailing separator character, which is cut off before
        // splitting, so "1,2,3," becomes "1,2,3". An empty string makes Substring throw, and any
        // non-numeric item makes Convert.ToInt32 throw.
        AllVals = AllVals.Substring(0, AllVals.Length - 1);
        Int32[] fineValues;
        // At least 14 values are needed, because indexes 0 to 13 are read below.
        fineValues = Array.ConvertAll(AllVals.Split(','), Convert.ToInt32);
        objEmp = new CAPEmpDAL();
        // The values are not passed in index order: index 11 goes in eighth position, indexes 7 to
        // 10 follow it, then 12 and 13. The order in which client script builds AllVals must
        // follow this mapping.
        return objEmp.UpdateLibraryFines(fineValues[0], fineValues[1], fineValues[2], fineValues[3], fineValues[4], fineValues[5], fineValues[6], fineValues[11], fineValues[7], fineValues[8], fineValues[9], fineValues[10], fineValues[12], fineValues[13],excludesundays);
    }

    [AjaxMethod]
    public string DeleteLibraryRule(Int32 SerialNo)
    {
        // Same session check as the other write methods: without a signed-in user the rule is left
        // in place and only the message is returned.
        if (HttpContext.Current.Session["UserId"] == null)
            return "Your session has expired; sign in again";
        objEmp = new CAPEmpDAL();
        return objEmp.DeleteLibraryRule(SerialNo);
    }

    [AjaxMethod]
    public string ShowStudentDetails(string rollNo)
    {
        StringBuilder sb = new StringBuilder();
        objEmp = new CAPEmpDAL();

        // A null result is reported as a database error and an empty table as an invalid roll
        // number, so the two failures show different messages.
        DataTable dt = objEmp.ShowStudentExtraIssueBooks(rollNo);

        if (dt != null)
        {
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                sb.Append("<table width='100%'>");
                sb.Append("<tr><td style='width:45%' align='right'>Name</td><td style='width:1%'>:</td><td align='left'>" + dr["StudentName"].ToString() + "</td></tr>");
                sb.Append("<tr><td align='right'>Course</td><td>:</td><td align='left'>" + dr["Course"].ToString() + "</td></tr>");
                // The Branch row is left out entirely when the value is null or an empty string.
                if (dr["Branch"] != DBNull.Value && dr["Branch"].ToString()!="")
                {
                    sb.Append("<tr><td align='right'>Branch</td><td>:</td><td align='left'>" + dr["Branch"].ToString() + "</td></tr>");
                }
                sb.Append("<tr><td align='right'>Semester</td><td>:</td><td align='left'>" + dr["Semester"].ToString() + "</td></tr>");
                // A count of 0 is treated as no extra-book entry yet: the textbox is left blank
                // and the button reads Save. A count such as 3 fills the box with "3" and the
                // button reads Update.
                Int16 EbCount = Convert.ToInt16(dr["NoOfBooks"]);
                sb.Append("<tr><td align='right'>No.Of Extra Books</td><td>:</td><td align='left'>");
                // The textbox's title attribute carries the StudentId for this student.
                sb.Append("<input type='text' value='"+(EbCount==0 ? "":EbCount.ToString())+"' id='txtNoOfBooks' title='"+dr["StudentId"].ToString()+"'/>");
                sb.Append("</td></tr>");
                sb.Append("<tr><td colspan='3' style='white-space:nowrap'>");
                sb.Append("<input type='button' id='btnEBSave' value='" + (EbCount == 0 ? "Save" : "Update") + "' class='buttonStyle' onclick='_onEBSaveClick()'/>&nbsp;");
                sb.Append("<input type='button' value='Cancel' class='buttonStyle' onclick='_onEBCancelClick()'/>");
                sb.Append("</td></tr>");
                sb.Append("</table>");
            }
            else
            {
                sb.Append("<span class='style24'>Invalid roll number !</span>");
            }
        }
        else
        {
            sb.Append("<span class='style24'>Sorry, database error !</span>");
        }

        return sb.ToString();
    }

    [AjaxMethod]
    public string SaveExtraBooks(Int32 studentId, Int32 noOfBooks, string mode)
    {
        if (HttpContext.Current.Session["UserId"] == null)
            return "Your session has expired; sign in again";
        objEmp = new CAPEmpDAL();
        // Convert.ToChar(string) accepts exactly one character, so a mode string that is empty or
        // longer than one character throws instead of reaching the data layer.
        return objEmp.SaveStudentExtraBooks(studentId, noOfBooks, Convert.ToChar(mode));
    }
}
