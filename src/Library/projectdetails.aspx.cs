/*
 * Manages a list of student projects. Page_Load fills a year list and a course dropdown and sets
 * the client onload; after that, the browser drives everything through Ajax methods.
 * getProjDetails renders the project table with Edit and Delete links keyed by SlNo, and
 * getBranches and getGuides build dropdowns for a chosen course and branch. getProjDetBySNO
 * returns one project as a '*'-delimited string for editing. insertUpdtProject and DelProject
 * write changes only while Session["UserId"] is set.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using NsCAPDAL;
using System.Web.Services;
using Ajax;

public partial class Library_projectdetails : System.Web.UI.Page
{
    /// <summary>
    /// Both data-access objects are created with each page instance, so the Ajax methods use them
    /// directly without creating their own.
    /// </summary>
    CAPEmpDAL empdal = new CAPEmpDAL();
    CAPAdminDAL admDal = new CAPAdminDAL();      
    
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Library_projectdetails));
        
        //ddlYear
        for (int i = 0; i < 10; i++)
        {
            // Adds the current year from General.ConvertUTCTimeToIndianTime and the nine years
            // before it, newest first. If the current year is Y, the list runs Y, Y-1, and so on
            // down to Y-9.
            DateTime dt = General.ConvertUTCTimeToIndianTime();
            string year = dt.AddYears(-i).Year.ToString();
            ddlYear.Items.Add(new ListItem(year,year));
        }
        HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
        body.Attributes.Add("onload", "getAllDetails()");
        ddlCourse.DataTextField = "CourseName";
        ddlCourse.DataValueField = "CourseID";
        // GetCourses(false) returns a table collection. Only its first table feeds ddlCourse, with
        // CourseName as the text and CourseID as the value.
        DataTableCollection dtc = admDal.GetCourses(false);
        ddlCourse.DataSource = dtc[0];
        ddlCourse.DataBind();
        ddlCourse.Attributes.Add("onchange", "OnCrseChange()");
    }

    [Ajax.AjaxMethod()]
    public string getProjDetails(bool AllowEdit, bool AllowDelete)
    {
        StringBuilder strbuild = new StringBuilder();
        DataTable details = empdal.GetProjectsList();        
        if (details.Rows.Count > 0)
        {
            strbuild.Append("<table width='80%' id='tblProjDets' cellpadding='1' cellspacing='1'><tr align='left' class='gvHeaderStyle'>");
            strbuild.Append("<th>Year</th><th>Branch Name</th><th>Title of Project</th><th>Place</th><th></th><th></th></tr>");
            foreach (DataRow dr in details.Rows)
            {
                // A hidden first cell carries SlNo in each row alongside the visible columns.
                strbuild.Append("<tr align='left'><td style='display:none'>"+dr["SlNo"].ToString()+"</td>");
                strbuild.Append("<td>" + dr["Year"].ToString() + "</td>");
                strbuild.Append("<td>" + HttpUtility.HtmlEncode(dr["BranchName"].ToString()) + "</td>");
                strbuild.Append("<td>" + HttpUtility.HtmlEncode(dr["Title"].ToString()) + "</td>");                
                strbuild.Append("<td>" + HttpUtility.HtmlEncode(dr["PlaceofProject"].ToString()) + "</td>");
                // The Edit and Delete links are always rendered. The flags only switch their CSS
                // display between block and none.
                strbuild.Append("<td><span class='spanLink' onclick='OnEditClick(" + dr["SlNo"].ToString() + ")' style='display:" + (AllowEdit ? "block" : "none") + "' >Edit</span></td>");
                strbuild.Append("<td><span class='spanLink' onclick='OnDelClick(" + dr["SlNo"].ToString() + ")' style='display:" + (AllowDelete ? "block" : "none") + "'>Delete</span></td></tr>");
            }
            strbuild.Append("</table>");
        }
        else
        {
            strbuild.Append("<p style='color:red;font-weight:bold'>No Projects</p>");
        }
        return strbuild.ToString();
    }
    [Ajax.AjaxMethod()]
    public string getBranches(int crseId)
    {
        StringBuilder sb = new StringBuilder();
        DataSet ds = admDal.GetBranches(crseId);
        // A null DataSet yields an empty string. An empty branch table yields a "No Branches
        // Found" message instead of a select.
        if (ds != null)
        {
            if (ds.Tables[0].Rows.Count > 0)
            {
                // The leading "Select" option has value 0, which tells the client that no branch
                // has been chosen yet.
                sb.Append("<select id='ddlBranch' style='width:98%' onchange='OnbranchChange(this.value)'><option value='0'>Select</option>");
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    sb.Append("<option value='" + row["BranchId"].ToString() + "'>" + row["BranchName"].ToString() + "</option>");
                }
                sb.Append("</select>");
            }
            else
            {
                sb.Append("<p style='font-weight:bold'>No Branches Found</p>");
            }

        }
        return sb.ToString();
    }

    [Ajax.AjaxMethod()]
    public string insertUpdtProject(int SNO,int TeamSize, int CourseId, int BrId, int year, string Title, string projGuide, string StdNames, string Place)
    {
        // Without Session["UserId"] the write is refused. The message comes back through the same
        // string result as the data layer's outcome.
        if (HttpContext.Current.Session["UserId"] == null)
            return "Your session has expired; sign in again";
        return empdal.InsertUpdateProject(SNO,TeamSize, CourseId, BrId, year, Title, projGuide, StdNames, Place);
    } 
    
    [Ajax.AjaxMethod()]
    public string DelProject(int SlNo)
    {
        if (HttpContext.Current.Session["UserId"] == null)
            return "Your session has expired; sign in again";
        return empdal.DeleteProject(SlNo);
    }
    [Ajax.AjaxMethod()]
    public string getProjDetBySNO(int slno)
    {
        string ret;
        DataTable dtl = empdal.GetProjectsList(slno);
        string projectGuide = dtl.Rows[0]["ProjectGuide"].ToString();
        // ProjectGuide is split on '-' and only the second part is returned. For example, "X-Y"
        // yields "Y".
        string[] guideParts = projectGuide.Split('-');
        DataRow dr=dtl.Rows[0];
        // Fields are returned in this order, separated by '*': TeamSize, guide part, StudentNames,
        // BranchName, Year, Title, CourseId, PlaceofProject. The client must split them in the
        // same order.
        ret = dr["TeamSize"].ToString() + '*' + guideParts[1] + '*' + dr["StudentNames"].ToString() + '*';
        ret = ret + dr["BranchName"].ToString()+'*'+dr["Year"].ToString()+'*'+dr["Title"].ToString()+'*'+dr["CourseId"].ToString()+'*'+dr["PlaceofProject"].ToString();
        return ret;
    }
    [Ajax.AjaxMethod()]
    public string getGuides(int BranchId)
    {
        StringBuilder sb = new StringBuilder();
        DataTable dt = empdal.GetEmployeesByBranch(BranchId);
        // size='4' renders a list box rather than a dropdown. Clicking it passes the selected
        // EmployeeCode to the client function enableSave.
        sb.Append("<select id='ddlGuide' style='width:98%' size='4' onclick='enableSave(this.value)'>");
        foreach (DataRow dr in dt.Rows)
        {
            sb.Append("<option value='"+dr["EmployeeCode"].ToString()+"'>"+dr["EmployeeName"].ToString()+"</option>");
        }
        sb.Append("</select>");
        return sb.ToString();
    }
}
