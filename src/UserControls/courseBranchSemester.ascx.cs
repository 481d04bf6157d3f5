/*
 * Builds the lists for a course/branch/semester/section chooser from CAPAdminDAL data. The
 * protected methods return HTML option text and a JavaScript object literal for the markup to
 * write into the page. The four script-name properties live in ViewState so they survive
 * postbacks.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using NsCAPDAL;

// Course / branch / semester / section chooser; each property names the client script
// to run when that list changes. Client ids: ddlCBSCourse, ddlCBSBranch, ddlCBSSemester, ddlCBSSection;
// the client function CBS_Values() gives the selected ids and names.
public partial class CourseBranchSemester : System.Web.UI.UserControl
{
    /// <summary>
    /// Values are kept in ViewState; an unset value reads as "".
    /// </summary>
    public string CourseMethods { get { return (string)ViewState["CourseMethods"] ?? ""; } set { ViewState["CourseMethods"] = value; } }
    public string BranchMethods { get { return (string)ViewState["BranchMethods"] ?? ""; } set { ViewState["BranchMethods"] = value; } }
    public string SemesterMethods { get { return (string)ViewState["SemesterMethods"] ?? ""; } set { ViewState["SemesterMethods"] = value; } }
    public string SectionMethods { get { return (string)ViewState["SectionMethods"] ?? ""; } set { ViewState["SectionMethods"] = value; } }

    protected string CourseOptions()
    {
        // Uses the first table of the returned set.
        return Options(new CAPAdminDAL().GetCourses(false)[0], "CourseId", "CourseName", "-Select-");
    }

    protected string SectionOptions()
    {
        // Section lists start with "-All-" (value 0) instead of "-Select-".
        return Options(new CAPAdminDAL().GetSections(), "SectionId", "SectionName", "-All-");
    }

    // { branches: [[courseId, branchId, name], ...], semesters: [[courseId, semesterId, name], ...] }
    protected string ListsScript()
    {
        CAPAdminDAL dal = new CAPAdminDAL();
        // Both tables must have a CourseId column, because Rows writes it as the first element of
        // each entry.
        return "{ branches: " + Rows(dal.GetBranches(0).Tables[0], "BranchId", "BranchName") +
               ", semesters: " + Rows(dal.GetSemesters(0), "SemesterId", "SemesterName") + " }";
    }

    static string Options(DataTable dt, string valueField, string textField, string firstItem)
    {
        // The first option always has value 0. Values are written as they are, and only the texts
        // are HTML-encoded.
        StringBuilder sb = new StringBuilder("<option value='0'>" + firstItem + "</option>");
        foreach (DataRow dr in dt.Rows)
        {
            sb.Append("<option value='" + dr[valueField] + "'>" + HttpUtility.HtmlEncode(dr[textField].ToString()) + "</option>");
        }
        return sb.ToString();
    }

    static string Rows(DataTable dt, string valueField, string textField)
    {
        StringBuilder sb = new StringBuilder("[");
        foreach (DataRow dr in dt.Rows)
        {
            // A comma goes before every entry after the first, detected by the builder holding
            // more than just "[". For example, rows (1,4,CSE) and (1,5,ECE) give
            // [[1,4,'CSE'],[1,5,'ECE']]. Names are JavaScript-encoded inside single quotes.
            sb.Append((sb.Length > 1 ? "," : "") + "[" + dr["CourseId"] + "," + dr[valueField] + ",'" +
                      HttpUtility.JavaScriptStringEncode(dr[textField].ToString()) + "']");
        }
        // An empty table yields "[]".
        return sb.Append("]").ToString();
    }
}
