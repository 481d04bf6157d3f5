/*
 * Maintains library subjects through Ajax. getLibSubjects returns an HTML table of subjects and
 * shows or hides the New, edit and delete controls according to flags the caller passes.
 * InsertUpdateSubject and delSubject pass changes to the data layer, but only while the session
 * still holds a UserId. Page_Load registers the class for Ajax and sets the body onload script.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;
using NsCAPDAL;
using Ajax;



public partial class LibrarySubjects : System.Web.UI.Page
{
    CAPEmpDAL empDal = new CAPEmpDAL();
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(LibrarySubjects));

        HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
        body.Attributes.Add("onload", "_onBodyLoad()");

    }

    [AjaxMethod]
    public string getLibSubjects(bool AllowEdit,bool AllowDelete,bool allownew)
    {
        StringBuilder sb = new StringBuilder();

        DataTable dt = empDal.GetLibrarySubjects();
        // The New Subject button is emitted only when allownew is true and appears even when there
        // are no subjects.
        if (allownew)
        {
            sb.Append("<table width='80%' cellpadding='2' cellspacing='0'>");
            sb.Append("<tr><td align='left'><input type='button' value='New Subject' class='newbuttonStyle' onclick='showControls()'/></td></tr>");
            sb.Append("</table>");
        }
        if (dt.Rows.Count > 0)
        {
            sb.Append("<table width='80%' class='popupTable' id='tblSubjects' cellpadding='2' cellspacing='0'>");
            sb.Append("<tr class='gvHeaderStyle'><td align='left'>SubjectName</td><td align='left'>Call Number</td><td></td><td></td></tr>");
            foreach (DataRow dr in dt.Rows)
            {
                // The hidden first cell holds SubjectId for the edit handler. Name and call number
                // are HTML-encoded, so markup in them shows as text.
                sb.Append("<tr><td style='display:none'>" + dr["SubjectId"].ToString() + "</td><td align='left'>" + HttpUtility.HtmlEncode(dr["SubjectName"].ToString()) + "</td><td align='left'>" + HttpUtility.HtmlEncode(dr["CallNo"].ToString()) + "</td>");
                // Edit and delete icons are always emitted, and the permission flags only switch
                // their display between block and none.
                sb.Append("<td><div class='editimage' title='edit' onclick='OnEditClick(this)' style='display:" + (AllowEdit == true ? "block" : "none") + "' ></div></td>");
                // SubjectId is written into the onclick as a literal argument to OnDelClick.
                sb.Append("<td><div class='deleteimage' title='delete' onclick='OnDelClick(" + dr["SubjectId"].ToString() + ")' style='display:" + (AllowDelete == true ? "block" : "none") + "'></div></td></tr>");
                
            }
            sb.Append("</table>");
        }
        else
        {
            sb.Append("<p style='color:Red'><b>No subjects</b></p>");
        }

        return sb.ToString();
    }

    [AjaxMethod]
    public string InsertUpdateSubject(int SubjId, string subjectName, string callNo)
    {
        // An expired session returns a message string instead of throwing, and the client receives
        // it like any other result.
        if (HttpContext.Current.Session["UserId"] == null)
            return "Your session has expired; sign in again";

        // The name is put into proper case before saving, while callNo is passed exactly as given.
        subjectName = General.ToProperCase(subjectName);
        return empDal.InsertUpdateLibrarySubjects(SubjId, subjectName, callNo);

    }

    [AjaxMethod]
    public string delSubject(int subjID)
    {
        if (HttpContext.Current.Session["UserId"] == null)
            return "Your session has expired; sign in again";
        return empDal.DeleteLibrarySubject(subjID);
    }


}
