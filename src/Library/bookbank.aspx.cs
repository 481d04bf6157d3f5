/*
 * Lets the user mark which students of a branch, semester and section belong to the book bank.
 * ShowStudents renders a checkbox table from GetParentsAddress data, pre-checking each box from
 * the BookBank column. Client script then collects the choices and sends them to
 * SaveBookbankStudents, which hands them to the data layer and returns its result string.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using NsCAPDAL;
using Ajax;
using System.Text;
using System.Web.UI.HtmlControls;

public partial class Library_bookbank : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Library_bookbank));
        // On the first load only, the body onload handler is set, and the course, semester, branch
        // and section settings of the CourseBranchSemester control are given _clearData() as their
        // client script.
        if (!IsPostBack)
        {
            HtmlGenericControl objBody = (HtmlGenericControl)Master.FindControl("MasterBody");
            // The null check lets the page load without the onload hookup when the master has no
            // MasterBody control.
            if(objBody!=null)
                objBody.Attributes.Add("onload", "_onBodyLoad()");
            ((CourseBranchSemester)CourseBranchSemester1).CourseMethods = "_clearData()";
            ((CourseBranchSemester)CourseBranchSemester1).SemesterMethods = "_clearData()";
            ((CourseBranchSemester)CourseBranchSemester1).BranchMethods = "_clearData()";
            ((CourseBranchSemester)CourseBranchSemester1).SectionMethods = "_clearData()";
        }

    }

    /// <summary>
    /// Returns HTML for the student list, or an error span when the data layer returns null.
    /// </summary>
    [AjaxMethod]
    public string ShowStudents(int BranchId, int SemesterId, int Section)
    {
        StringBuilder stb = new StringBuilder();
        CAPAdminDAL objDAL = new CAPAdminDAL();
        DataTable dt = objDAL.GetParentsAddress(BranchId, SemesterId, Section);
        if (dt != null)
        { 
            stb.Append("<table width='80%' cellspacing='0' cellpadding='2' class='popupTable' id='tblStudents'>");
            stb.Append("<tr class='gvHeaderStyle' align='left'><td style='width:5%'>Sl.No</td>");
            stb.Append("<td style='width:10%'><input type='checkbox' id='chkHead' onclick=\"OnClickHeaderCheckBox('tblStudents',1,this)\">All</td>");
            stb.Append("<td style='width:15%'>Roll.No</td><td align='left'>Student Name</td>");
            stb.Append("</tr>");
            int sl = 1;
            bool enabled;
            foreach (DataRow dr in dt.Rows)
            {
                enabled = false;
                // A null BookBank value is shown as unchecked.
                if (dr["BookBank"] != DBNull.Value)
                {
                    enabled = Convert.ToBoolean(dr["BookBank"]);
                }
                
                stb.Append("<tr  align='left'>");
                stb.Append("<td>" + sl + "</td>");
                // Checkbox ids run chk_1, chk_2 and so on in row order. The title holds U when the
                // student was already enabled and N otherwise, which keeps each row's initial
                // state available to client script.
                stb.Append("<td><input type='checkbox' id='chk_" + sl + "' " + (enabled ? "checked='checked'" : "") + " onclick=\"OnClickRowCheckBox('tblStudents',1)\" title='" + (enabled ? "U" : "N") + "'></td>");      
                // StudentId is carried in the roll number cell's title so a checked row can be
                // mapped back to its student.
                stb.Append("<td title='" + HttpUtility.HtmlEncode(dr["StudentId"].ToString()) + "'>" + HttpUtility.HtmlEncode(dr["RollNo"].ToString()) + "</td>");
                stb.Append("<td>" + HttpUtility.HtmlEncode(dr["StudentName"].ToString()) + "</td>");
                stb.Append("</tr>");
                sl++;
            }
            stb.Append("</table>");
            // Save and Cancel call the client functions _onSaveClick and _clearData.
            stb.Append("<br/><input type='button' value='Save' onclick='_onSaveClick()' class='buttonStyle'><input type='button' value='Cancel' class='buttonStyle' onclick='_clearData()'/>");
        }
        else
        {
            stb.Append("<span class='style24'>Sorry, database error !</span>");
        }

        return stb.ToString();
    }

    [AjaxMethod]
    public string SaveBookbankStudents(int _branchId, int _semesterId, int _section, string _strStudents, bool allUnCheck)
    {
        CAPEmpDAL objEmp = new CAPEmpDAL();
        // _strStudents and allUnCheck are passed through unchanged. Their format is settled
        // between the client script and CAPEmpDAL.
        return objEmp.SaveBookbankStudents(_branchId, _semesterId, _section, _strStudents, allUnCheck);
                
    }


}
