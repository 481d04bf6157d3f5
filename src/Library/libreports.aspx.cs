/*
 * Builds the library's HTML reports as strings and hands them to client script through the Ajax
 * library. Page_Load registers this page so the [AjaxMethod] members can be called from script,
 * and fills the course and department filters chosen by the rpttype query value. ShowReport sends
 * issues, returns, fines, dues and new-arrival requests to private builders by a type code. The
 * other public methods each build one report directly. Each builder makes a new CAPEmpDAL, walks
 * the returned DataTable or DataSet, and appends table markup with most text columns HTML-encoded.
 * Most builders end with General.AppendUtilityButtons, and most show a "database error" span for
 * null data and a "No data found" span for empty data.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NsCAPDAL;
using Ajax;
using AmountInWords;
using System.Text;

public partial class Library_libreports :  System.Web.UI.Page,IRequiresSessionState
{
    /// <summary>
    /// Holds the data-access object for the report being built. Every instance method that uses it
    /// assigns a new CAPEmpDAL first, so nothing carries from one Ajax call to the next through
    /// this field. The static ShowMissingAccNosByYearwise cannot reach it and makes its own local
    /// instance.
    /// </summary>
    private CAPEmpDAL objEmp;
   
    /// <summary>
    /// Prepares Ajax on every request. On the first request only, it also fills the filter controls
    /// that client script reads before it calls the report methods.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registering both this page type and AjaxGeneral lets the Ajax library emit client-side
        // proxies for their [AjaxMethod] members. This runs outside the IsPostBack check, so the
        // proxies are present on postbacks too.
        Utility.RegisterTypeForAjax(typeof(Library_libreports));
        Utility.RegisterTypeForAjax(typeof(AjaxGeneral));
        // The controls filled below keep their items through view state on postback, so they are
        // bound only on the first request.
        if (!IsPostBack)
        {
            // If the master page has no control with this ID, FindControl returns null and the
            // onload hook is skipped instead of failing.
            HtmlGenericControl htmlBody = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (htmlBody != null)
            {
                htmlBody.Attributes.Add("onload", "_onBodyLoad()");
            }
            // Without an rpttype query value nothing below runs, and both dropdowns stay empty.
            if (Request.QueryString["rpttype"] != null)
            {
                // The report type is kept in a hidden field so client script can see which report
                // the page was opened for. The comparisons that follow read it back from that
                // field.
                hdnType.Value = Request.QueryString["rpttype"];
                // Only the "RE", "P" and "AC" types use the course and department filters.
                if (hdnType.Value == "RE" | hdnType.Value=="P" || hdnType.Value=="AC")
                {
                    CAPAdminDAL objAd=new CAPAdminDAL();
                    ddlCourse.DataTextField = "CourseName";
                    ddlCourse.DataValueField = "CourseId";                    
                    // Only the first element of what GetCourses(false) returns is bound. It must
                    // expose CourseName and CourseId.
                    ddlCourse.DataSource = objAd.GetCourses(false)[0];
                    ddlCourse.DataBind();

                    // "-All-" is inserted after DataBind because binding replaces the list's
                    // items, so an entry added before it would be lost. Its value "0" is the
                    // placeholder id.
                    ddlCourse.Items.Insert(0, new ListItem("-All-", "0"));
                    // If GetDepartments(0) returns null, the department dropdown is left unbound
                    // and gets no placeholder and no onchange handler.
                    DataTable dt = objAd.GetDepartments(0);
                    if (dt != null)
                    {
                        // Unlike the course list, the department placeholder is added as a DataRow
                        // inside the source table, at index 0 with DepartmentId 0. That way it
                        // survives DataBind and is listed first.
                        DataRow dr = dt.NewRow();
                        dr["DepartmentId"] = 0;
                        // For "P" the placeholder reads "-Select Department-", and for "AC" and
                        // "RE" it reads "-All-". Its value is 0 in both cases. PurchasesReport
                        // treats a deptId of 0 as all departments.
                        if (hdnType.Value != "AC" && hdnType.Value != "RE")
                        {
                            dr["DepartmentName"] = "-Select Department-";
                        }
                        else
                        {
                            dr["DepartmentName"] = "-All-";
                        }
                        dt.Rows.InsertAt(dr, 0);
                        ddlDept.DataTextField = "DepartmentName";
                        ddlDept.DataValueField = "DepartmentId";                       
                        ddlDept.DataSource = dt;
                        ddlDept.DataBind();
                        // Changing the department runs the client function _onCancelClick(), the
                        // same handler the report builders pass to AppendUtilityButtons.
                        ddlDept.Attributes.Add("onchange", "_onCancelClick()");                       
                    }
                    // Only the "AC" type fills divAcc, with raw markup from
                    // General.LibraryJournalAccessories().
                    if (hdnType.Value == "AC")
                    {
                        divAcc.InnerHtml = General.LibraryJournalAccessories();
                    }
                }
            }
        }
    }
    #region /*--- ShowReport ---*/
    /// <summary>
    /// Converts the date range and sends the request to a builder by ReportType. An unmatched
    /// ReportType returns an empty string because html is never replaced.
    /// </summary>
    [AjaxMethod]
    public string ShowReport(string ReportType, string FromDate, string ToDate,bool reportByUser,string reportfor,string finerollno,string fineaccno)
    {
        // Both dates pass through General.DateConversion before they reach the data layer. The
        // converted strings, not the raw input, are what appear in report titles.
        FromDate = General.DateConversion(FromDate);
        ToDate = General.DateConversion(ToDate);
        // The " 11:59 PM" suffix moves the end bound from the start of the last day to late on
        // that day, so records from that evening still fall inside the range. The suffix also
        // shows in the issues and returns report titles.
        ToDate += " 11:59 PM";
        System.Text.StringBuilder html = new System.Text.StringBuilder();
        // Codes: "I" issues, "R" returns, "F" fines paid, "D" fine dues, "NA" new arrivals.
        // char.Parse throws unless reportfor is exactly one character, so "I", "R" and "F" need a
        // one-letter reportfor. "D" passes the string as is, and "NA" ignores it.
        if (ReportType == "I")
        {
            // considerDueDate is always false on this path. It matters only for the outstanding
            // list built by ShowIssuedBooks.
            html=IssuesReport(FromDate,ToDate,ReportType,false,reportByUser, char.Parse(reportfor));
        }
        else if (ReportType == "R")
        {
            html= ReturnsReport(FromDate, ToDate,reportByUser, char.Parse(reportfor));
        }
        else if (ReportType == "F")
        {
            // finerollno and fineaccno go to the data layer as filters, and the reportfor letter
            // picks the layout inside FinesReport.
            html = FinesReport(FromDate, ToDate, char.Parse(reportfor), finerollno, fineaccno);
        }
        else if (ReportType == "D")
        {
            // This one-argument overload takes no dates, so the range converted above is not used
            // for dues.
            html = FinesReport(reportfor);
        }
        else if (ReportType == "NA")
        {
            html = ShowNewArrivals(FromDate, ToDate);
        }
        return html.ToString();
    }
    #endregion

    #region /*----ShowIssuedBooks---*/
    /// <summary>
    /// Lists current issues by calling IssuesReport with "PR" and empty dates, so no date range
    /// reaches the data layer. It never uses the by-user layout. The report title is empty because
    /// only "I" sets one, and the last column is headed "Due.Date".
    /// </summary>
    [AjaxMethod]
    public string ShowIssuedBooks(bool considerDueDate, string reportfor)
    {
        // char.Parse throws unless reportfor is a single character. 'A', 'S' and 'E' are the
        // values the builder acts on.
        System.Text.StringBuilder html = IssuesReport(string.Empty, string.Empty, "PR", considerDueDate,false,char.Parse(reportfor));

        return html.ToString();
    }
    #endregion

    #region /*---IssuesReport---*/
    /// <summary>
    /// Reads a DataSet whose Tables[0] holds student issues, Tables[1] staff issues and Tables[2]
    /// the users for the grouped layout. ReportFor 'A' shows both borrower groups, 'S' students
    /// only and 'E' staff only. ReportByUser switches from one section per borrower group to one
    /// block per user, filled from both tables by the issuedby column.
    /// </summary>
    private System.Text.StringBuilder IssuesReport(string FromDate, string ToDate, string ReportType, bool considerDueDate, bool ReportByUser,char ReportFor)
    {        
        System.Text.StringBuilder html = new System.Text.StringBuilder();
        objEmp = new CAPEmpDAL();
        DataSet dsRes = new DataSet();
        // Only "I" and "PR" load data, and they differ in the third argument: true for "I", false
        // for "PR". Callers in this page pass only these two codes.
        if (ReportType == "I")
        {
            dsRes = objEmp.GetIssuesReport(FromDate, ToDate, true, considerDueDate);
        }
        else if (ReportType == "PR")
        {
            dsRes = objEmp.GetIssuesReport(FromDate, ToDate, false, considerDueDate);
        }
        // A null DataSet is shown as the "database error" message. A DataSet whose first two
        // tables are empty is shown as "No data found".
        if (dsRes != null)
        {
            DataTable dtStud = dsRes.Tables[0];
            DataTable dtEmp = dsRes.Tables[1];
            int studRows = dtStud.Rows.Count;
            int empRows = dtEmp.Rows.Count;
            // Rows in either table are enough to draw the report frame. Each section below still
            // checks its own table before writing headers.
            if (studRows > 0 || empRows > 0)
            {
                html.Append("<div style='background-color:White;overflow-x:scroll' id='tblReport'>");
                string reportTitle = "";
                // Only "I" gets a title with the range. "PR" passes an empty string to ReportHead.
                if (ReportType == "I")
                {
                    reportTitle = "ISSUES REPORT FOR DATE RANGE " + HttpUtility.HtmlEncode(FromDate) + " - " + HttpUtility.HtmlEncode(ToDate);
                }               
                html.Append(General.ReportHead(reportTitle));
                html.Append("<table  cellspacing='0' class='reportTable' width='95%' cellpadding='2'>");
                int sno = 1;
                if (!ReportByUser)
                {
                    // 'A' and 'S' both render the student section. The staff block below accepts
                    // 'A' or 'E', so 'A' shows students first, then staff.
                    if (ReportFor == 'A' || ReportFor=='S')
                    {
                        if (studRows > 0)
                        {
                            // colspan 9 matches the nine header cells written next: Sl.No through
                            // Issued.By plus the date column.
                            html.Append("<tr class='reportHeading2WithBackground'><td colspan='9' align='left'>STUDENTS ISSUES</td></tr>");
                            html.Append("<tr class='reportHeading2WithBackground'><td>Sl.No</td><td align='left'>Roll.No</td>");
                            html.Append("<td align='left'>Student Name</td><td align='left'>Course/Semester/Branch</td>");
                            html.Append("<td align='left'>Acc.No</td><td align='left'>Title</td><td align='left'>Issue Date</td>");
                            html.Append("<td align='left'>Issued.By</td>");
                            // Only the header text changes here. The last data cell reads the
                            // ReturnDate column in both cases.
                            if (ReportType == "I")
                            {
                                html.Append("<td>Return.Date</td>");
                            }
                            else
                            {
                                html.Append("<td>Due.Date</td>");
                            }
                            html.Append("</tr>");
                            foreach (DataRow dr in dtStud.Rows)
                            {
                                html.Append("<tr>");                                
                                html.Append("<td class='cellBorder'>" + sno + "</td>");
                                html.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["RollNo"].ToString()) + "</td>");
                                // The mobile number goes into the title attribute and shows as a
                                // tooltip on the name. The trailing &nbsp; keeps the cell from
                                // collapsing when the name is blank.
                                html.Append("<td align='left' title='" + HttpUtility.HtmlEncode(dr["MobileNumber"].ToString()) + "' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["StudentName"].ToString()) + "&nbsp;</td>");
                                html.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["CourseName"].ToString()) + ", " +
                                    HttpUtility.HtmlEncode(dr["SemesterName"].ToString())+", "+HttpUtility.HtmlEncode(dr["Branch"].ToString())+ "</td>");
                                html.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["AccNo"].ToString()) + "</td>");
                                html.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["Title"].ToString()) + "</td>");
                                // Date columns are not encoded. They are written through DataRow
                                // ToString, so their format follows the column type and the
                                // current culture.
                                html.Append("<td align='left' class='cellBorder'>" + dr["IssueDate"].ToString() + "</td>");                              
                                html.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["issueduser"].ToString()) + "&nbsp;</td>");                                
                                html.Append("<td align='left' class='cellBorder'>" + dr["ReturnDate"].ToString() + "</td>");
                                html.Append("</tr>");
                                sno++;
                            }
                        }
                    }
                    // Numbering restarts at 1 for the staff section instead of continuing from the
                    // student rows.
                    sno = 1;
                    // The staff section needs both a matching ReportFor and at least one staff
                    // row. The student block checks its row count in a nested test instead.
                    if ((ReportFor == 'A' || ReportFor=='E') && empRows > 0)
                    {
                        html.Append("<tr style='height:20px' class='reportHeading2WithBackground'><td colspan='9' align='left'>STAFF ISSUES</td></tr>");
                        html.Append("<tr class='reportHeading2WithBackground'><td>Sl.No</td><td align='left'>Emp.Code</td>");
                        html.Append("<td align='left'>Emp.Name</td><td align='left'>Department</td>");
                        html.Append("<td align='left'>Acc.No</td><td align='left'>Title</td><td align='left'>Issue Date</td>");
                        html.Append("<td align='left'>Issued.By</td>");
                        if (ReportType == "I")
                        {
                            html.Append("<td>Return.Date</td>");
                        }
                        else
                        {
                            html.Append("<td>Due.Date</td>");
                        }
                        html.Append("</tr>");
                        foreach (DataRow dr in dtEmp.Rows)
                        {
                            html.Append("<tr  class='cellBorder'>");                            
                            html.Append("<td class='cellBorder'>" + sno + "</td>");
                            html.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["EmployeeCode"].ToString()) + "</td>");                            
                            html.Append("<td align='left' class='cellBorder' title='" + HttpUtility.HtmlEncode(dr["MobileNumber"].ToString()) + "'>" + HttpUtility.HtmlEncode(dr["EmployeeName"].ToString()) + "</td>");
                            html.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["DepartmentName"].ToString()) + "</td>");                            
                            html.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["AccNo"].ToString()) + "</td>");
                            html.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["Title"].ToString()) + "</td>");
                            html.Append("<td align='left' class='cellBorder'>" + dr["IssueDate"].ToString() + "</td>");
                            html.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["issueduser"].ToString()) + "</td>");                            
                            html.Append("<td align='left' class='cellBorder'>" + dr["ReturnDate"].ToString() + "</td>");
                            html.Append("</tr>");
                            sno++;
                        }
                    }
                }
                else
                {
                    // Tables[2] gives one row per user, with employeeid, employeecode and
                    // employeename. Each user gets a heading followed by the student and staff
                    // issues whose issuedby equals that employeeid. A user with no matching issues
                    // still gets a heading.
                    DataTable dt = dsRes.Tables[2];
                    html.Append("<tr class='reportHeading2WithBackground'>");
                    html.Append("<td class='headcellBorder'>Sl.No</td>");
                    html.Append("<td class='headcellBorder'>Roll.No/E.Code</td>");
                    html.Append("<td class='headcellBorder'>Name</td>");
                    html.Append("<td class='headcellBorder'>Acc.No</td>");
                    html.Append("<td class='headcellBorder'>Title</td>");
                    html.Append("<td class='headcellBorder'>Student/Staff</td>");
                    html.Append("<td class='headcellBorder'>Issue Date</td>");
                    html.Append("<td class='headcellBorder'>Return Date</td>");
                    html.Append("</tr>");
                    foreach (DataRow drUser in dt.Rows)
                    {
                        html.Append("<tr><td colspan='6' align='left'><strong>Employee:&nbsp;" + HttpUtility.HtmlEncode(drUser["employeecode"].ToString()) + ", "
                            + HttpUtility.HtmlEncode(drUser["employeename"].ToString()) + "</strong></td></tr>");
                        DataRow[] drRes = null;
                        if (ReportFor == 'A' || ReportFor=='S')
                        {
                            // The filter is built as a numeric comparison, so employeeid 12
                            // becomes "issuedby=12". It scans every row of dtStud once per user.
                            drRes = dtStud.Select("issuedby=" + drUser["employeeid"].ToString());
                            // Numbering restarts at 1 for each user, and again below for that
                            // user's staff rows.
                            sno = 1;
                            foreach (DataRow dr in drRes)
                            {
                                html.Append("<tr>");
                                html.Append("<td class='cellBorder'>" + sno + "</td>");
                                html.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["rollno"].ToString()) + "</td>");
                                html.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["studentname"].ToString()) + "</td>");                                
                                html.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["accno"].ToString()) + "</td>");
                                html.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["title"].ToString()) + "</td>");
                                // The fixed "Student" or "Staff" text fills the Student/Staff
                                // column, because this layout mixes both borrower groups under one
                                // user.
                                html.Append("<td class='cellBorder' align='left'>Student</td>");
                                html.Append("<td class='cellBorder'>" + dr["issuedate"].ToString() + "</td>");
                                html.Append("<td class='cellBorder'>" + dr["returndate"].ToString() + "</td>");
                                html.Append("</tr>");
                                sno++;
                            }
                        }                        
                        sno = 1;
                        if (ReportFor == 'A' || ReportFor == 'E')
                        {
                            // The same user is matched against staff issues. These rows follow the
                            // student rows under one heading, with numbering back at 1.
                            drRes = dtEmp.Select("issuedby=" + drUser["employeeid"].ToString());
                            foreach (DataRow dr in drRes)
                            {
                                html.Append("<tr>");                                
                                html.Append("<td class='cellBorder'>" + sno + "</td>");
                                html.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["employeecode"].ToString()) + "</td>");                                
                                html.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["employeename"].ToString()) + "</td>");
                                html.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["accno"].ToString()) + "</td>");
                                html.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["title"].ToString()) + "</td>");
                                html.Append("<td class='cellBorder' align='left'>Staff</td>");
                                html.Append("<td class='cellBorder'>" + dr["issuedate"].ToString() + "</td>");
                                html.Append("<td class='cellBorder'>" + dr["returndate"].ToString() + "</td>");
                                html.Append("</tr>");
                                sno++;
                            }
                        }
                    }
                }
                // Both layouts share this closing markup, and the footer buttons are wired to
                // _onCancelClick() so the client can dismiss the report.
                html.Append("</table>");
                html.Append("</div>");               
                html.Append(General.AppendUtilityButtons(true,"_onCancelClick()"));
            }
            else
            {
                html.Append("<span class='style24'>No data found !</span>");
            }
        }
        else
        {
            html.Append("<span class='style24'>Sorry, database error !</span>");
        }
        return html;
    }
    #endregion

    #region /*---Returns Report---*/
    /// <summary>
    /// Builds the returns report the same way IssuesReport builds issues. Tables[0] and [1] hold
    /// student and staff returns, and Tables[2] holds the users for the grouped layout, which
    /// matches on the returnto column. Unlike issues, the title always carries the date range.
    /// </summary>
    private System.Text.StringBuilder ReturnsReport(string FromDate, string ToDate,bool reportByUser, char ReportFor)
    {
        System.Text.StringBuilder html = new System.Text.StringBuilder();
        objEmp = new CAPEmpDAL();
        // There is no report-type switch here, because one call covers every returns layout.
        DataSet dsRes = objEmp.GetReturnsReport(FromDate, ToDate);

        if (dsRes != null)
        {
            DataTable dtStud = dsRes.Tables[0];
            DataTable dtEmp = dsRes.Tables[1];
            int studRows = dtStud.Rows.Count;
            int empRows = dtEmp.Rows.Count;

            if (studRows > 0 || empRows > 0)
            {
                html.Append("<div style='background-color:White' id='tblReport'>");
                string reportTitle = "RETURNS REPORT FOR DATE RANGE " + HttpUtility.HtmlEncode(FromDate) + " - " + HttpUtility.HtmlEncode(ToDate);
                html.Append(General.ReportHead(reportTitle));
                html.Append("<table width='100%' class='reportTable' cellspacing='0' cellpadding='2'>");
                int sno = 1;
                // reportByUser false gives one section per borrower group, and true gives one
                // block per user who received the returns.
                if (!reportByUser)
                {
                    if (ReportFor == 'A' || ReportFor == 'S')
                    {
                        if (studRows > 0)
                        {
                            // colspan 7 matches the seven columns of the returns sections: there
                            // is no Issued.By or issue date.
                            html.Append("<tr class='reportHeading2WithBackground'><td colspan='7' align='left'>STUDENTS RETURNS</td></tr>");
                            html.Append("<tr class='reportHeading2WithBackground'><td>Sl.No</td><td align='left'>Roll.No</td>");
                            html.Append("<td align='left' >Student Name</td><td align='left'>Course/Semester/Branch</td>");
                            html.Append("<td align='left' >Acc.No</td><td  align='left'>Title</td><td align='left'>Return Date</td></tr>");
                            foreach (DataRow dr in dtStud.Rows)
                            {
                                html.Append("<tr>");                                
                                html.Append("<td class='cellBorder'>" + sno + "</td>");
                                html.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["RollNo"].ToString()) + "</td>");
                                html.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["StudentName"].ToString()) + "</td>");
                                html.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["CourseName"].ToString()) + ", " +
                                    HttpUtility.HtmlEncode(dr["SemesterName"].ToString()) +", " + HttpUtility.HtmlEncode(dr["Branch"].ToString()) + "</td>");
                                html.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["AccNo"].ToString()) + "</td>");
                                html.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["Title"].ToString()) + "</td>");
                                html.Append("<td align='left' class='cellBorder'>" + dr["ReturnDate"].ToString() + "</td>");
                                html.Append("</tr>");
                                sno++;
                            }
                        }
                    }
                    // Numbering restarts at 1 for the staff section.
                    sno = 1;
                    if ((ReportFor == 'A' || ReportFor == 'E') && empRows > 0)
                    {
                        html.Append("<tr  class='reportHeading2WithBackground'><td colspan='7' align='left'>STAFF RETURNS</td></tr>");
                        html.Append("<tr class='reportHeading2WithBackground'><td>Sl.No</td><td align='left'>Emp.Code</td>");
                        html.Append("<td align='left'>Emp.Name</td><td align='left'>Department</td>");
                        html.Append("<td align='left'>Acc.No</td><td align='left'>Title</td><td align='left'>Return Date</td></tr>");
                        foreach (DataRow dr in dtEmp.Rows)
                        {
                            html.Append("<tr>");                            
                            html.Append("<td class='cellBorder'>" + sno + "</td>");
                            html.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["EmployeeCode"].ToString()) + "</td>");                            
                            html.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["EmployeeName"].ToString()) + "</td>");
                            html.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["DepartmentName"].ToString()) + "</td>");                            
                            html.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["AccNo"].ToString()) + "</td>");
                            html.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["Title"].ToString()) + "</td>");
                            html.Append("<td class='cellBorder' align='left'>" + dr["ReturnDate"].ToString() + "</td>");
                            html.Append("</tr>");
                            sno++;
                        }
                    }
                }
                else
                {
                    // Tables[2] supplies the users. Each block below lists the student and staff
                    // returns whose returnto equals that user's employeeid.
                    DataTable dt = dsRes.Tables[2];
                    html.Append("<tr class='reportHeading2WithBackground'>");
                    html.Append("<td class='headcellBorder'>Sl.No</td>");
                    html.Append("<td class='headcellBorder' align='left'>Roll.No/E.Code</td>");
                    html.Append("<td class='headcellBorder' align='left'>Name</td>");
                    html.Append("<td class='headcellBorder' align='left'>Acc.No</td>");
                    html.Append("<td class='headcellBorder' align='left'>Title</td>");
                    html.Append("<td class='headcellBorder' align='left'>Student/Staff</td>");
                    html.Append("<td class='headcellBorder'>Return Date</td>");
                    DataRow[] drRes=null;
                    foreach (DataRow drUser in dt.Rows)
                    {
                        html.Append("<tr><td colspan='7' align='left'><strong>Employee:&nbsp;" + HttpUtility.HtmlEncode(drUser["employeecode"].ToString()) + ", "
                            + HttpUtility.HtmlEncode(drUser["employeename"].ToString()) + "</strong></td></tr>");
                        // Numbering restarts for each user, so every block counts from 1.
                        sno = 1;
                        if (ReportFor == 'A' || ReportFor == 'S')
                        {
                            // A filter such as "returnto=7" selects returns taken in by employeeid
                            // 7.
                            drRes = dtStud.Select("returnto=" + drUser["employeeid"].ToString());
                            foreach (DataRow dr in drRes)
                            {
                                html.Append("<tr>");
                                html.Append("<td class='cellBorder'>" + sno + "</td>");
                                html.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["rollno"].ToString()) + "</td>");
                                html.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["studentname"].ToString()) + "</td>");
                                html.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["accno"].ToString()) + "</td>");
                                html.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["title"].ToString()) + "</td>");
                                html.Append("<td class='cellBorder' align='left'>Student</td>");
                                html.Append("<td class='cellBorder'>" + dr["returndate"].ToString() + "</td>");
                                html.Append("</tr>");
                                sno++;
                            }
                        }
                        sno = 1;
                        if (ReportFor == 'A' || ReportFor == 'E')
                        {
                            // The staff returns for the same user follow the student rows,
                            // numbered from 1 again.
                            drRes = dtEmp.Select("returnto=" + drUser["employeeid"].ToString());
                            foreach (DataRow dr in drRes)
                            {
                                html.Append("<tr>");
                                html.Append("<td class='cellBorder'>" + sno + "</td>");
                                html.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["employeecode"].ToString()) + "</td>");
                                html.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["employeename"].ToString()) + "</td>");
                                html.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["accno"].ToString()) + "</td>");
                                html.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["title"].ToString()) + "</td>");
                                html.Append("<td class='cellBorder' align='left'>Staff</td>");
                                html.Append("<td class='cellBorder'>" + dr["returndate"].ToString() + "</td>");
                                html.Append("</tr>");
                                sno++;
                            }
                        }

                    }                    
                    html.Append("</tr>");
                }
                html.Append("</table>");
                html.Append("</div>");
                html.Append(General.AppendUtilityButtons(true, "_onCancelClick()"));
            }
            else
            {
                html.Append("<span class='style24'>No data found !</span>");
            }
        }
        else
        {
            html.Append("<span class='style24'>Sorry, database error !</span>");
        }
        return html;
    }
    #endregion

    #region /*---Stock Purchased By Ajax---*/
    /// <summary>
    /// Lists received stock lines for a date range, optionally for one department. For each line it
    /// computes quantity × unit cost and adds that to the totals. It ends with a TOTAL row, the
    /// total amount spelled out in words, and footer buttons.
    /// </summary>
    [AjaxMethod]
    public string PurchasesReport(string FromDate, string ToDate, int deptId, string deptName)
    {
        System.Text.StringBuilder html = new System.Text.StringBuilder();
        objEmp = new CAPEmpDAL();
        DataTable dtPur = new DataTable();
        FromDate = General.DateConversion(FromDate);
        ToDate = General.DateConversion(ToDate);
        // A deptId of 0, the dropdown placeholder value, selects the overload without a
        // department. Any other id is passed to the filtering overload.
        if (deptId == 0)
        {
            dtPur = objEmp.GetPurchasesReport(FromDate, ToDate);
        }
        else
        {
            dtPur = objEmp.GetPurchasesReport(FromDate, ToDate,deptId);
        }
        string title = string.Empty;
        // Only building the markup is inside the try. The data call above it is not, so an
        // exception from the data layer is not caught here.
        try
        {
            if (dtPur != null)
            {
                html.Append("<div style='background-color:White;width:1000px;overflow-x:scroll' id='tblReport'>");
                // deptName is prefixed to the title only when a real department id was given.
                string reportTitle = (deptId > 0 ? HttpUtility.HtmlEncode(deptName) : "") + " PURCHASES REPORT FOR DATE RANGE " + HttpUtility.HtmlEncode(FromDate) + " - " + HttpUtility.HtmlEncode(ToDate);
                html.Append(General.ReportHead(reportTitle));
                html.Append("<table width='100%' cellspacing='0' cellpadding='2'>");
                html.Append("<tr class='reportHeading2WithBackground'><td class='cellBorder'>Sl.No</td><td align='left' class='cellBorder'>Title</td>");
                html.Append("<td align='left' class='cellBorder'>Author</td><td align='left' class='cellBorder'>Publisher</td>");
                html.Append("<td align='left' class='cellBorder'>Volume</td><td align='left' class='cellBorder'>Bill Number</td><td class='cellBorder'>Bill.Date</td>");
                html.Append("<td align='right' class='cellBorder'>Rcvd.Qty</td><td align='right' class='cellBorder'>Unit.Price</td><td align='right' class='cellBorder'>Total Price</td></tr>");
                int sno = 1;
                double RecAmount = 0;
                int RecQty = 0;
                foreach (DataRow dr in dtPur.Rows)
                {
                    int recqty = 0;
                    // A null RecQty counts as 0. Convert.ToInt16 limits a row's quantity to 32767.
                    if (dr["RecQty"] != DBNull.Value)
                    {
                        recqty = Convert.ToInt16(dr["RecQty"]);
                    }
                    // Rows with a quantity of 0 or less are skipped entirely. They get no serial
                    // number and add nothing to either total.
                    if (recqty > 0)
                    {
                        html.Append("<tr class='reportData1'>");                        
                        html.Append("<td class='cellBorder'>" + sno + "</td>");
                        title = dr["Title"].ToString();
                        html.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(title) + "</td>");
                        html.Append("<td align='left' class='cellBorder'>&nbsp;" + HttpUtility.HtmlEncode(dr["AuthorName"].ToString()) + "</td>");
                        html.Append("<td align='left' class='cellBorder'>&nbsp;" + HttpUtility.HtmlEncode(dr["PublisherName"].ToString()) + "</td>");
                        html.Append("<td align='left' class='cellBorder'>&nbsp;" + HttpUtility.HtmlEncode(dr["Volume"].ToString()) + "</td>");
                        html.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["BillNumber"].ToString()) + "</td>");
                        html.Append("<td align='left' class='cellBorder'>" + dr["ReceiptDate"].ToString() + "</td>");
                        html.Append("<td align='right' class='cellBorder'>" + dr["RecQty"].ToString() + "</td>");
                        // The unit price is printed straight from the Cost column with two
                        // decimals, whether or not it parses.
                        html.Append("<td align='right' class='cellBorder'>" + string.Format("{0:0.00}", dr["Cost"]) + "</td>");
                        RecQty += recqty;                        
                        double RecPrice = 0;
                        // A blank Cost gives a line total of 0. Otherwise the line total is
                        // quantity × cost: 3 copies at 120.5 give 361.50, which is added to
                        // RecAmount.
                        if(dr["Cost"].ToString()!="")
                        {
                            RecPrice = recqty * Convert.ToDouble(dr["Cost"]);
                        }
                        RecAmount += RecPrice;
                        html.Append("<td align='right' class='cellBorder'>" + string.Format("{0:0.00}", RecPrice) + "</td>");
                        html.Append("</tr>");
                        sno++;
                    }
                }
                // TOTAL spans the first seven columns, so the summed quantity sits under Rcvd.Qty
                // and the amount under Total Price.
                html.Append("<tr class='reportHeading2WithBackground'><td colspan='7'>TOTAL</td><td align='right' class='cellBorder'>" + RecQty + "</td><td class='cellBorder'>&nbsp;</td>");
                // The "#.00" format drops the leading zero, so a total of 0 prints as ".00" and
                // 0.75 prints as ".75".
                html.Append("<td align='right' class='cellBorder'>" + RecAmount.ToString("#.00") + "</td></tr>");
                AmountInWords.AmountInWords objWords = new AmountInWords.AmountInWords();
                html.Append("<tr class='reportHeading2WithBackground'>");
                // The double total is converted to decimal for AmountInWords.ConvertIntoWords, and
                // its result is written unencoded across all ten columns.
                html.Append("<td colspan='10' align='center'>" + objWords.ConvertIntoWords(Convert.ToDecimal(RecAmount)) + "</td>");
                html.Append("</tr>");
                html.Append("</table>");
                html.Append("</div><br/>");
                html.Append(General.AppendUtilityButtons(true,"_onCancelClick()"));
            }
            else
            {
                html.Append("<span class='style24'>Sorry, database error !</span>");
            }
        }
        catch (Exception ex)
        {
            // Any partial markup is discarded. The message shows the last title assigned before
            // the failure, which is empty if no row was reached, together with the exception
            // message.
            html = new System.Text.StringBuilder();
            html.Append("<span class='style24'>Error : " + HttpUtility.HtmlEncode(title) + ":" + HttpUtility.HtmlEncode(ex.Message));
        }
        return html.ToString();
    }
    #endregion

    #region /*---Stocks Purchase By Invoice---*/
    /// <summary>
    /// Lists one row per invoice with title, volume and amount totals. A null table returns an
    /// empty string rather than an error span.
    /// </summary>
    [AjaxMethod]
    public string PurchaseReportByInvoice(string FromDate, string ToDate)
    {
       System.Text.StringBuilder html = new System.Text.StringBuilder();
         objEmp=new CAPEmpDAL();
        FromDate=General.DateConversion(FromDate);
        ToDate=General.DateConversion(ToDate);
        DataTable dtInvoices=objEmp.GetPurchasesReportByInvoice(FromDate,ToDate);
        if(dtInvoices != null)
        {
            html.Append("<div id='tblReport' style='background-color:White'>");
            html.Append(General.ReportHead("PURCHASES BY INVOICE"));
            html.Append("<table width='95%' cellspacing='0' cellpadding='2'>");
            html.Append("<tr align='center' class='reportHeading2WithBackground'>");
            html.Append("<td class='cellBorder'>Sl.No</td>");
            html.Append("<td class='cellBorder'>Invoice.No</td>");
            html.Append("<td class='cellBorder'>Invoice.Date</td>");
            html.Append("<td class='cellBorder' align='left'>Supplier</td>");
            html.Append("<td class='cellBorder'>No.Of.Titles</td>");
            html.Append("<td class='cellBorder'>No.Of.Volumes</td>");
            html.Append("<td class='cellBorder' align='right'>Amount</td>");
            html.Append("</tr>");
            int sno = 1;
            double totalAmt = 0;
            int totalTitles = 0;
            int totalVolumes = 0;
            foreach (DataRow dr in dtInvoices.Rows)
            {
                // InvoiceDate is converted to DateTime and printed as dd-MM-yyyy, unlike most
                // dates in this page, which are printed as the DataRow gives them.
                DateTime dt=Convert.ToDateTime(dr["InvoiceDate"]);
                html.Append("<tr align='center'>");
                html.Append("<td class='cellBorder'>"+sno+"</td>");
                html.Append("<td class='cellBorder'>&nbsp;" + HttpUtility.HtmlEncode(dr["InvoiceNo"].ToString()) + "</td>");
                html.Append("<td class='cellBorder'>&nbsp;" + dt.ToString("dd-MM-yyyy") + "</td>");
                html.Append("<td class='cellBorder' align='left'>&nbsp;" + HttpUtility.HtmlEncode(dr["Supplier"].ToString()) + "</td>");
                html.Append("<td class='cellBorder' align='right'>&nbsp;" + dr["NoOfTitles"].ToString() + "</td>");
                html.Append("<td class='cellBorder' align='right'>&nbsp;" + dr["NoOfVolumes"].ToString() + "</td>");
                html.Append("<td class='cellBorder' align='right'>&nbsp;" + string.Format("{0:0.00}",dr["InvoiceAmount"]) + "</td>");
                html.Append("</tr>");
                // The totals use Convert.ToInt16 for titles, Convert.ToInt32 for volumes and
                // double for the amount. Each row's NoOfTitles must fit in 16 bits.
                totalTitles += Convert.ToInt16(dr["NoOfTitles"]);
                totalVolumes += Convert.ToInt32(dr["NoOfVolumes"]);
                totalAmt = totalAmt + Convert.ToDouble(dr["InvoiceAmount"]);
                sno++;
            }
            html.Append("<tr class='reportHeading2WithBackground'>");
            // "Grand Total" spans the first four columns, so the three totals line up under
            // titles, volumes and amount.
            html.Append("<td colspan='4' align='right' class='cellBorder'>Grand Total</td>");
            html.Append("<td align='right' class='cellBorder'>" + totalTitles + "</td>");
            html.Append("<td align='right' class='cellBorder'>" + totalVolumes + "</td>");
            html.Append("<td align='right' class='cellBorder'>" + totalAmt.ToString("#.00") + "</td>");
            html.Append("</tr>");
            html.Append("</table>");
            html.Append("</div>");
            // The invoice report adds a line break before its footer buttons.
            html.Append("<br/>"+General.AppendUtilityButtons(true,"_onCancelClick()"));
        }
        return html.ToString();
    }    
    #endregion

    #region /*---Purchase by Years---*/
    /// <summary>
    /// Shows purchases per year as one row per year, with a "View" link for missing accession
    /// numbers. It has separate messages for no rows and for a null table.
    /// </summary>
    [AjaxMethod]
    public string PurchasesByYearwise()
    {
        System.Text.StringBuilder html = new System.Text.StringBuilder();
        objEmp = new CAPEmpDAL();
        // The table must supply serialno, xaxiscaption, accnos, nooftitles and noofvolumes, the
        // columns read below.
        DataTable dt = objEmp.ShowYearwiseData_BarChart(0, 0, "YW");      
        if (dt != null)
        {
            if (dt.Rows.Count > 0)
            {
                html.Append("<center><div id='tblReport' style='background-color:White'>");
                html.Append("<table class='reportTable' width='90%' cellpadding='2' cellspacing='0'>");
                html.Append("<tr><td align='center'>"+General.ReportHead("FINANCIAL YEAR WISE BOOKS PURCHASE")+"</td></tr>");
                html.Append("<tr><td valign='top'>");
                html.Append("<table width='100%' cellpadding='2' cellspacing='0'>");
                html.Append("<tr class='reportHeading2WithBackground'>");
                html.Append("<td class='headcellBorder' align='center'>Sl.No</td>");
                html.Append("<td class='headcellBorder' align='center'>Year</td>");
                html.Append("<td class='headcellBorder' align='center'>Acc.No<br/>From-To</td>");
                html.Append("<td class='headcellBorder' align='center'>Titles</td>");
                html.Append("<td class='headcellBorder' align='center'>Books</td>");
                html.Append("<td class='headcellBorder' align='center'>Missing<br/>Acc.Nos</td>");
                html.Append("</tr>");
                // Years with no titles are dropped, and the rest are sorted by serialno rather
                // than table order. The serial numbers count only the rows shown.
                DataRow[] drRes = dt.Select("nooftitles>0", "serialno");
                int sno = 1;
                foreach (DataRow dr in drRes)
                {
                    html.Append("<tr>");
                    html.Append("<td align='center' class='cellBorder'>" + sno + "</td>");
                    html.Append("<td align='center' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["xaxiscaption"].ToString()) + "</td>");
                    html.Append("<td align='center' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["accnos"].ToString()) + "</td>");
                    html.Append("<td align='center' class='cellBorder'>" + dr["nooftitles"].ToString() + "</td>");
                    html.Append("<td align='center' class='cellBorder'>" + dr["noofvolumes"].ToString() + "</td>");
                    // The "View" link only calls the client function onShowAccNosClick with the
                    // span element. No year value is written into the link itself.
                    html.Append("<td align='center' class='cellBorder'><span class='spanLink' onclick='onShowAccNosClick(this)'>View</span></td>");
                    html.Append("</tr>");
                    sno++;
                }
                html.Append("</table>");
                html.Append("</td></tr>");
                html.Append("</table>");
                html.Append("</div></center></br>");
                html.Append(General.AppendUtilityButtons(true,"_onCancelClick()"));
            }
            else
            {
                html.Append("<span class='style24'>No data found</span>");
            }
        }
        else
        {
            html.Append("<span class='style24'>Error while getting data</span>");
        }
        return html.ToString();
    }
    #endregion

    #region /*---Show Missing Acc.Nos By year---*/
    /// <summary>
    /// Finds accession-number gaps in one April-to-March period and returns them as a small HTML
    /// table, or an empty string when nothing is missing or the data is null. It is static, so it
    /// uses a local CAPEmpDAL instead of the objEmp field.
    /// </summary>
    [AjaxMethod]
    public static string ShowMissingAccNosByYearwise(string years)
    {
        System.Text.StringBuilder html = new System.Text.StringBuilder();
        // years must contain a '-' with a start year before it and an end year after it.
        // "2015-2016" gives "01-Apr-2015" to "31-mar-2016". Without a '-', index 1 does not exist
        // and the method throws.
        string[] yearFromTo1 = years.Split('-');
        string fromDate = "01-Apr-" + yearFromTo1[0];
        string toDate = "31-mar-" + yearFromTo1[1];
        CAPEmpDAL objEmp = new CAPEmpDAL();
        // This overload with true must return rows that have prefix and intaccno columns, which
        // the gap search below relies on.
        DataTable dt = objEmp.GetPurchasesReport(fromDate, toDate, true);
        if (dt != null)
        {
            DataView dv = dt.DefaultView;
            // ToTable(true, "prefix") yields each distinct prefix once, so every numbering series
            // is checked on its own.
            DataTable dtPrefix = dv.ToTable(true, "prefix");
            bool missingAccFound = false;
            StringBuilder sbMissing = new StringBuilder();
            foreach (DataRow dr in dtPrefix.Rows)
            {
                int fromAccno = 0;
                int toAccNo = 0;
                // The min and max intaccno for a prefix bound the search. If Compute returns null
                // or DBNull, the bound stays 0.
                object obj = dt.Compute("min(intaccno)", "prefix='" + dr["prefix"].ToString() + "'");
                if (obj != null && obj != DBNull.Value)
                {
                    fromAccno = Convert.ToInt32(obj);
                }
                obj = dt.Compute("max(intaccno)", "prefix='" + dr["prefix"].ToString() + "'");
                if (obj != null && obj != DBNull.Value)
                {
                    toAccNo = Convert.ToInt32(obj);
                }
                int prefixStart = sbMissing.Length;
                // Every integer from min to max is tested with its own Select. Prefix "A" holding
                // 101, 102 and 105 yields "A103, A104, ". The work grows with the width of the
                // range times the row count.
                for (; fromAccno <= toAccNo; fromAccno++)
                {
                    DataRow[] drRes = dt.Select("prefix='" + dr["prefix"].ToString() + "' and intaccno=" + fromAccno);
                    if (drRes.Length == 0)
                    {
                        sbMissing.Append(dr["prefix"].ToString() + fromAccno + ", ");
                        missingAccFound = true;
                    }
                }
                // Only the final ", " of this prefix's run becomes "<br/>", so each prefix's list
                // ends on its own line. Comparing against prefixStart stops a prefix with no gaps
                // from editing the previous prefix's text.
                if (sbMissing.Length > prefixStart)
                    sbMissing.Replace(", ", "<br/>", sbMissing.Length - 2, 2);

            }
            if (missingAccFound)
            {
                html.Append("<table width='80%' cellpadding='2' cellspacing='0'>");
                html.Append("<tr><td align='left'><b>Missiong Acc.Nos</b></td></tr>");
                html.Append("<tr><td valign='top'>");
                // Surrounding whitespace and any trailing commas are trimmed before the list is
                // written unencoded into the cell.
                html.Append(sbMissing.ToString().Trim().TrimEnd(','));
                html.Append("</td></tr>");
                html.Append("</table>");
            }
        }
        return html.ToString();
    }
    #endregion

    #region /*---Fines Report---*/
    /// <summary>
    /// Reports paid fines for a range, with optional roll-number and accession filters. The
    /// reporttype letter picks the layout: 'D' grouped by the dop column, 'U' by the user who
    /// entered the payment, 'S' one student's payments, 'A' one accession's payments. Any other
    /// letter writes only the title and wrapper. Footer buttons are added only when a data row was
    /// written.
    /// </summary>
    private System.Text.StringBuilder FinesReport(string FromDate, string ToDate,char reporttype,string rollno,string accno)
    {
        System.Text.StringBuilder html = new System.Text.StringBuilder();
        objEmp = new CAPEmpDAL();
        DataTable dtFines = objEmp.GetLibraryFinesPaidReport(FromDate, ToDate,rollno,accno);
        if (dtFines != null)
        {
            int sno = 1;
            DataView dv = dtFines.DefaultView;
            html.Append("<div style='background-color:White' id='tblReport'>");
            string reportTitle = "LIBRARY FINES REPORT ";
            // When FromDate is empty the title has no range. The range text is encoded, but the
            // title itself is built from fixed text.
            if (FromDate != string.Empty)
                reportTitle += "FOR DATE RANGE " + HttpUtility.HtmlEncode(FromDate) + " - " + HttpUtility.HtmlEncode(ToDate);
            html.Append(General.ReportHead(reportTitle));
            if (reporttype == 'D')
            {

                // Distinct dop values, in the order they first appear, each become a dated group
                // with its own subtotal.
                DataTable distDates = dv.ToTable(true, "dop");
                html.Append("<table width='95%' cellspacing='0' cellpadding='2' class='reportTable'>");
                html.Append("<tr class='reportHeading2WithBackground'>");
                html.Append("<td>Sl.No</td>");
                html.Append("<td  align='left'>Roll.No</td>");
                html.Append("<td align='left'>Student Name</td>");
                html.Append("<td align='left'>Course/Semester/Branch</td>");
                html.Append("<td align='left'>Acc.No</td>");
                html.Append("<td align='right'>Fine.Amount</td>");
                html.Append("<td align='left'>Inserted By</td>");
                html.Append("<td align='center'>Issue Date</td>");
                html.Append("<td align='center'>Return Date</td>");
                html.Append("</tr>");
                double totalFine = 0;
                foreach (DataRow dr in distDates.Rows)
                {
                    string dop = dr["dop"].ToString();
                    double subtotalFine = 0;
                    html.Append("<tr class='reportHeading2WithBackground'><td align='center' colspan='9' class='headcellBorder'>Date:&nbsp;" + dop + "</td></tr>");
                    // The filter compares dop as a quoted string, so a group gathers rows whose
                    // dop text matches exactly.
                    DataRow[] drRes = dtFines.Select("dop='" + dop + "'");
                    foreach (DataRow dr1 in drRes)
                    {
                        html.Append("<tr >");
                        html.Append("<td class='cellBorder'>" + sno + "</td>");
                        html.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr1["RollNo"].ToString()) + "</td>");
                        html.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr1["StudentName"].ToString()) + "</td>");
                        html.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr1["CourseName"].ToString()) + ", " +
                            HttpUtility.HtmlEncode(dr1["SemesterName"].ToString()) + ", " + HttpUtility.HtmlEncode(dr1["Branch"].ToString()) +"</td>");
                        html.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr1["accno"].ToString()) + "</td>");
                        // FinePaid must convert to a number. One value feeds the cell, the group
                        // subtotal and the grand total.
                        double finepaid = Convert.ToDouble(dr1["FinePaid"]);
                        html.Append("<td  align='right' class='cellBorder'>" + finepaid.ToString("#.00") + "</td>");
                        html.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr1["employeename"].ToString()) + "</td>");
                        html.Append("<td align='center' class='cellBorder'>" + dr1["issuedate"].ToString() + "</td>");
                        html.Append("<td align='center' class='cellBorder'>" + dr1["returndate"].ToString() + "</td>");
                        html.Append("</tr>");
                        subtotalFine += finepaid;
                        totalFine += finepaid;
                        // sno is not reset between dates, so numbering runs on through the whole
                        // report.
                        sno++;
                    }
                    // The subtotal label spans five columns, so the amount sits under Fine.Amount.
                    html.Append("<tr class='reportHeading2WithBackground'><td colspan='5' align='right' class='headcellBorder'>TOTAL AMOUNT ON " + dop + "</td>");
                    html.Append("<td align='right' class='headcellBorder'>" + subtotalFine.ToString("#.00") + "</td>");
                    html.Append("<td class='cellBorder'>&nbsp;</td>");
                    html.Append("</tr>");
                }
                // The grand total row is written only when the fines add up to more than zero.
                if (totalFine > 0)
                {
                    html.Append("<tr class='reportHeading2WithBackground'><td colspan='5' align='right' class='headcellBorder'>TOTAL AMOUNT</td>");
                    html.Append("<td align='right' class='headcellBorder'>" + totalFine.ToString("#.00") + "</td>");
                    html.Append("<td class='cellBorder'>&nbsp;</td>");
                    html.Append("</tr>");
                }
                html.Append("</table>");
            }
            else if (reporttype == 'U')
            {
                // Distinct insertedby and employeename pairs define the user groups.
                DataTable distUsers = dv.ToTable(true, "insertedby", "employeename");
                html.Append("<table width='95%' cellspacing='0' cellpadding='2' class='reportTable'>");
                html.Append("<tr class='reportHeading2WithBackground'>");
                html.Append("<td>Sl.No</td>");
                html.Append("<td  align='left'>Roll.No</td>");
                html.Append("<td align='left'>Student Name</td>");
                html.Append("<td align='left'>Course/Semester/Branch</td>");
                html.Append("<td align='left'>Acc.No</td>");
                html.Append("<td align='right'>Fine.Amount</td>");
                html.Append("<td align='left'>Paid On</td>");
                html.Append("<td align='center'>Issue Date</td>");
                html.Append("<td align='center'>Return Date</td>");
                html.Append("</tr>");
                double totalFine = 0;
                foreach (DataRow dr in distUsers.Rows)
                {
                    // Rows whose insertedby is null form no group, so those payments appear
                    // nowhere in this layout and are left out of the totals.
                    if (dr["insertedby"] != DBNull.Value)
                    {
                        double subtotalFine = 0;
                        html.Append("<tr class='reportHeading2WithBackground'><td align='left' colspan='9' class='headcellBorder'>User:&nbsp;" + HttpUtility.HtmlEncode(dr["employeename"].ToString()) + "</td></tr>");
                        // Each user's payments are sorted by paiddate. The filter "insertedby=5"
                        // matches numerically.
                        DataRow[] drRes = dtFines.Select("insertedby=" + dr["insertedby"].ToString(), "paiddate");
                        foreach (DataRow dr1 in drRes)
                        {
                            html.Append("<tr >");
                            html.Append("<td class='cellBorder'>" + sno + "</td>");
                            html.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr1["RollNo"].ToString()) + "</td>");
                            html.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr1["StudentName"].ToString()) + "</td>");
                            html.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr1["CourseName"].ToString()) + ", " +
                                HttpUtility.HtmlEncode(dr1["SemesterName"].ToString()) + ", " + HttpUtility.HtmlEncode(dr1["Branch"].ToString()) +"</td>");
                            html.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr1["accno"].ToString()) + "</td>");
                            double finepaid = Convert.ToDouble(dr1["FinePaid"]);
                            html.Append("<td  align='right' class='cellBorder'>" + finepaid.ToString("#.00") + "</td>");
                            html.Append("<td align='center' class='cellBorder'>" + dr1["dop"].ToString() + "</td>");
                            html.Append("<td align='center' class='cellBorder'>" + dr1["issuedate"].ToString() + "</td>");
                            html.Append("<td align='center' class='cellBorder'>" + dr1["returndate"].ToString() + "</td>");
                            html.Append("</tr>");
                            subtotalFine += finepaid;
                            totalFine += finepaid;
                            sno++;
                        }
                        html.Append("<tr class='reportHeading2WithBackground'><td colspan='5' align='right' class='headcellBorder'>TOTAL AMOUNT COLLECTED BY " + HttpUtility.HtmlEncode(dr["employeename"].ToString()) + "</td>");
                        html.Append("<td align='right' class='headcellBorder'>" + subtotalFine.ToString("#.00") + "</td>");
                        html.Append("<td class='cellBorder'>&nbsp;</td>");
                        html.Append("</tr>");
                    }
                }
                if (totalFine > 0)
                {
                    html.Append("<tr class='reportHeading2WithBackground'><td colspan='5' align='right' class='headcellBorder'>TOTAL AMOUNT</td>");
                    html.Append("<td align='right' class='headcellBorder'>" + totalFine.ToString("#.00") + "</td>");
                    html.Append("<td class='cellBorder'>&nbsp;</td>");
                    html.Append("</tr>");
                }
                html.Append("</table>");

            }
            else if (reporttype == 'S')
            {
                // The heading name is taken from the first row. It joins student name, course,
                // semester and branch, and is encoded as a whole.
                if (dtFines.Rows.Count > 0)
                {
                    string name = dtFines.Rows[0]["studentname"].ToString() + "(" + dtFines.Rows[0]["CourseName"].ToString() + ", "
                    + dtFines.Rows[0]["SemesterName"].ToString() + " " + dtFines.Rows[0]["Branch"].ToString() + ")";
                    // Each distinct accno, dop, issuedate and returndate combination becomes one
                    // output row.
                    DataTable dt = dv.ToTable(true, "accno", "dop", "issuedate", "returndate");
                    html.Append("<table width='60%' cellspacing='0' cellpadding='2' class='reportTable'>");
                    html.Append("<tr><td colspan='6' align='center' class='reportHeading2'>" + HttpUtility.HtmlEncode(name) + "</td></tr>");
                    html.Append("<tr class='reportHeading2WithBackground'>");
                    html.Append("<td>Sl.No</td>");
                    html.Append("<td align='center'>Acc.No</td>");
                    html.Append("<td align='center'>Paid On</td>");
                    html.Append("<td align='right'>Fine.Amount</td>");
                    html.Append("<td align='right'>Issue Date</td>");
                    html.Append("<td align='right'>Return Date</td>");
                    html.Append("</tr>");
                    sno = 1;
                    double totalamt = 0;
                    foreach (DataRow dr in dt.Rows)
                    {
                        double finepaid = 0;
                        // The amount shown is the sum of finepaid over every row with the same
                        // accno and dop. Payments of 10 and 5 for one book on one dop show as 15.
                        object obj = dtFines.Compute("sum(finepaid)", "accno='" + dr["accno"].ToString() + "' and dop='" + dr["dop"].ToString() + "'");
                        if (obj != null && obj != DBNull.Value)
                        {
                            finepaid = Convert.ToDouble(obj);
                        }
                        html.Append("<tr>");
                        html.Append("<td align='center' class='cellBorder'>" + sno + "</td>");
                        html.Append("<td align='center' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["accno"].ToString()) + "</td>");
                        html.Append("<td align='center' class='cellBorder'>" + dr["dop"].ToString() + "</td>");
                        html.Append("<td align='right' class='cellBorder'>" + finepaid.ToString("#.00") + "</td>");
                        html.Append("<td align='center' class='cellBorder'>" + dr["issuedate"].ToString() + "</td>");
                        html.Append("<td align='center' class='cellBorder'>" + dr["returndate"].ToString() + "</td>");
                        html.Append("</tr>");
                        totalamt += finepaid;
                        sno++;
                    }
                    // "Total" spans three columns, so the summed amount falls under Fine.Amount.
                    html.Append("<tr><td align='right' class='cellBorder' colspan='3'><b>Total</b></td><td align='right' class='cellBorder'><b>" + totalamt.ToString("#.00") + "</b></td><td class='cellBorder'>&nbsp;</td><td class='cellBorder'>&nbsp;</td></tr>");
                    html.Append("</table>");
                }
                else
                {
                    html.Append("<span class='style24'>No data found</span>");
                }
            }
            else if (reporttype == 'A')
            {
                // The accession-number layout mirrors the student layout: it groups by rollno,
                // studentname, dop, issuedate and returndate, and takes the accession number for
                // the heading from the first row.
                if (dtFines.Rows.Count > 0)
                {

                    DataTable dt = dv.ToTable(true, "rollno", "studentname", "dop", "issuedate", "returndate");
                    html.Append("<table width='60%' cellspacing='0' cellpadding='2' class='reportTable'>");
                    html.Append("<tr><td colspan='7' align='center' class='reportHeading2'>Acc.No:" + HttpUtility.HtmlEncode(dtFines.Rows[0]["accno"].ToString()) + "</td></tr>");
                    html.Append("<tr class='reportHeading2WithBackground'>");
                    html.Append("<td>Sl.No</td>");
                    html.Append("<td align='left'>Roll.No</td>");
                    html.Append("<td align='left'>Student Name</td>");
                    html.Append("<td align='center'>Paid On</td>");
                    html.Append("<td align='right'>Fine.Amount</td>");
                    html.Append("<td align='center'>Issue Date</td>");
                    html.Append("<td align='center'>Return Date</td>");
                    html.Append("</tr>");
                    sno = 1;
                    double totalamt = 0;
                    foreach (DataRow dr in dt.Rows)
                    {
                        double finepaid = 0;
                        // The sum is over rows with the same rollno and dop, so payments by one
                        // student on one dop are combined.
                        object obj = dtFines.Compute("sum(finepaid)", "rollno='" + dr["rollno"].ToString() + "' and dop='" + dr["dop"].ToString() + "'");
                        if (obj != null && obj != DBNull.Value)
                        {
                            finepaid = Convert.ToDouble(obj);
                        }
                        html.Append("<tr>");
                        html.Append("<td align='center' class='cellBorder'>" + sno + "</td>");
                        html.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["rollno"].ToString()) + "</td>");
                        html.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["studentname"].ToString()) + "</td>");
                        html.Append("<td align='center' class='cellBorder'>" + dr["dop"].ToString() + "</td>");
                        html.Append("<td align='right' class='cellBorder'>" + finepaid.ToString("#.00") + "</td>");
                        html.Append("<td align='center' class='cellBorder'>" + dr["issuedate"].ToString() + "</td>");
                        html.Append("<td align='center' class='cellBorder'>" + dr["returndate"].ToString() + "</td>");
                        html.Append("</tr>");
                        totalamt += finepaid;
                        sno++;
                    }
                    html.Append("<tr><td align='right' class='cellBorder' colspan='4'><b>Total</b></td><td align='right' class='cellBorder'><b>" + totalamt.ToString("#.00") + "</b></td><td class='cellBorder'>&nbsp;</td><td class='cellBorder'>&nbsp;</td></tr>");
                    html.Append("</table>");
                }
                else
                {
                    html.Append("<span class='style24'>No data found</span>");
                }
            }
            html.Append("</div>");
            // sno passes 1 only when at least one data row was written, so an empty report gets no
            // footer buttons. The 'S' and 'A' layouts reset sno to 1 before their rows.
            if (sno > 1)
            {
                html.Append("<br/>"+General.AppendUtilityButtons(true, "_onCancelClick()"));
            }
        }
        else
        {
            html.Append("<span class='style24'>Sorry, database error !</span>");
        }
        return html;
    }
    #endregion

    #region /*---fines report ---*/
    /// <summary>
    /// Lists unpaid fine dues from GetFinesReport with empty filters. "D" lists every due row, with
    /// Issued By and Return To. Any other value adds up dues per student. A grand total follows
    /// only when it is positive, and a message row appears when no dues exist.
    /// </summary>
    private System.Text.StringBuilder FinesReport(string reporttype)
    {
        System.Text.StringBuilder html = new System.Text.StringBuilder();
        objEmp = new CAPEmpDAL();
        DataTable dtFines = objEmp.GetFinesReport("", "");
        if (dtFines != null)
        {
            html.Append("<div style='background-color:White' id='tblReport'>");
            string reportTitle = "LIBRARY FINE DUES REPORT ";
            html.Append(General.ReportHead(reportTitle));
            html.Append("<table width='95%' cellspacing='0' cellpadding='2' class='reportTable'>");
            if (reporttype == "D")
            {
                html.Append("<tr class='reportHeading2WithBackground'>");
                // The detail layout uses th header cells with ten columns, from S.No through
                // Return To.
                html.Append("<th align='left' align='center'>S.No</th>");
                html.Append("<th align='left'>Acc.No.</th>");
                html.Append("<th align='left'>Issue Date</th>");
                html.Append("<th align='left'>Return Date</th>");
                html.Append("<th align='left'>Roll.No</th>");
                html.Append("<th align='left'>Student Name</th>");
                html.Append("<th align='left'>Course/Semester/Branch</th>");
                html.Append("<th align='right'>Fine Amount Due</th>");
                html.Append("<th align='left'>Issued By</th>");
                html.Append("<th align='left'>Return To</th>");
                html.Append("</tr>");
                int sno = 1;
                double finetotal = 0;
                foreach (DataRow dr in dtFines.Rows)
                {
                    html.Append("<tr>");
                    html.Append("<td class='cellBorder' align='center'>" + sno + "</td>");
                    html.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["AccNo"].ToString()) + "</td>");
                    html.Append("<td class='cellBorder' align='left'>" + dr["Issuedate"].ToString() + "</td>");
                    html.Append("<td class='cellBorder' align='left'>" + dr["ReturnDate"].ToString() + "</td>");
                    html.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["RollNo"].ToString()) + "</td>");
                    html.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["StudentName"].ToString()) + "</td>");
                    // "Semester" is shortened to "Sem" in the semester name to keep the combined
                    // column narrow.
                    html.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["CourseName"].ToString()) + ", " +
                        HttpUtility.HtmlEncode(dr["SemesterName"].ToString().Replace("Semester", "Sem")) + ", " + HttpUtility.HtmlEncode(dr["Branch"].ToString()) + "</td>");
                    // FineDue must convert to a number. It feeds both the cell and the running
                    // total.
                    double amount = Convert.ToDouble(dr["FineDue"]);
                    html.Append("<td  align='right' class='cellBorder' >" + amount.ToString("#.00") + "</td>");
                    html.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["IssuedBy"].ToString()) + "</td>");
                    html.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["ReturnTo"].ToString()) + "</td>");
                    html.Append("</tr>");
                    finetotal += amount;
                    sno++;
                }
                if (finetotal > 0)
                {
                    // "Total :" spans seven columns, so the amount lands under Fine Amount Due,
                    // and two blank cells finish the row.
                    html.Append("<tr class='reportHeading2WithBackground'><td colspan='7' align='right'>Total :</td>");
                    html.Append("<td align='right'>" + finetotal.ToString("#.00") + "</td>");
                    html.Append("<td colspan='2'>&nbsp;</td>");
                    html.Append("</tr>");
                }
            }
            else
            {
                DataView dv = dtFines.DefaultView;
                // Distinct student columns give one row per student and course/semester/branch
                // combination.
                DataTable dt = dv.ToTable(true, "RollNo", "StudentName", "CourseName", "SemesterName", "Branch");
                html.Append("<tr class='reportHeading2WithBackground'>");
                html.Append("<th align='center'>S.No</th>");
                html.Append("<th align='left'>Roll.No</th>");
                html.Append("<th align='left'>Student Name</th>");
                html.Append("<th align='left'>Course/Semester/Branch</th>");
                html.Append("<th align='right'>Fine Amount Due</th>");
                html.Append("</tr>");
                int sno = 1;
                double finetotal = 0;
                // An empty filter selects every row, and the second argument sorts by rollno.
                DataRow[] drRes = dt.Select("", "rollno");
                foreach (DataRow dr in drRes)
                {
                    // Dues are added up by rollno alone. A student with dues of 20 and 30 shows
                    // 50.
                    object obj = dtFines.Compute("sum(finedue)", "rollno='" + dr["rollno"].ToString() + "'");
                    double amount = 0;
                    if (obj != null && obj != DBNull.Value)
                    {
                        amount = Convert.ToDouble(obj);
                    }
                    html.Append("<tr>");
                    html.Append("<td class='cellBorder' align='center'>" + sno + "</th>");
                    html.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["RollNo"].ToString()) + "</td>");
                    html.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["StudentName"].ToString()) + "</td>");
                    html.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["CourseName"].ToString()) + ", " +
                        HttpUtility.HtmlEncode(dr["SemesterName"].ToString().Replace("Semester", "Sem")) + ", " + HttpUtility.HtmlEncode(dr["Branch"].ToString()) + "</td>");
                    html.Append("<td  align='right' class='cellBorder' >" + amount.ToString("#.00") + "</td>");
                    html.Append("</tr>");
                    finetotal += amount;
                    sno++;
                }
                if (finetotal > 0)
                {
                    html.Append("<tr class='reportHeading2WithBackground'><td colspan='4' align='right'>Total :</td>");
                    html.Append("<td align='right'>" + finetotal.ToString("#.00") + "</td>");
                    html.Append("</tr>");
                }
            }
            // An empty result still draws the table and the footer buttons, with a single message
            // row instead of data.
            if (dtFines.Rows.Count == 0)
            {
                html.Append("<tr style='background-color:White' class='reportData1'>");
                html.Append("<td colspan='9'>Sorry! No dues found.</td>");
                html.Append("</tr>");
            }
            html.Append("</table>");
            html.Append("</div><br/>");
            html.Append(General.AppendUtilityButtons(true,"_onCancelClick()"));
        }
        else
        {
            html.Append("<span class='style24'>Sorry, database error !</span>");
        }
        return html;
    }
    #endregion

    #region /*---Reference Books---*/
    /// <summary>
    /// Lists reference books grouped by course and then by department. The data call is filtered by
    /// deptId and courseId, and the parallel arrays fix the order and headings of the groups.
    /// </summary>
    [AjaxMethod]
    public string ReferenceBooks(int deptId, int courseId, int[] arrDeptId, int[] arrCourseId,string[] arrDeptName,string[] arrCourseName)
    {
        System.Text.StringBuilder html = new System.Text.StringBuilder();
        objEmp = new CAPEmpDAL();
        DataTable dtbooks = objEmp.ShowReferenceBooks(deptId, courseId);
        if (dtbooks != null)
        {
            html.Append("<div id='tblReport' style='background-color:White'>");
            html.Append("<table width='95%' cellpadding='2' cellspacing='0' class='reportTable'>");
            html.Append("<tr><td>");
            html.Append(General.ReportHead("LIST OF REFERENCE BOOKS"));
            html.Append("</td></tr>");
            html.Append("<tr><td valign='top'>");
            html.Append("<table width='100%' cellspacing='0' cellpadding='2'>");
            html.Append("<tr class='reportHeading2WithBackground' align='left'>");
            html.Append("<td>Sl.No</td>");           
            html.Append("<td>Acc.No</td>");           
            html.Append("<td>Title</td>");           
            html.Append("<td>Author</td></tr>");     
            int sno=1;
            // arrCourseName[i] must line up with arrCourseId[i], and arrDeptName[j] with
            // arrDeptId[j]. A name array shorter than its id array throws. Books whose cid or
            // deptid is not in these arrays are never listed.
            for (int i = 0; i < arrCourseId.Length; i++)
            {
                // A course heading is written only when that course has at least one book, so
                // empty courses leave no trace.
                DataRow[] drRes = dtbooks.Select("cid=" + arrCourseId[i]);
                if (drRes.Length > 0)
                {
                    html.Append("<tr class='reportHeading2WithBackground'>");
                    html.Append("<td colspan='4' align='center'>" + HttpUtility.HtmlEncode(arrCourseName[i]) + "</td>");
                    html.Append("</tr>");
                    for (int j = 0; j < arrDeptId.Length; j++)
                    {
                        // Within a course, each department gets a heading only when it has
                        // matching books.
                        drRes = dtbooks.Select("cid=" + arrCourseId[i] + " and deptid=" + arrDeptId[j]);
                        if (drRes.Length > 0)
                        {
                            html.Append("<tr class='reportHeading2WithBackground'>");
                            html.Append("<td colspan='4' align='left'>" + HttpUtility.HtmlEncode(arrDeptName[j]) + "</td>");
                            html.Append("</tr>");
                            foreach (DataRow dr in drRes)
                            {
                                html.Append("<tr  align='left'>");                                
                                // Numbering runs across every course and department group rather
                                // than restarting in each.
                                html.Append("<td class='cellBorder'>" + sno + "</td>");
                                html.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["AccNo"].ToString()) + "</td>");
                                html.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["Title"].ToString()) + "</td>");
                                html.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["AuthorName"].ToString()) + "</td>");
                                html.Append("</tr>");
                                sno++;
                            }
                        }
                    }
                }
            }
            html.Append("</table>");
            html.Append("</td></tr></table>");
            html.Append("</div>");
            // Footer buttons appear only when at least one book row was written.
            if (sno > 1)
            {
                html.Append("<br/>"+General.AppendUtilityButtons(true,"_onCancelClick()"));
            }
        }
        else
        {
            html.Append("<span class='style24'>Sorry, database error !</span>");
        }
        return html.ToString();
    }
    #endregion

    #region /*---Accessories Report---*/
    /// <summary>
    /// Lists the library items of one accessory type for a course and department. A heading is
    /// built from the names given, and the data comes from ShowLibraryAccessories.
    /// </summary>
    [AjaxMethod]
    public string AccessoriesReport(string accessoryType, int courseid, int deptid, string coursename, string deptname,string accessorytext)
    {
        System.Text.StringBuilder html = new System.Text.StringBuilder();
        objEmp = new CAPEmpDAL();
        DataTable dt = objEmp.ShowLibraryAccessories(accessoryType, courseid, deptid);
        if (dt != null)
        {
            int rows = dt.Rows.Count;
            if (rows > 0)
            {
                html.Append("<div style='background-color:White' id='tblReport'>");
                html.Append("<table width='95%' cellpadding='2' cellspacing='0' class='reportTable'>");
                html.Append("<tr><td>");

                string reportTitle = string.Empty;
                // Title prefix: "course(dept)" when both names are given, otherwise whichever is
                // given, or nothing.
                if (coursename != string.Empty && deptname!=string.Empty)
                {
                    reportTitle = HttpUtility.HtmlEncode(coursename)+"("+HttpUtility.HtmlEncode(deptname)+")";
                }
                else if (coursename != string.Empty)
                {
                    reportTitle = HttpUtility.HtmlEncode(coursename);
                }
                else if (deptname != string.Empty)
                {
                    reportTitle = HttpUtility.HtmlEncode(deptname);
                }
                // With coursename "X" and no department, the title becomes "X&nbsp;" followed by
                // the encoded accessorytext and " LIST".
                reportTitle = reportTitle+"&nbsp;"+HttpUtility.HtmlEncode(accessorytext) + " LIST";
                html.Append(General.ReportHead(reportTitle));
                html.Append("</td></tr>");
                html.Append("<tr><td valign='top'>");
                html.Append("<table width='100%' cellspacing='0' cellpadding='2' >");
                html.Append("<tr class='reportHeading2WithBackground'>");
                html.Append("<td>Sl.No</td><td align='left'>Acc.No</td><td align='left'>Title</td><td align='left'>Authors</td>");
                html.Append("</tr>");
                int sno = 1;
                foreach (DataRow dr in dt.Rows)
                {
                    html.Append("<tr>");
                    html.Append("<td class='cellBorder'>"+sno+"</td>");
                    html.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["accno"].ToString()) + "</td>");
                    html.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["title"].ToString()) + "</td>");
                    html.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["authors"].ToString()) + "</td>");
                    html.Append("</tr>");
                    sno++;
                }
                html.Append("</table></td></tr>");
                html.Append("</table>");
                html.Append("</div></br>");
                // The footer buttons get an empty handler string here instead of _onCancelClick().
                html.Append(General.AppendUtilityButtons(true, ""));
            }
            else
            {
                html.Append("<span class='style24'>No data found !</span>");
            }
        }
        else
        {
            html.Append("<span class='style24'>Sorry, database error !</span>");
        }
        return html.ToString();
    }
    #endregion

    #region /****Show Library Non users---*/
    /// <summary>
    /// Lists students and staff from ShowLibraryNonUsers. Students are grouped by course, then
    /// semester, then branch where a course has branches. Staff are grouped by department. The
    /// DataSet must hold at least six tables, read by position.
    /// </summary>
    [AjaxMethod]
    public string ShowLibNonUsers()
    {
        System.Text.StringBuilder html = new System.Text.StringBuilder();
        objEmp = new CAPEmpDAL();
        DataSet dsRes = objEmp.ShowLibraryNonUsers();
        if (dsRes != null)
        {
            // By position: [0] students, [1] staff, [2] courses, [3] branches, [4] semesters, [5]
            // staff departments.
            DataTable dtStuds = dsRes.Tables[0];
            DataTable dtStaff = dsRes.Tables[1];
            DataTable dtStudCourses = dsRes.Tables[2];
            DataTable dtStudBranches = dsRes.Tables[3];
            DataTable dtStudSems = dsRes.Tables[4];
            DataTable dtStaffDepts = dsRes.Tables[5];
            html.Append("<center><div id='tblReport' style='background-color:White'>");
            html.Append("<table width='95%' border='1' class='reportMainTable'>");
            html.Append("<tr><td>" + General.ReportHead("NON-USERS LIST") + "</td></tr>");
            html.Append("<tr><td><table width='100%' border='1' cellspacing='0'>");
            html.Append("<tr><td colspan='3' class='reportHeading1'>STUDENTS LIST</td></tr>");
            // One student numbering runs across all courses, and a separate count is used for
            // staff.
            int sno = 1;
            foreach (DataRow dr in dtStudCourses.Rows)
            {
                // The semesters for the course come from the semester table, matched on CourseId.
                DataRow[] drSem = dtStudSems.Select("CourseId=" + dr["CourseId"].ToString());
                bool found = false;
                // Each course's rows are buffered in sb, so the course heading and its rows are
                // written only if some semester yields students.
                StringBuilder sb = new StringBuilder();
                foreach (DataRow drSemester in drSem)
                {
                    string semname = drSemester["SemesterName"].ToString();
                    // The branch list depends only on the course, and it is fetched again for each
                    // semester.
                    DataRow[] drBranches = dtStudBranches.Select("CourseId=" + dr["CourseId"].ToString());
                    DataRow[] drStuds = null;
                    // A course with branches picks students by branch and semester. A course
                    // without branches picks students by semester alone.
                    if (drBranches.Length > 0)
                    {
                        foreach (DataRow drBranch in drBranches)
                        {
                            // The filter is built as "BranchId=3 And SemesterId=5". Each matching
                            // branch and semester pair gets its own heading and column row.
                            drStuds = dtStuds.Select("BranchId=" + drBranch["BranchId"].ToString() + " And SemesterId=" + drSemester["SemesterId"].ToString());
                            if (drStuds.Length > 0)
                            {
                                found = true;
                                sb.Append("<tr align='left'><td colspan='3' class='reportHeading2'>" + HttpUtility.HtmlEncode(semname) + ", " +
                                    HttpUtility.HtmlEncode(drBranch["Branch"].ToString()) + "</td></tr>");
                                sb.Append("<tr align='left' class='reportHeading2'><td>Sl.No</td><td>Roll.No</td><td>Student Name</td></tr>");
                                foreach (DataRow drStud in drStuds)
                                {
                                    sb.Append("<tr class='reportData2' align='left'>");
                                    sb.Append("<td>" + sno + "</td>");
                                    sb.Append("<td>" + HttpUtility.HtmlEncode(drStud["RollNo"].ToString()) + "</td>");
                                    sb.Append("<td>" + HttpUtility.HtmlEncode(drStud["StudentName"].ToString()) + "</td>");
                                    sb.Append("</tr>");
                                    sno++;
                                }
                            }
                        }
                    }
                    else
                    {
                        drStuds = dtStuds.Select("SemesterId=" + drSemester["SemesterId"].ToString());
                        if (drStuds.Length > 0)
                        {
                            found = true;
                            sb.Append("<tr align='left'><td colspan='3' class='reportHeading2'>" + HttpUtility.HtmlEncode(semname) + "</td></tr>");
                            sb.Append("<tr align='left' class='reportHeading2'><td>Sl.No</td><td>Roll.No</td><td>Student Name</td></tr>");
                            foreach (DataRow drStud in drStuds)
                            {
                                sb.Append("<tr class='reportData2' align='left'>");
                                sb.Append("<td>" + sno + "</td>");
                                sb.Append("<td>" + HttpUtility.HtmlEncode(drStud["RollNo"].ToString()) + "</td>");
                                sb.Append("<td>" + HttpUtility.HtmlEncode(drStud["StudentName"].ToString()) + "</td>");
                                sb.Append("</tr>");
                                sno++;
                            }
                        }
                    }
                }
                if (found)
                {
                    html.Append("<tr><td class='reportHeading1' colspan='3'>" + HttpUtility.HtmlEncode(dr["CourseName"].ToString()) + "</td></tr>");
                    html.Append(sb.ToString());
                }
            }
            html.Append("</table></td></tr>");
            html.Append("<tr><td><table width='100%' border='1' cellspacing='0'>");
            html.Append("<tr class='reportHeading1'><td colspan='5'>STAFF LIST</td></tr>");

            // Staff numbering starts again at 1 and runs across all departments.
            sno = 1;
            foreach (DataRow dr in dtStaffDepts.Rows)
            {
                // Departments with no matching staff are skipped entirely, heading included.
                DataRow[] drStaff = dtStaff.Select("DepartmentId=" + dr["DepartmentId"].ToString());
                if (drStaff.Length > 0)
                {
                    // The department name is upper-cased before it is encoded.
                    html.Append("<tr align='left'><td colspan='4' class='reportHeading2'>" + HttpUtility.HtmlEncode(dr["DepartmentName"].ToString().ToUpper()) + "</td></tr>");
                    html.Append("<tr class='reportHeading2'><td>Sl.No</td><td>Emp.Code</td><td>Emp.Name</td><td>Designation</td></tr>");
                    foreach (DataRow drEmp in drStaff)
                    {
                        html.Append("<tr class='reportData2' align='left'><td>" + sno + "</td>");
                        html.Append("<td>" + HttpUtility.HtmlEncode(drEmp["EmployeeCode"].ToString()) + "</td>");
                        html.Append("<td>" + HttpUtility.HtmlEncode(drEmp["EmployeeName"].ToString()) + "</td>");
                        html.Append("<td>" + HttpUtility.HtmlEncode(drEmp["Designation"].ToString()) + "</td>");
                        html.Append("</tr>");
                        sno++;
                    }
                }
            }
            html.Append("</table></td></tr>");
            html.Append("</table>");
            html.Append("</div></center>");
            html.Append(General.AppendUtilityButtons(true,""));
        }
        else
        {
            html.Append("<span class='style24'>Sorry, database error </span>");
        }
        return html.ToString();
    }
    #endregion

    #region /*---------ShowNewArrivals---------*/
    /// <summary>
    /// Lists new arrivals in the range from GetNewArrivalBooks, one row per title with its invoice,
    /// and a total count of copies at the end.
    /// </summary>
    private System.Text.StringBuilder ShowNewArrivals(string fromDate, string toDate)
    {
        System.Text.StringBuilder html = new System.Text.StringBuilder();
        objEmp = new CAPEmpDAL();
        DataTable dt = objEmp.GetNewArrivalBooks(fromDate, toDate);
        if (dt != null)
        {
            if (dt.Rows.Count > 0)
            {
                html.Append("<center><div id='tblReport' style='background-color:White'>");
                html.Append("<table width='95%' cellspacing='0' cellpadding='2'>");                
                html.Append("<tr class='reportHeading2WithBackground'><td class='cellBorder'>Sl.No</td>");
                html.Append("<td align='left' class='cellBorder'>Title</td><td align='left' class='cellBorder'>Author</td>");
                html.Append("<td class='cellBorder'>Invoice.No</td><td class='cellBorder'>Invoice.Date</td><td align='right' class='cellBorder'>Copies</td></tr>");
                int sno = 1;
                int copies=0;
                foreach (DataRow dr in dt.Rows)
                {
                    html.Append("<tr>");
                    html.Append("<td class='cellBorder'>" + sno + "</td>");
                    html.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["Title"].ToString()) + "</td>");
                    html.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["AuthorName"].ToString()) + "</td>");
                    html.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["InvoiceNo"].ToString()) + "</td>");
                    html.Append("<td class='cellBorder'>" + dr["InvoiceDate"].ToString() + "</td>");
                    html.Append("<td class='cellBorder' align='right'>" + dr["NoOfCopies"].ToString() + "</td>");
                    html.Append("</tr>");
                    sno++;
                    // NoOfCopies must convert with Convert.ToInt16, so a single row's value is
                    // limited to 32767.
                    copies += Convert.ToInt16(dr["NoOfCopies"]);
                }
                // "TOTAL COPIES" spans five columns, so the count sits under Copies.
                html.Append("<tr class='reportHeading2WithBackground'><td align='right' colspan='5' class='cellBorder'>TOTAL COPIES</td><td align='right' class='cellBorder'>"+copies+"</td></tr>");
                html.Append("</table>");
                html.Append("</div>");
                // The footer buttons are placed inside the center element, before it closes.
                html.Append(General.AppendUtilityButtons(true,""));
                html.Append("</center>");
            }
            else
            {
                html.Append("<span class='style24'>No data found !</span>");
            }
        }
        else
        {
            html.Append("<span class='style24'>Sorry, database error !</span>");
        }
        return html;
    }
    #endregion

    #region /*---Fill Missing II Dept Acc.Nos---*/
    /// <summary>
    /// Lists accession numbers and titles from ShowMissingDepartmentAccNos('D', 0) in a plain
    /// table, followed by an Export button. A null or empty result returns an empty string.
    /// </summary>
    [AjaxMethod]
    public string FillMissingDepartmentAccnos()
    {
        System.Text.StringBuilder html = new System.Text.StringBuilder();
        objEmp = new CAPEmpDAL();
        DataTable dt = objEmp.ShowMissingDepartmentAccNos('D',0);
        if (dt != null && dt.Rows.Count > 0)
        {
            html.Append("<table cellpadding='2' cellspacing='0' style='background-color:White'>");
            html.Append("<tr class='reportHeading2WithBackground'>");
            html.Append("<td align='center' class='headcellBorder'>Sl.No</td>");
            html.Append("<td align='center' class='headcellBorder'>Acc.No</td>");
            html.Append("<td align='left' class='headcellBorder'>Title</td>");
            html.Append("</tr>");
            int sno = 1;
            foreach (DataRow dr in dt.Rows)
            {
                html.Append("<tr>");
                html.Append("<td align='center' class='cellBorder'>" + sno + "</td>");
                html.Append("<td align='center' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["accno"].ToString()) + "</td>");
                html.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["title"].ToString()) + "</td>");
                html.Append("</tr>");
                sno++;
            }
            html.Append("</table><br/>");
            // The Export button passes itself and the id 'divaccnos' to the client function
            // ExportToExcel. That id is not one this method writes.
            html.Append("<input type='button' value='Export' class='buttonStyle' onclick=\"ExportToExcel(this,'divaccnos')\"/>");
        }
        return html.ToString();
    }
    #endregion

}
