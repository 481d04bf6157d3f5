/*
 * Runs the journal back-volumes page: a first load fills the subject and journal-title list
 * controls, and Ajax methods list, save and delete back volumes through CAPEmpDAL. ShowBackVolumes
 * renders every volume as an HTML table whose rows carry the SubjectId, TitleId, coverage letter
 * and SerialNo needed by the client edit and delete handlers. SaveBackVolume chooses insert or
 * update from the serial number, and DeleteVolume removes one volume by serial number.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NsCAPDAL;
using System.Text;
using Ajax;

public partial class Library_backvolumes : System.Web.UI.Page
{
    /// <summary>
    /// Each method creates its own CAPEmpDAL instance in this field before using it.
    /// </summary>
    CAPEmpDAL objEmp;

    /// <summary>
    /// Only on the first request does this register the Ajax proxy, hook the body onload handler
    /// and bind both lists.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            Utility.RegisterTypeForAjax(typeof(Library_backvolumes));

            HtmlGenericControl MasterBody = (HtmlGenericControl)Master.FindControl("MasterBody");
            MasterBody.Attributes.Add("onload", "_onBodyLoad()");

            objEmp = new CAPEmpDAL();
            DataTable dt = objEmp.GetLibrarySubjects();
            lstSubject.DataTextField = "SubjectName";
            lstSubject.DataValueField = "SubjectId";
            lstSubject.DataSource = dt;
            lstSubject.DataBind();

            dt = objEmp.GetJournalTitles("");
            lstTitle.DataTextField = "JournalName";
            lstTitle.DataValueField = "JournalId";
            lstTitle.DataSource = dt;
            lstTitle.DataBind();
        }
    }

    [AjaxMethod]
    public string ShowBackVolumes()
    {
        StringBuilder strHtml = new StringBuilder();
        objEmp = new CAPEmpDAL();
        DataTable dt = objEmp.GetBackVolumes();
        // When the result is null or empty, an empty string is returned rather than an empty
        // table.
        if (dt != null && dt.Rows.Count > 0)
        {
            strHtml.Append("<table width='100%' class='popupTable' cellpadding='2' cellspacing='0' id='tblVolumes'>");
            strHtml.Append("<tr class='gvHeaderStyle'>");
            strHtml.Append("<td>Vol.No</td>");
            strHtml.Append("<td>Title</td>");
            strHtml.Append("<td>Acc.No</td>");
            strHtml.Append("<td>Journal Period</td>");
            strHtml.Append("<td>From Issue</td>");
            strHtml.Append("<td>To Issue</td>");
            strHtml.Append("<td>Coverage</td>");
            strHtml.Append("<td>Vol.Type</td>");
            strHtml.Append("<td></td><td></td>");
            strHtml.Append("</tr>");
            // row starts at 1 and grows once per data row, so it is the row's 1-based position
            // below the header. It is passed to the edit handler together with SerialNo.
            int row = 1; string strPeriod;
            foreach (DataRow dr in dt.Rows)
            {
                strPeriod = string.Empty;
                // FromPeriod is checked for DBNull, while ToPeriod is checked via ToString, which
                // gives an empty string for DBNull. If only ToPeriod is set, the text starts with
                // " - ".
                if (dr["FromPeriod"] != DBNull.Value)
                    strPeriod = Convert.ToDateTime(dr["FromPeriod"]).ToString("dd/MM/yyyy");
                if (dr["ToPeriod"].ToString() != string.Empty)
                    strPeriod = strPeriod + " - " + Convert.ToDateTime(dr["ToPeriod"]).ToString("dd/MM/yyyy");

                strHtml.Append("<tr>");
                strHtml.Append("<td align='left' name='" + dr["SubjectId"].ToString() + "'>" + HttpUtility.HtmlEncode(dr["VolumeNo"].ToString()) + "</td>");
                strHtml.Append("<td align='left' name='" + dr["TitleId"].ToString() + "'>" + HttpUtility.HtmlEncode(dr["Title"].ToString()) + "</td>");
                strHtml.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["AccNo"].ToString()) + "</td>");
                strHtml.Append("<td align='left'> " + strPeriod + "</td>");
                strHtml.Append("<td align='left' align='center' >" + dr["IssueFrom"].ToString() + "</td>");
                strHtml.Append("<td align='left' align='center'>" + dr["IssueTo"].ToString() + "</td>");
                // The name attribute keeps Coverage's first character for the client. An empty
                // Coverage makes Substring throw ArgumentOutOfRangeException.
                strHtml.Append("<td align='left' name='" + dr["Coverage"].ToString().Substring(0, 1) + "'>" + dr["Coverage"].ToString() + "</td>");
                strHtml.Append("<td align='left'>" + dr["VolumeType"].ToString() + "</td>");
                strHtml.Append("<td align='center'><div class='editimage' title='edit' onclick=\"onEditVolumeClick(" + row + "," + dr["SerialNo"].ToString() + ")\"></div></td>");
                strHtml.Append("<td align='center'><div class='deleteimage' title='delete' onclick=\"onDeleteVolumeClick(" + dr["SerialNo"].ToString() + ")\"></div></td>");
                strHtml.Append("</tr>");
                row++;
            }
            strHtml.Append("</table>");
        }
        return strHtml.ToString();
    }

    [AjaxMethod]
    public string SaveBackVolume(int serialNo, string volNo, int titleId, int subjectId, string accNo, string periodFrom, string periodTo, int fromIssue, int toIssue, string coverage, string volumeType)
    {
        // A serialNo of 0 or below means a new record ('I'), and any positive value means an
        // update of that serial ('U').
        char action = 'I';
        if (serialNo > 0)
            action = 'U';

        // Dates are converted by General.DateConversion only when present, so an empty string is
        // passed through unchanged.
        if (periodFrom != string.Empty)
            periodFrom = General.DateConversion(periodFrom);
        if (periodTo != string.Empty)
            periodTo = General.DateConversion(periodTo);

        objEmp = new CAPEmpDAL();
        // Coverage and volumeType must each be exactly one character, or char.Parse throws.
        return objEmp.SaveBackVolume(action, serialNo, volNo, titleId, subjectId, accNo, periodFrom, periodTo, fromIssue, toIssue, char.Parse(coverage), char.Parse(volumeType));
    }

    /// <summary>
    /// The return value is whatever string DeleteBackVolume gives for the given serial number.
    /// </summary>
    [AjaxMethod]
    public string DeleteVolume(int serialNo)
    {
        objEmp = new CAPEmpDAL();
        return objEmp.DeleteBackVolume(serialNo);
    }
}
