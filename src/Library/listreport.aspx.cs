/*
 * Builds staff and student list reports as HTML strings for client script to insert into the page.
 * Page_Load copies the rpttype query value into spnType and uses that letter to choose the setup:
 * the department drop-down for E or T, and the batch and course drop-downs for P. The Ajax methods
 * query CAPAdminDAL or CAPEmpDAL, assemble a table with a StringBuilder and return the markup, or
 * a short message span when the query gives nothing usable. FillBranches and FillDesignations
 * return bare select elements in the same way. The report methods close with
 * General.AppendUtilityButtons wired to _onCancelClick.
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

public partial class Library_listreport : System.Web.UI.Page
{
    /// <summary>
    /// This field is reassigned before each use, so page loads and Ajax calls never share an
    /// instance.
    /// </summary>
    CAPAdminDAL objAdmin;

    protected void Page_Load(object sender, EventArgs e)
    {
        Ajax.Utility.RegisterTypeForAjax(typeof(Library_listreport));

        if (!IsPostBack)
        {
            if (Request.QueryString["rpttype"] != null)
            {
                // spnType holds the report type both for the checks below and for the rendered
                // page. Without rpttype it keeps its markup text.
                spnType.InnerText = Request.QueryString["rpttype"];
            }

            HtmlGenericControl body = (HtmlGenericControl)this.Master.FindControl("MasterBody");
            if (body != null)
                body.Attributes.Add("onload", "_onBodyLoad()");

            // Only E and T reports load departments into ddlDept.
            if (spnType.InnerText == "E" || spnType.InnerText == "T")
            {
                objAdmin = new CAPAdminDAL();
                ddlDept.DataTextField = "DepartmentName";
                ddlDept.DataValueField = "DepartmentId";
                DataTable dtDepartments = objAdmin.GetDepartments(0);
                if (dtDepartments != null)
                {
                    // An -All- row with id 0 is inserted at the top, matching ShowStaffList, where
                    // DeptId 0 applies no department filter.
                    DataRow dr = dtDepartments.NewRow();
                    dr["DepartmentName"] = "-All-";
                    dr["DepartmentId"] = 0;
                    dtDepartments.Rows.InsertAt(dr, 0);
                    ddlDept.DataSource = dtDepartments;
                    ddlDept.DataBind();

                    // Users with a LevelId above 1 start with their own DepartmentId selected. If
                    // that id is not in the list, FindByValue returns null, IndexOf gives -1 and
                    // the selection is cleared.
                    if (Session["LevelId"] != null && Convert.ToInt16(Session["LevelId"]) > 1)
                    {
                        ddlDept.SelectedIndex = ddlDept.Items.IndexOf(ddlDept.Items.FindByValue(Session["DepartmentId"].ToString()));
                    }
                }
            }

            if (spnType.InnerText == "P")
            {
                // The batch list starts four years before the current year and runs back ten
                // years. For a current year Y, the items after -Select Batch- are Y-4 down to
                // Y-13.
                int batchYear = General.ConvertUTCTimeToIndianTime().Year - 4;
                ddlBatch.Items.Add(new ListItem("-Select Batch-", "0"));
                for (int i = 0; i < 10; i++)
                {
                    ddlBatch.Items.Add(batchYear.ToString());
                    batchYear--;
                }

                objAdmin = new CAPAdminDAL();
                // Only the first table of the GetCourses result is bound, with a -Select Course-
                // row of id 0 placed at its top.
                DataTable dtCourses = objAdmin.GetCourses(false)[0];
                DataRow dr = dtCourses.NewRow();
                dr["CourseId"] = 0;
                dr["CourseName"] = "-Select Course-";
                dtCourses.Rows.InsertAt(dr, 0);
                ddlCourse.DataTextField = "CourseName";
                ddlCourse.DataValueField = "CourseId";
                ddlCourse.DataSource = dtCourses;
                ddlCourse.DataBind();

                ddlCourse.Attributes.Add("onchange", "_fillBranches(this)");
            }

            // On every report type, any change of course, branch, semester or department runs
            // _onCancelClick in the browser.
            CourseBranchSemester1.CourseMethods = "_onCancelClick();";
            CourseBranchSemester1.BranchMethods = "_onCancelClick();";
            CourseBranchSemester1.SemesterMethods = "_onCancelClick();";
            ddlDept.Attributes.Add("onchange", "_onCancelClick();");
        }
    }

    /// <summary>
    /// Lists the students of one branch, semester and section. Course, Branch and Semester are used
    /// only in the heading, and that text is HTML-encoded as a whole. A null table returns the
    /// database error span instead.
    /// </summary>
    [Ajax.AjaxMethod()]
    public string ShowStudentsList(int BranchId, int SemesterId, string Course, string Branch, string Semester, int sectionId)
    {
        StringBuilder sb = new StringBuilder();
        objAdmin = new CAPAdminDAL();
        DataTable dt = objAdmin.GetParentsAddress(BranchId, SemesterId, sectionId);
        if (dt != null)
        {
            sb.Append("<div id='tblReport' style='background-color:White'>");
            sb.Append("<table width='95%' cellpadding='2' cellspacing='0' class='reportTable'>");
            sb.Append("<tr><td>");
            sb.Append(General.ReportHead(HttpUtility.HtmlEncode("STUDENTS LIST (" + Course + ", " + Semester + ", " + Branch + ")")));
            sb.Append("</td></tr>");
            sb.Append("<tr><td valign='top'>");
            sb.Append("<table width='100%' cellspacing='0' cellpadding='2'>");
            sb.Append("<tr class='reportHeading2WithBackground' align='left'><td>Sl.No</td>");
            sb.Append("<td >Roll.No</td><td>Student Name</td>");
            sb.Append("<td>Mobile.No</td><td>Parent Mobile.No</td><td>Address</td></tr>");

            // i numbers the rows from 1 in the order the table returns them.
            int i = 1; string mobileNo; string address;
            foreach (DataRow dr in dt.Rows)
            {
                // The parent mobile column shows the father's number, or the mother's when the
                // father's is empty.
                mobileNo = dr["FatherMobileNumber"].ToString();
                if (mobileNo == "")
                    mobileNo = dr["MotherMobileNumber"].ToString();

                sb.Append("<tr  align='left'>");
                sb.Append("<td class='cellBorder'>" + i + "</td>");
                sb.Append("<td class='cellBorder'>" + dr["RollNo"].ToString() + "</td>");
                sb.Append("<td class='cellBorder'>" + dr["StudentName"].ToString() + "</td>");
                sb.Append("<td class='cellBorder'>" + dr["MobileNumber"].ToString() + "</td>");
                sb.Append("<td class='cellBorder'>" + mobileNo + "</td>");
                // The address is the first non-empty of local, correspondence and permanent. For
                // example, an empty local address with a filled correspondence address shows the
                // correspondence one.
                address = dr["LocalAddress"].ToString();
                if (address == string.Empty)
                    address = dr["CorrespondenceAddress"].ToString();
                if (address == string.Empty)
                    address = dr["PermanentAddress"].ToString();
                sb.Append("<td class='cellBorder'>" + address + "</td>");
                sb.Append("</tr>");
                i++;
            }
            sb.Append("</table>");
            sb.Append("</td></tr></table>");
            sb.Append("</div><br/>");
            sb.Append(General.AppendUtilityButtons(true, "_onCancelClick()"));
        }
        else
        {
            sb.Append("<span class='style24'>Sorry, database error !</span>");
        }

        return sb.ToString();
    }

    /// <summary>
    /// Lists staff of one staff type; DeptId 0 or DesigId 0 applies no filter on that field. When a
    /// department or designation is fixed, its column is left out, so the header and row conditions
    /// below must stay the same.
    /// </summary>
    [Ajax.AjaxMethod()]
    public string ShowStaffList(int DeptId, string DeptName, string RptFrom, int DesigId, string staffType, string desigName)
    {
        StringBuilder sb = new StringBuilder();
        CAPEmpDAL objEmployee = new CAPEmpDAL();
        // staffType must be a one-character string, or Convert.ToChar throws before any markup is
        // built.
        DataTable dt = objEmployee.GetEmployeesList(DeptId, DesigId, Convert.ToChar(staffType));

        if (dt != null)
        {
            sb.Append("<div id='tblReport' style='background-color:White'>");
            string heading = "";
            // With both ids 0 the heading is plain STAFF LIST. Otherwise it names the filters:
            // DesigId 3, desigName Clerk and DeptId 0 give "LIST  OF Clerk(s)", and a department
            // adds " OF " plus its upper-cased name.
            if (DeptId == 0 && DesigId == 0)
            {
                heading = "STAFF LIST";
            }
            else
            {
                heading = HttpUtility.HtmlEncode("LIST " + (DesigId > 0 ? " OF " + desigName + "(s)" : "") + (DeptId > 0 ? " OF " + DeptName.ToUpper() : ""));
            }

            sb.Append("<table width='95%' cellspacing='0' cellpadding='2' class='reportTable'>");
            sb.Append("<tr><td>" + General.ReportHead(heading) + "</td></tr>");
            sb.Append("<tr><td>");
            sb.Append("<table width='100%' cellspacing='0' cellpadding='2'>");

            sb.Append("<tr align='left' class='reportHeading2WithBackground'><td>Sl.No</td>");
            sb.Append("<td>Emp.No</td><td>Emp.Name</td>");
            sb.Append("<td>Mobile.No</td>");
            // These column conditions are repeated for each row below; if the two sets differ,
            // cells shift under the wrong headings.
            if (DeptId == 0)
            {
                sb.Append("<td align='left'>Dept.Code</td>");
            }
            if (DesigId == 0)
            {
                sb.Append("<td align='left'>Designation</td>");
            }
            sb.Append("<td align='left'>Address</td>");
            // RptFrom "E" adds four columns: bank account, PAN, PF number and device id.
            if (RptFrom == "E")
            {
                sb.Append("<td align='left'>Bank.A/C</td>");
                sb.Append("<td align='left'>PAN</td>");
                sb.Append("<td align='left'>P.F.No.</td>");
                sb.Append("<td align='left'>Device.Id</td>");
            }
            sb.Append("</tr>");

            int i = 1;
            foreach (DataRow dr in dt.Rows)
            {
                sb.Append("<tr>");
                sb.Append("<td class='cellBorder'>" + i + "</td>");
                sb.Append("<td align='left' class='cellBorder'>" + dr["EmployeeCode"].ToString() + "</td>");
                sb.Append("<td align='left' class='cellBorder'>" + dr["EmployeeName"].ToString() + "</td>");
                sb.Append("<td align='left' class='cellBorder'>" + dr["CellPhone"].ToString() + "</td>");
                if (DeptId == 0)
                {
                    sb.Append("<td align='left' class='cellBorder'>" + dr["DepartmentCode"].ToString() + "</td>");
                }
                if (DesigId == 0)
                {
                    sb.Append("<td align='left' class='cellBorder'>" + dr["Designation"].ToString() + "</td>");
                }
                sb.Append("<td align='left' class='cellBorder'>" + dr["CorrespondenceAddress"].ToString() + "</td>");
                if (RptFrom == "E")
                {
                    sb.Append("<td align='left' class='cellBorder'>" + dr["AccountNo"].ToString() + "</td>");
                    sb.Append("<td align='left' class='cellBorder'>" + dr["PAN"].ToString() + "</td>");
                    sb.Append("<td align='left' class='cellBorder'>" + dr["PFNo"].ToString() + "</td>");
                    sb.Append("<td align='left' class='cellBorder'>" + dr["DeviceId"].ToString() + "</td>");
                }
                sb.Append("</tr>");
                i++;
            }

            sb.Append("</table>");
            sb.Append("</td></tr>");
            sb.Append("</table>");
            sb.Append("</div>");
            sb.Append(General.AppendUtilityButtons(true, "_onCancelClick()"));
        }
        else
        {
            sb.Append("<span class='style24'>Sorry, database error !</span>");
        }

        return sb.ToString();
    }

    /// <summary>
    /// Returns a select with id ddlBranch1 holding the course's branches after a -Select Branch-
    /// option of value 0. It returns an empty string when the query fails or finds no branches.
    /// </summary>
    [Ajax.AjaxMethod()]
    public string FillBranches(int CourseId)
    {
        StringBuilder sb = new StringBuilder();
        objAdmin = new CAPAdminDAL();
        DataSet ds = objAdmin.GetBranches(CourseId);

        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            sb.Append("<select id='ddlBranch1'>" +
                       "<option value='0'>-Select Branch-</option>");
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                sb.Append("<option value='" + dr["BranchId"].ToString() + "'>" + dr["BranchName"].ToString() + "</option>");
            }

            sb.Append("</select>");
        }

        return sb.ToString();
    }

    /// <summary>
    /// Lists the students of one batch year, branch and course. A table with no rows returns the
    /// no-students message instead of a report.
    /// </summary>
    [Ajax.AjaxMethod()]
    public string ShowPreviousStudents(int Batch, int BranchId, string BranchName, int courseId, string courseName)
    {
        StringBuilder sb = new StringBuilder();
        CAPAdminDAL objAdmin = new CAPAdminDAL();
        DataTable dt = objAdmin.GetStudentsList(Batch, BranchId, courseId);

        if (dt.Rows.Count > 0)
        {
            // For batch Y, course X and an empty BranchName, the heading reads "Y X STUDENTS
            // LIST". A non-empty BranchName appends " ( name )". Both names are HTML-encoded.
            string heading = Batch + " " + HttpUtility.HtmlEncode(courseName) + " STUDENTS LIST";
            if (BranchName != string.Empty)
                heading += " ( " + HttpUtility.HtmlEncode(BranchName) + " )";

            sb.Append("<div id='tblReport' style='background-color:White'>");
            sb.Append(General.ReportHead(heading));
            sb.Append("<table width='95%' cellspacing='0' cellpadding='2'>");
            sb.Append("<tr class='reportHeading2WithBackground'><td>Sl.No</td><td>Roll.No</td>");
            sb.Append("<td>Name of the student</td><td>Phone.No</td><td>Mobile.No</td><td>Address</td></tr>");

            int i = 1;
            foreach (DataRow dr in dt.Rows)
            {
                sb.Append("<tr align='left'><td class='cellBorder'>" + i + "</td>");
                sb.Append("<td class='cellBorder'>" + dr["RollNo"].ToString() + "</td><td class='cellBorder'>" + dr["StudentName"].ToString() + "</td>");
                // The trailing &nbsp; keeps each of these cells non-empty even when the value is
                // blank.
                sb.Append("<td class='cellBorder'>" + dr["LandlineNumber"].ToString() + "&nbsp;</td><td class='cellBorder'>" + dr["MobileNumber"].ToString() + "&nbsp;</td>");
                sb.Append("<td class='cellBorder'>" + dr["PermanentAddress"].ToString() + "&nbsp;</td></tr>");

                i++;
            }

            sb.Append("</table>");
            sb.Append("</div>");
            sb.Append(General.AppendUtilityButtons(true, "_onCancelClick()"));
        }
        else
        {
            sb.Append("<span class='style24'>No students to selected batch !</span>");
        }

        return sb.ToString();

    }

    /// <summary>
    /// Returns a select with id ddlDesig that starts with -All- (value 0), matching DesigId 0 in
    /// the staff reports. When the table is null, that option is the only one.
    /// </summary>
    [Ajax.AjaxMethod()]
    public string FillDesignations(string staffType)
    {
        objAdmin = new CAPAdminDAL();

        StringBuilder sb = new StringBuilder();

        DataTable dt = objAdmin.GetDesignations(Convert.ToChar(staffType));

        sb.Append("<select id='ddlDesig' onchange='_onCancelClick()'>"
                    + "<option value='0'>-All-</option>");
        if (dt != null)
        {
            foreach (DataRow dr in dt.Rows)
            {
                sb.Append("<option value='" + dr["DesignationId"].ToString() + "'>" + dr["Designation"].ToString() + "</option>");
            }
        }

        sb.Append("</select>");
        return sb.ToString();
    }

    /// <summary>
    /// Groups staff by department in the order of arrDeptId, using rows from a single
    /// GetEmployeesList call. arrDeptName must line up with arrDeptId index by index. A department
    /// with no matching rows gets no banner, and rows whose DepartmentId is not in arrDeptId are
    /// not shown.
    /// </summary>
    [Ajax.AjaxMethod()]
    public string ShowAllDepartmentsStaffList_Old(int deptid, int[] arrDeptId, string[] arrDeptName, string RptFrom, int DesigId, string staffType, string desigName)
    {
        StringBuilder sb = new StringBuilder();
        CAPEmpDAL objEmployee = new CAPEmpDAL();
        DataTable dt = objEmployee.GetEmployeesList(deptid, DesigId, Convert.ToChar(staffType));

        if (dt != null)
        {
            sb.Append("<div style='width:1000px;overflow-x:scroll'>");

            sb.Append("<div id='tblReport' style='background-color:White'>");
            string heading = "";
            if (DesigId == 0)
            {
                heading = "STAFF LIST";
            }
            else
            {
                heading = HttpUtility.HtmlEncode("LIST " + (DesigId > 0 ? " OF " + desigName + "(s)" : ""));
            }

            sb.Append("<table width='95%' cellspacing='0' cellpadding='2' class='reportTable'>");
            sb.Append("<tr><td>" + General.ReportHead(heading) + "</td></tr>");
            sb.Append("<tr><td>");
            sb.Append("<table width='100%' cellspacing='0' cellpadding='2'>");

            sb.Append("<tr align='left' class='reportHeading2WithBackground'><td>Sl.No</td>");

            sb.Append("<td>Emp.No</td><td>Emp.Name</td>");
            sb.Append("<td>Mobile.No</td>");
            if (DesigId == 0)
            {
                sb.Append("<td align='left'>Designation</td>");
            }
            sb.Append("<td align='left'>Address</td>");
            if (RptFrom == "E")
            {
                sb.Append("<td align='left'>Bank.A/C</td>");
                sb.Append("<td align='left'>PAN</td>");
                sb.Append("<td align='left'>P.F.No.</td>");
                sb.Append("<td align='left'>Device.Id</td>");
            }

            sb.Append("</tr>");

            int i = 1;
            // colSpanLength counts the header cells so each department banner spans the full
            // width. It is 5 fixed columns, plus 1 for Designation, plus 4 for RptFrom "E"; for
            // example, DesigId 0 with RptFrom "E" gives 10.
            int colSpanLength = 5;
            if (DesigId == 0)
                colSpanLength += 1;
            if (RptFrom == "E")
                colSpanLength = colSpanLength + 4;

            for (int j = 0; j < arrDeptId.Length; j++)
            {
                // The id is an int, so the filter expression looks like DepartmentId=7.
                DataRow[] dr = dt.Select("DepartmentId=" + arrDeptId[j]);
                if (dr.Length > 0)
                {
                    sb.Append("<tr  class='reportHeading2WithBackground'>");
                    sb.Append("<td align='left' colspan='" + colSpanLength + "'>Department :&nbsp;" + HttpUtility.HtmlEncode(arrDeptName[j]) + "</td>");
                    sb.Append("</tr>");

                    foreach (DataRow dr1 in dr)
                    {
                        sb.Append("<tr>");
                        sb.Append("<td class='cellBorder'>" + i + "</td>");
                        sb.Append("<td align='left' class='cellBorder'>" + dr1["EmployeeCode"].ToString() + "</td>");
                        sb.Append("<td align='left' class='cellBorder'>" + dr1["EmployeeName"].ToString() + "</td>");
                        sb.Append("<td align='left' class='cellBorder'>" + dr1["CellPhone"].ToString() + "</td>");
                        if (DesigId == 0)
                        {
                            sb.Append("<td align='left' class='cellBorder'>" + dr1["Designation"].ToString() + "</td>");
                        }
                        sb.Append("<td align='left' class='cellBorder'>" + dr1["CorrespondenceAddress"].ToString() + "</td>");
                        if (RptFrom == "E")
                        {
                            sb.Append("<td align='left' class='cellBorder'>" + dr1["AccountNo"].ToString() + "&nbsp;</td>");
                            sb.Append("<td align='left' class='cellBorder'>" + dr1["PAN"].ToString() + "&nbsp;</td>");
                            sb.Append("<td align='left' class='cellBorder'>" + dr1["PFNo"].ToString() + "&nbsp;</td>");
                            sb.Append("<td align='left' class='cellBorder'>" + dr1["DeviceId"].ToString() + "&nbsp;</td>");
                        }
                        sb.Append("</tr>");
                        // i is not reset per department, so serial numbers run on through the
                        // whole report.
                        i++;
                    }
                }
            }
            sb.Append("</table>");
            sb.Append("</td></tr>");
            sb.Append("</table>");
            sb.Append("</div>");
            sb.Append("</div>");
            sb.Append(General.AppendUtilityButtons(true, "_onCancelClick()"));
        }
        else
        {
            sb.Append("<span class='style24'>Sorry, database error !</span>");
        }

        return sb.ToString();
    }

    /// <summary>
    /// Builds the staff table from whatever columns GetEmployeesList returns, using the column
    /// names as header text. Rows appear in the order the table holds them, with no department
    /// banners.
    /// </summary>
    [Ajax.AjaxMethod()]
    public string ShowAllDepartmentsStaffList(int deptid, int[] arrDeptId, string[] arrDeptName, string RptFrom, int DesigId, string staffType, string desigName)
    {
        StringBuilder sb = new StringBuilder();
        CAPEmpDAL objEmployee = new CAPEmpDAL();
        DataTable dt = objEmployee.GetEmployeesList(deptid, DesigId, Convert.ToChar(staffType));

        if (dt != null)
        {
            // The outer 1000px div scrolls sideways because the number of columns depends on the
            // query result.
            sb.Append("<div style='width:1000px;overflow-x:scroll'>");

            sb.Append("<div id='tblReport' style='background-color:White'>");
            string heading = "";
            if (DesigId == 0)
            {
                heading = "STAFF LIST";
            }
            else
            {
                heading = HttpUtility.HtmlEncode("LIST " + (DesigId > 0 ? " OF " + desigName + "(s)" : ""));
            }

            sb.Append("<table width='95%' cellspacing='0' cellpadding='2' class='reportTable'>");
            sb.Append("<tr><td>" + General.ReportHead(heading) + "</td></tr>");
            sb.Append("<tr><td valign='top'>");
            sb.Append("<table width='100%' cellspacing='0' cellpadding='2'>");

            sb.Append("<tr align='left' class='reportHeading2WithBackground'>");

            sb.Append("<td>Sl.No</td>");

            // The loop starts at 1, so the first column is never shown, and DepartmentId is hidden
            // in any letter case. For example, columns Id, Name, DepartmentId, Phone give the
            // headers Sl.No, Name, Phone.
            for (int j = 1; j < dt.Columns.Count; j++)
            {
                if (dt.Columns[j].ColumnName.ToLower() != "departmentid")
                    sb.Append("<td align='left' class='headcellBorder'>" + dt.Columns[j].ColumnName + "</td>");
            }

            sb.Append("</tr>");

            int i = 1;

            foreach (DataRow dr1 in dt.Rows)
            {
                sb.Append("<tr>");
                sb.Append("<td class='cellBorder'>" + i + "</td>");

                // These skip rules must match the header loop, or cells would sit under the wrong
                // headings.
                for (int k = 1; k < dt.Columns.Count; k++)
                {
                    if (dt.Columns[k].ColumnName.ToLower() != "departmentid")
                        sb.Append("<td align='left' class='cellBorder'>" + dr1[k].ToString() + "&nbsp;</td>");
                }

                sb.Append("</tr>");
                i++;
            }
            sb.Append("</table>");
            sb.Append("</td></tr>");
            sb.Append("</table>");
            sb.Append("</div>");
            sb.Append("</div>");

            sb.Append(General.AppendUtilityButtons(true, "_onCancelClick()"));
        }
        else
        {
            sb.Append("<span class='style24'>Sorry, database error !</span>");
        }

        return sb.ToString();
    }
}
