/*
 * Renders master-list reports (authors, publishers, suppliers, titles) as HTML for Ajax calls, and
 * returns the accession numbers of one title as JSON. Page_Load registers the page for Ajax. On
 * the first load it fills a department dropdown with an "-All-" entry of id 0 placed first, hides
 * the dropdown, and wires its change event to _showReport. ShowReport picks the data-layer query
 * by report code, and ShowTitleDetails serves the volume links that ShowReport writes.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using NsCAPDAL;
using Ajax;
using Newtonsoft.Json;
using System.Text;

public class Library_rptmasters : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected DropDownList ddlDept;

    #region Events
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Library_rptmasters));
        if (!IsPostBack)
        {
            HtmlGenericControl MasterBody = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (MasterBody != null)
            {
                MasterBody.Attributes.Add("onload", "_onBodyLoad()");
            }
            CAPAdminDAL objAdmin = new CAPAdminDAL();
            DataTable dt = objAdmin.GetDepartments(0);
            // Inserted at index 0, "-All-" becomes the default selection, with value 0.
            DataRow dr = dt.NewRow();
            dr["DepartmentId"] = 0;
            dr["DepartmentName"] = "-All-";
            dt.Rows.InsertAt(dr, 0);
            ddlDept.DataTextField = "DepartmentName";
            ddlDept.DataValueField = "DepartmentId";
            ddlDept.DataSource = dt;
            ddlDept.DataBind();
            // The dropdown starts hidden through an inline style and reruns the report when its
            // selection changes.
            ddlDept.Style.Add("display", "none");
            ddlDept.Attributes.Add("onchange", "_showReport()");
        }
    }
    #endregion

    #region AjaxMethods
    /// <summary>
    /// Codes other than "T" go to ShowMasterReport as one char. char.Parse throws FormatException
    /// unless the string has exactly one character: "A" works, but "AB" or "" throws. deptId is
    /// used only for the titles report.
    /// </summary>
    [AjaxMethod]
    public string ShowReport(string reportFor, int deptId)
    {
        StringBuilder sb = new StringBuilder();
        CAPEmpDAL objEmp = new CAPEmpDAL();
        DataTable dt=null;
        if (reportFor != "T")
        {
            dt = objEmp.ShowMasterReport(char.Parse(reportFor));
        }
        else
        {
            dt = objEmp.ShowMasterTitles(deptId);
        }
        if (dt != null)
        {
            // The heading stays empty for codes other than A, P, S and T.
            string reportTitle="";
            if(reportFor=="A")
            {
                reportTitle="AUTHORS LIST";
            }
            else if(reportFor=="P")
            {
                reportTitle="PUBLISHERS LIST";
            }
            else if(reportFor=="S")
            {
                reportTitle="SUPPLIERS LIST";
            }
            else if(reportFor=="T")
            {
                reportTitle="TITLES LIST";
            }
            sb.Append("<div id='tblReport' style='background-color:White'>");
            sb.Append(General.ReportHead(reportTitle));
            sb.Append("<table width='95%' cellspacing='0' cellpadding='2'>");
            sb.Append("<tr class='reportHeading2WithBackground'>");
            sb.Append("<td class='headcellBorder'>Sl.No</td>");
            sb.Append("<td class='headcellBorder' align='left'>Name</td>");
            if (reportFor == "T")
            {
                sb.Append("<td class='headcellBorder' align='center'>No.of<br/>Volumes</td>");
            }
            sb.Append("</tr>");
            // Serial numbers start at 1 and rise by one for each row.
            int i = 1;
            foreach (DataRow dr in dt.Rows)
            {
                sb.Append("<tr>");
                sb.Append("<td class='cellBorder'> " + i + "</td>");
                sb.Append("<td class='cellBorder' align='left'>"+HttpUtility.HtmlEncode(dr["HeadName"].ToString())+"</td>");
                if (reportFor == "T")
                {
                    // A volume count becomes a clickable link only when it is not "0". The link
                    // passes the titleid to showTitleDetails.
                    sb.Append("<td class='cellBorder' align='center'><span class='spanLink' "+ (dr["noofvoulmes"].ToString() !="0" ?" onclick='showTitleDetails("+dr["titleid"].ToString()+")'":"") +"><b>"+ dr["noofvoulmes"].ToString() +"</span></b></td>");
                }
                sb.Append("</tr>");
                i++;
            }
            sb.Append("</table>");
            sb.Append("</div><br/>"+General.AppendUtilityButtons(true, ""));
        }
        else
        {
            // A null table is taken to mean the query failed.
            sb.Append("<span class='style24'>Sorry, database error !</span>");
        }
        return sb.ToString();
    }

    [AjaxMethod]
    public string ShowTitleDetails(int titleid)
    {
        CAPEmpDAL objEmp = new CAPEmpDAL();
       // Json.NET serializes whatever the data layer returns, and the client parses the result.
       return JsonConvert.SerializeObject(objEmp.ShowAccNosByTitle(titleid));
    }
    #endregion
}
