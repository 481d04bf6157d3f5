/*
 * Handles the library page that records receipt of a journal issue against an existing
 * subscription. On first load it fills the department and periodicity dropdowns and points both at
 * the client function _fillTitles. Three Ajax methods then serve the client script. FillTitles
 * returns a listbox of journal titles for a department and periodicity. SearchSubscription returns
 * an entry form built from the first matching subscription. SaveJournal sends the form's values to
 * the data layer. Each Ajax method creates its own CAPEmpDAL in objEmp, so no data layer state is
 * kept between calls.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Text;
using NsCAPDAL;

public partial class Library_journalnew : System.Web.UI.Page
{
    /// <summary>
    /// Reassigned at the start of every method that uses it, because each Ajax call arrives as a
    /// separate request on a fresh page instance.
    /// </summary>
    private CAPEmpDAL objEmp;

    #region PageLoad

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on postbacks as well as the first load, so the client proxies for the AjaxMethod
        // members are emitted every time the page renders.
        Ajax.Utility.RegisterTypeForAjax(typeof(Library_journalnew));
        if (!IsPostBack)
        {
            // If the master page has no MasterBody control, the body onload hook is skipped and
            // the rest of the setup still runs.
            HtmlGenericControl objBody = (HtmlGenericControl)this.Master.FindControl("MasterBody");
            if (objBody != null)
            {
                objBody.Attributes.Add("onload", "_onBodyLoad()");
            }

            CAPAdminDAL objAdmin = new CAPAdminDAL();
            DataTable dt; DataRow dr;
            dt = objAdmin.GetDepartments(0);
            if (dt != null)
            {
                // The placeholder row goes in at index 0, so "-Select-" with value 0 is the first
                // option; a value of 0 therefore means nothing has been chosen.
                dr = dt.NewRow();
                dr["DepartmentId"] = 0;
                dr["DepartmentName"] = "-Select-";
                dt.Rows.InsertAt(dr, 0);
                this.ddlDept.DataTextField = "DepartmentName";
                this.ddlDept.DataValueField = "DepartmentId";
                this.ddlDept.DataSource = dt;
                this.ddlDept.DataBind();
            }
            // Both dropdowns share this change handler, so changing either one triggers the same
            // client-side title refresh.
            ddlDept.Attributes.Add("onchange", "_fillTitles()");

            objEmp = new CAPEmpDAL();
            dt = objEmp.GetPeriodicities();
            if (dt != null)
            {
                dr = dt.NewRow();
                dr["SerialNo"] = 0;
                dr["Periodicity"] = "-Select-";
                dt.Rows.InsertAt(dr, 0);
                ddlPeriod.DataTextField = "Periodicity";
                ddlPeriod.DataValueField = "SerialNo";
                ddlPeriod.DataSource = dt;
                ddlPeriod.DataBind();
            }
            ddlPeriod.Attributes.Add("onchange", "_fillTitles()");
        }
    }

    #endregion


    [Ajax.AjaxMethod]
    public string SearchSubscription(int DepartmentId, int Periodicity, int TitleId, string DepartmentName, string Strperiodicity, string Title)
    {
        StringBuilder strBuilder = new StringBuilder();
        objEmp = new CAPEmpDAL();
        // A null table is reported as a data error, while an empty table is reported as no
        // subscriptions.
        DataTable dt = objEmp.GetSubscriptions(DepartmentId, Periodicity, TitleId);
        if (dt != null)
        {
            if (dt.Rows.Count > 0)
            {
                // Only the first row is used; if three subscriptions match, the details of the
                // other two are ignored.
                DataRow dr = dt.Rows[0];
                strBuilder.Append("<table width='100%' class='popupTable' id='tblDetails' cellspacing='0' cellpadding='2'>");
                // Department, title and periodicity come back as the display texts the client
                // sent, not from the query result, so they are HTML-encoded here.
                strBuilder.Append("<tr><td style='width:40%' align='right'>Department</td><td style='width:1%'>:</td><td align='left'>" + HttpUtility.HtmlEncode(DepartmentName) + "</td></tr>");
                strBuilder.Append("<tr><td align='right'>Entry Type</td><td>:</td><td align='left'>");
                strBuilder.Append(dr["EntryType"].ToString());
                strBuilder.Append("</td></tr>");
                strBuilder.Append("<tr><td align='right'>Title</td><td>:</td><td align='left'>" + HttpUtility.HtmlEncode(Title) + "</td></tr>");
                strBuilder.Append("<tr><td align='right'>Periodicity</td><td>:</td><td align='left'>" + HttpUtility.HtmlEncode(Strperiodicity) + "</td></tr>");
                // Both bounds use a month-abbreviation/four-digit-year format, and the first
                // format string also carries the literal " To " between them.
                strBuilder.Append("<tr><td align='right'>Period</td><td>:</td><td align='left'>" + Convert.ToDateTime(dr["FromPeriod"]).ToString("MMM/yyyy To ") + Convert.ToDateTime(dr["ToPeriod"]).ToString("MMM/yyyy") + "</td></tr>");
                strBuilder.Append("<tr><td align='right'>Magazine/Journal Date</td><td>:</td>");
                strBuilder.Append("<td align='left'>");
                // These input ids (txtJDate, txtVolume, txtSlNo, txtNos, txtCost, ddlCurrency,
                // txtRcvdBy, txtRDate) are the names the client-side save script must look up.
                strBuilder.Append("<input type='text' id='txtJDate' class='datePicker'  />");
                strBuilder.Append("</td>");
                strBuilder.Append("<tr><td align='right'>Volume</td><td>:</td><td align='left'><input type='text' id='txtVolume' /></td></tr>");
                strBuilder.Append("<tr><td align='right'>Serial Number</td><td>:</td><td align='left'><input type='text' id='txtSlNo' /></td></tr>");
                strBuilder.Append("<tr><td align='right'>Accessories</td><td>:</td>");
                strBuilder.Append("<td align='left'><div style='float:left'>");
                strBuilder.Append(General.LibraryJournalAccessories());
                // txtNos starts with the text "Nos", and _checkData runs on both focus and blur of
                // this box.
                strBuilder.Append("</div><div style='float:left'><input type='text' id='txtNos' value='Nos' onfocus=\"_checkData()\"  onblur=\"_checkData()\"/></div></td>");
                strBuilder.Append("<tr><td align='right'>Cost</td><td>:</td><td align='left'><input type='text' id='txtCost'/>");
                strBuilder.Append("<select id='ddlCurrency'><option value='Rs'>Rs</option>");
                // The pound option has no value attribute, so its value is its own text.
                strBuilder.Append("<option value='$'>$</option><option>&pound;</option>");
                strBuilder.Append("</select>");
                strBuilder.Append("</td></tr>");
                strBuilder.Append("<tr><td align='right'>Received By</td><td>:</td><td align='left'><input type='text' id='txtRcvdBy'/></td></tr>");

                strBuilder.Append("<tr><td align='right'>Received Date</td><td>:</td>");
                strBuilder.Append("<td align='left'>");
                strBuilder.Append("<input type='text' id='txtRDate' class='datePicker'/>");
                strBuilder.Append("</td></tr>");

                strBuilder.Append("<tr><td colspan='3'>&nbsp;</td></tr>");
                strBuilder.Append("<tr><td colspan='3' align='center'>");
                strBuilder.Append("<input type='button' value='Save' class='buttonStyle' onclick='_onSaveClick(0)' />");
                strBuilder.Append("</td></tr>");
                strBuilder.Append("<tr><td colspan='3'>");
                // Hidden span holding PublisherId, IndOrForeign, SupplierId, Entrycode and
                // SerialNo joined by '~' in that fixed order; any script that splits it depends on
                // this order.
                strBuilder.Append("<span id='spnData' style='display:none'>" + dr["PublisherId"].ToString() + "~" + dr["IndOrForeign"].ToString() + "~" + dr["SupplierId"].ToString() + "~" + dr["Entrycode"].ToString() + "~" + dr["SerialNo"].ToString() + "</span>");
                strBuilder.Append("</td></tr>");
                strBuilder.Append("</table>");
            }

            else
            {
                strBuilder.Append("<span class='style24'>No subscriptions !</span>");
            }
        }
        else
        {
            strBuilder.Append("<span class='style24'>Sorry, error while getting data !</span>");
        }

        return strBuilder.ToString();

    }

    [Ajax.AjaxMethod]
    public string SaveJournal(int SlNo, int DepartmentId, string EntryType, string Coverage, int Periodicity, string JournalDate, string Volume, string SerialNo, string ReceivedBy, int TitleId,int Publisher,int Supplier,string ReceivedDate,string Cost,string Accessories,int NoOfAccessories, int SubRefNo, string Currency)
    {
        // Both dates go through General.DateConversion before the insert, so the client must send
        // them in the form that method accepts.
        JournalDate = General.DateConversion(JournalDate);
        ReceivedDate = General.DateConversion(ReceivedDate);
        objEmp = new CAPEmpDAL();
        return objEmp.InsertJournal(SlNo, DepartmentId, EntryType, Convert.ToChar(Coverage), 1, Publisher, Supplier, Periodicity, JournalDate, Volume, SerialNo, ReceivedBy, TitleId, ReceivedDate, Convert.ToDouble(Cost), Accessories, NoOfAccessories, SubRefNo, Currency);
    }

    [Ajax.AjaxMethod]
    public string FillTitles(int deptId, int periodicity)
    {
        StringBuilder strBuilder = new StringBuilder();
        // A ten-row listbox; if the query returns null, an empty select element is still returned.
        strBuilder.Append("<select id='ddlTitle' size='10' style='width:95%'>");
        objEmp = new CAPEmpDAL();
        DataTable dt = objEmp.SearchJournalTitles(deptId, periodicity);
        if (dt != null)
        {
            foreach (DataRow dr in dt.Rows)
            {
                // Each option's value is the JournalId and its text is the JournalName.
                strBuilder.Append("<option value='" + dr["JournalId"].ToString() + "'>" + dr["JournalName"].ToString() + "</option>");
            }
        }
        strBuilder.Append("</select>");
        return strBuilder.ToString();
    }


}
