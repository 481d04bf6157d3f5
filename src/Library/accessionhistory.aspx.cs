/*
 * Backs a library page that shows loan history for an accession number, a student or a staff
 * member, each returned to the browser as an HTML fragment from an Ajax method. On the first
 * request Page_Load fills the department drop-down with a leading "-Select-" entry and wires its
 * change event to client script. FillStaff then returns a staff select for one department, split
 * into present and retired/resigned groups. ShowAccessionHistory pages its results ten rows at a
 * time: General.GetStartAndEndNo_Grid supplies the row range, the data layer supplies the total
 * count, and navigation controls appear when there is more than one page. StudentHistory and
 * EmployeeHistory build report tables headed by General.ReportHead and followed by
 * General.AppendUtilityButtons.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;

public class Library_accessionhistory : System.Web.UI.Page
{
    /// <summary>
    /// These fields are assigned inside the methods that use them, so each call creates its own
    /// data-access object rather than sharing one.
    /// </summary>
    NsCAPDAL.CAPAdminDAL objAdmin = null;
    NsCAPDAL.CAPEmpDAL objEmp = null;
    protected DropDownList ddlDept;
    /// <summary>
    /// The page size drives both the requested row range and the page count, so changing it keeps
    /// the two in step.
    /// </summary>
    int rowsperPage = 10;
    protected void Page_Load(object sender, EventArgs e)
    {
        Ajax.Utility.RegisterTypeForAjax(typeof(Library_accessionhistory));
        // The department list is bound only on the first request; on postbacks the drop-down
        // depends on its view state for its items.
        if (!this.IsPostBack)
        {
            objAdmin = new NsCAPDAL.CAPAdminDAL();
            DataTable table = objAdmin.GetDepartments(0);
            // The placeholder row has id 0 and is inserted at index 0, so it becomes the default
            // selection.
            DataRow row = table.NewRow();
            row["DepartmentId"] = "0";
            row["DepartmentName"] = "-Select-";
            table.Rows.InsertAt(row, 0);
            ddlDept.DataTextField = "DepartmentName";
            ddlDept.DataValueField = "DepartmentId";
            ddlDept.DataSource = table;
            ddlDept.DataBind();
            ddlDept.Attributes.Add("onchange", "_fillStaff(this)");
            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
            // The null check lets the page load even when the master page has no MasterBody
            // control.
            if (body != null)
            {
                body.Attributes.Add("onload", "_onBodyLoad()");
            }
        }
    }
    [Ajax.AjaxMethod()]
    public string ShowAccessionHistory(string AccNo, int pageNo)
    {
        StringBuilder builder = new StringBuilder();
        objEmp = new NsCAPDAL.CAPEmpDAL();
        int startNumber = 1, endNumber = 0;
        double totalNumberOfRecords = 0;
        // startNumber and endNumber are filled by reference from pageNo and rowsperPage; the data
        // layer then fills totalNumberOfRecords by reference as well.
        General.GetStartAndEndNo_Grid(pageNo, rowsperPage,ref startNumber, ref endNumber);
        DataTable dt = objEmp.ShowAccessionHistory(AccNo, startNumber, endNumber, ref totalNumberOfRecords);
        if (dt != null)
        {
            // A result with a single column is treated as a message from the data layer, and its
            // first cell is shown in place of the grid.
            if (dt.Columns.Count > 1)
            {
                builder.Append("<table width='100%' cellspacing='0' cellpadding='2' class='popupTable' id='tblhistory'>");
                builder.Append("<tr align='left' class='gvHeaderStyle'>");
                builder.Append("<td>Sl.No</td>");
                builder.Append("<td align='left'>Member.Id</td>");
                builder.Append("<td align='left'>Name</td>");
                builder.Append("<td align='left'>Title</td>");
                builder.Append("<td align='left'>Issue.Date</td>");
                builder.Append("<td align='left'>Due Date</td>");
                builder.Append("<td  align='left'>Return.Date</td>");
                builder.Append("</tr>");

                int count = 1;
                foreach (DataRow row in dt.Rows)
                {
                    builder.Append("<tr name='data'>");
                    // The counter restarts at 1 for each call, so serial numbers run within a
                    // page; page 2 also begins at 1.
                    builder.Append("<td>" + count + "</td>");
                    // A non-null RollNo marks a student borrower; otherwise the employee code and
                    // name fill the same two columns.
                    if (row["RollNo"] != DBNull.Value)
                    {
                        builder.Append("<td align='left'>" + HttpUtility.HtmlEncode(row["RollNo"].ToString()) + "</td>");
                        builder.Append("<td align='left'>" + HttpUtility.HtmlEncode(row["StudentName"].ToString()) + "</td>");
                    }
                    else
                    {
                        builder.Append("<td align='left'>" + HttpUtility.HtmlEncode(row["EmployeeCode"].ToString()) + "</td>");
                        builder.Append("<td align='left'>" + HttpUtility.HtmlEncode(row["EmployeeName"].ToString()) + "</td>");
                    }
                    builder.Append("<td align='left'>" + HttpUtility.HtmlEncode(row["Title"].ToString()) + "</td>");
                    // Date cells use DataRow ToString without encoding, so their format follows
                    // the server culture.
                    builder.Append("<td align='left'>" + row["DateOfIssue"].ToString() + "</td>");
                    builder.Append("<td align='left'>" + row["DueDate"].ToString() + "</td>");
                    builder.Append("<td align='left'>" + row["ReturnDate"].ToString() + "</td>");
                    builder.Append("</tr>");
                    count++;
                }
                // totalNumberOfRecords is a double, so the division keeps its fraction. For
                // example, 23 records give 2.3, which rounds up to 3 pages, while exactly 10
                // records give 1 page and no navigation row.
                double pagecount = Math.Ceiling(totalNumberOfRecords/rowsperPage);
                if(pagecount>1)
                {
                    builder.Append("<tr class='gvHeaderStyle'>");
                    // Previous is disabled on page 1, and Next is disabled when pageNo equals the
                    // page count; there pageNo is compared as a double.
                    builder.Append("<td colspan='2' align='right'><input type='button' id='btnprevious' value='Previus' class='buttonStyle' "+(pageNo==1?"disabled='disabled'":string.Empty)+" onclick=\"PageNavigation('P')\" /></td>");
                    builder.Append("<td align='left'><input type='button' id='btnnext' value='Next' class='buttonStyle' "+(pageNo==pagecount?"disabled='disabled'":string.Empty)+" onclick=\"PageNavigation('N')\"></td>");
                    builder.Append("<td align='right' colspan='3'><input type='button' value='Search' class='buttonStyle' style='display:none' onclick='_showSearch()'/></td>");
                    // The page selector lists every page from 1 to pagecount with the current one
                    // selected, and it passes '0' to PageNavigation instead of the 'P' and 'N'
                    // used by the buttons.
                    builder.Append("<td align='right'><b>Page</b>&nbsp;&nbsp;<select id='ddlPages' onchange=\"PageNavigation('0')\">");
                    for (int page = 1; page <= pagecount; page++)
                    { 
                        builder.Append("<option "+(pageNo==page?"selected='selected'":string.Empty)+"  value='"+page.ToString()+"'>"+page.ToString()+"</option>");
                    }
                    builder.Append("</select></td></tr>");
                }
                builder.Append("</table>");
            }
            else
            {
                builder.Append("<span class='style24'>"+dt.Rows[0][0].ToString()+"</span>");
            }
        }
        else
        {
            // A null table from the data layer is the only case that produces this error text.
            builder.Append("<span class='style24'>Error when getting data</span>");
        }
        return builder.ToString();
    }
    [Ajax.AjaxMethod()]
    public string FillStaff(int deptId)
    {
        StringBuilder builder = new StringBuilder();
        objEmp = new NsCAPDAL.CAPEmpDAL();
        // The call returns all employees of the department; they are split into groups below by
        // their emptype column.
        DataTable staffListDt = objEmp.GetEmployeesListByStatus(deptId, 'A', 0, '-');
        // The select and its "-Select-" option with value 0 are always emitted, even when the
        // table is null or empty.
        builder.Append("<select id='ddlStaff'><option value='0'>-Select-</option>");
        if (staffListDt != null)
        {
            // DataTable.Select filters the rows by emptype; rows whose emptype is neither P nor R
            // fall into neither group and are left out.
            DataRow[] rows = staffListDt.Select("emptype='P'");
            if (rows.Length > 0)
            {
                builder.Append("<optgroup label='Present Staff'>");
                foreach (DataRow row in rows)
                {
                    // The option's name attribute records the group code P or R beside the
                    // employee id.
                    builder.Append("<option value='"+row["EmployeeId"].ToString()+"' name='P'>"+HttpUtility.HtmlEncode(row["EmployeeName"].ToString())+"</option>");
                }
                builder.Append("</optgroup>");
            }
            rows = staffListDt.Select("emptype='R'");
            if (rows.Length > 0)
            {
                // An optgroup is written only when its filter matched at least one row, so an
                // empty group never appears.
                builder.Append("<optgroup label='Retiered/Resigned Staff'>");
                foreach (DataRow row in rows)
                {
                    builder.Append("<option value='" + row["EmployeeId"].ToString() + "' name='R'>" + HttpUtility.HtmlEncode(row["EmployeeName"].ToString()) + "</option>");
                }
                builder.Append("</optgroup>");
            }
        }
        builder.Append("</select>");
        return builder.ToString();
    }
    [Ajax.AjaxMethod()]
    public string StudentHistory(string rollNo)
    {
        StringBuilder builder = new StringBuilder();
        objEmp = new NsCAPDAL.CAPEmpDAL();
        string branch = "";
        string section = "";
        string studentname = "";
        // The section, student name and branch come back by reference alongside the history rows.
        DataTable dt = objEmp.ShowStudentAccessionHistory(rollNo, ref section, ref studentname, ref branch);
        // Unlike EmployeeHistory, there is no empty-rows check here: an empty table still yields
        // the report header with no data rows, and a null table returns an empty string.
        if (dt != null)
        {
            builder.Append("<div id='tblReport' style='background-color:White'>");
            // The heading is encoded before the literal <br/> is joined to it, so the line break
            // stays markup while the student details are escaped.
            string studentHeading = HttpUtility.HtmlEncode(section + ", " + branch + " " + studentname);
            builder.Append("<table width='95%' cellspacing='0' cellpadding='2' class='reportTable'>");
            builder.Append("<tr>");
            builder.Append("<td>" + General.ReportHead(string.Concat("STUDENT ACCESSION HISTORY <br/>", studentHeading)) + "</td>");
            builder.Append("</tr>");
            builder.Append("<tr><td valign='top'>");
            builder.Append("<table width='100%' cellpadding='2' cellspacing='0'>");
            builder.Append("<tr class='reportHeading2WithBackground' align='left'>");
            builder.Append("<td>Sl.No</td><td>Acc.No.</td><td>Title</td><td>Author</td><td>Issue On</td><td>Due On</td><td>Return On</td></tr>");
            int count = 1;
            foreach (DataRow row in dt.Rows)
            {
                builder.Append("<tr align='left'>");
                builder.Append("<td class='cellBorder'>" + count + "</td>");
                builder.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(row["AccNo"].ToString()) + "</td>");
                builder.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(row["Title"].ToString()) + "</td>");
                builder.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(row["Authors"].ToString()) + "</td>");
                builder.Append("<td class='cellBorder'>" + row["DateOfIssue"].ToString() + "</td>");
                builder.Append("<td class='cellBorder'>" + row["DueDate"].ToString() + "</td>");
                builder.Append("<td class='cellBorder'>" + row["ReturnDate"].ToString() + "</td>");
                builder.Append("</tr>");
                count++;
            }
            builder.Append("</table></td></tr>");
            builder.Append("</table>");
            builder.Append("</div>");
            builder.Append("<br/>" + General.AppendUtilityButtons(true,string.Empty));
        }
        return builder.ToString();
    }
    
    [Ajax.AjaxMethod()]
    public string EmployeeHistory(int employeeId, string employeetype)
    {
        StringBuilder builder = new StringBuilder();
        objEmp = new NsCAPDAL.CAPEmpDAL();
        string empName = "";
        string designation = "";
        // Convert.ToChar requires employeetype to be a single character. Designation and name are
        // filled by reference from the data layer.
        DataTable dt = objEmp.ShowStaffAccessionHistory(employeeId, ref designation, ref empName, Convert.ToChar(employeetype));
        if (dt != null)
        {
            // An empty table is reported as "No data found", separately from the null case below,
            // which means the data layer failed.
            if (dt.Rows.Count > 0)
            {
                builder.Append("<div id='tblReport' style='background-color:White'>");
                string staffName = HttpUtility.HtmlEncode(empName + ", " + designation);
                builder.Append("<table width='95%' cellspacing='0' cellpadding='2' class='reportTable'>");
                builder.Append("<tr><td>");
                builder.Append(General.ReportHead("STAFF ACCESSION HISTORY <br/>" + staffName + ""));
                builder.Append("</td></tr>");
                builder.Append("<tr><td valign='top'>");
                builder.Append("<table width='100%' cellpadding='2' cellspacing='0'>");
                builder.Append("<tr class='reportHeading2WithBackground' align='left'>");
                builder.Append("<td>Sl.No</td><td>Acc.No</td><td>Title</td><td>Author</td><td>Issue On</td><td>Due On</td><td>Return On</td></tr>");
                int count = 1;
                foreach (DataRow row in dt.Rows)
                {
                    builder.Append("<tr align='left'>");
                    builder.Append("<td class='cellBorder'>" + count + "</td>");
                    builder.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(row["AccNo"].ToString()) + "</td>");
                    builder.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(row["Title"].ToString()) + "</td>");
                    builder.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(row["Authors"].ToString()) + "</td>");
                    builder.Append("<td class='cellBorder'>" + row["DateOfIssue"].ToString() + "</td>");
                    builder.Append("<td class='cellBorder'>" + row["DueDate"].ToString() + "</td>");
                    builder.Append("<td class='cellBorder'>" + row["ReturnDate"].ToString() + "</td>");
                    builder.Append("</tr>");
                    count++;
                }
                builder.Append("</table></td></tr>");
                builder.Append("</table>");
                builder.Append("</div>");
                builder.Append("<br/>" + General.AppendUtilityButtons(true,string.Empty));
            }
            else
            {
                builder.Append("<span class='style24'>No data found</span>");
            }
        }
        else
        {
            builder.Append("<span class='style24'>Error while getting data</span>");
        }
        return builder.ToString();
    }
}
