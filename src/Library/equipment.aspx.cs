/*
 * Server side of the library equipment page. Page_Load exposes the class to Ajax calls, which the
 * browser uses to save, delete and list equipment through CAPEmpDAL. ShowEquipments returns the
 * whole list as an HTML table whose hidden cells carry each record's stored values. Save and
 * delete need a UserId in session and return the data layer's message string.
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
public class Library_equipment : System.Web.UI.Page
{
    CAPEmpDAL objEmp;
    protected void Page_Load(object sender, EventArgs e)
    {
        Ajax.Utility.RegisterTypeForAjax(typeof(Library_equipment));
        if (!IsPostBack)
        {
            HtmlGenericControl MasterBody = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (MasterBody != null)
            {
                MasterBody.Attributes.Add("onload", "_onBodyLoad()");
            }
        }
    }
    [Ajax.AjaxMethod]
    public string SaveLibEquipment(int EquipId, string Description, string EquipSpec, string Supplier, string SupplierNo, string DeptInvNo, string InstallDate, string Remarks, bool InUse)
    {
        // Both writing methods stop here with a message, instead of reaching the database, when no
        // UserId is in session.
        if (HttpContext.Current.Session["UserId"] == null)
            return "Your session has expired; sign in again";
        // An empty install date is passed on as empty; any other value is converted by
        // General.DateConversion first.
        if (InstallDate != "")
        {
            InstallDate = General.DateConversion(InstallDate);
        }
        objEmp = new CAPEmpDAL();
        // The data layer takes InUse before Remarks and InstallDate last, an order different from
        // this method's parameters.
        return objEmp.SaveLibraryEquipment(EquipId, Description, EquipSpec, Supplier, SupplierNo, DeptInvNo, InUse, Remarks, InstallDate);
    }
    [Ajax.AjaxMethod]
    public string DeleteLibEquipment(int EquipId)
    {
        if (HttpContext.Current.Session["UserId"] == null)
            return "Your session has expired; sign in again";
        objEmp = new CAPEmpDAL();
        return objEmp.DeleteLibraryEquipment(EquipId);
    }
    [Ajax.AjaxMethod]
    public string ShowEquipments(bool AllowEdit, bool AllowDelete)
    {
        StringBuilder sbHTML = new StringBuilder();
        objEmp = new CAPEmpDAL();
        DataTable dtEquip = objEmp.GetLibraryEquipments();
        // A null table yields an empty string rather than an empty table.
        if (dtEquip != null)
        {
            sbHTML.Append("<table width='100%' id='tblEquipments' cellspacing='0' cellpadding='2' class='popupTable'>");
            sbHTML.Append("<tr class='gvHeaderStyle' align='left'>");
            // The hidden first column holds EquipmentId. Each of the twelve header cells lines up
            // with one cell of every data row, hidden cells included.
            sbHTML.Append("<td style='display:none'></td>");
            sbHTML.Append("<td>Sl.No</td>");
            sbHTML.Append("<td>Description</td>");
            sbHTML.Append("<td>Specification</td>");
            sbHTML.Append("<td>Supplier</td>");
            sbHTML.Append("<td >Supplier.SlNo</td>");
            sbHTML.Append("<td>Dept.Invent.No</td>");
            sbHTML.Append("<td style='display:none'>Install On</td>");
            sbHTML.Append("<td style='display:none'>In Use</td>");
            sbHTML.Append("<td style='display:none'>Remarks</td>");
            sbHTML.Append("<td></td><td></td>");
            sbHTML.Append("</tr>");
            int i = 1;
            foreach (DataRow drEquip in dtEquip.Rows)
            {
                sbHTML.Append("<tr align='left'>");
                sbHTML.Append("<td style='display:none'>" + drEquip["EquipmentId"].ToString() + "</td>");
                sbHTML.Append("<td>" + i + "</td>");
                sbHTML.Append("<td>" + HttpUtility.HtmlEncode(drEquip["EquipDescription"].ToString()) + "</td>");
                sbHTML.Append("<td>" + HttpUtility.HtmlEncode(drEquip["Specification"].ToString()) + "</td>");
                sbHTML.Append("<td>" + HttpUtility.HtmlEncode(drEquip["Supplier"].ToString()) + "</td>");
                sbHTML.Append("<td>" + HttpUtility.HtmlEncode(drEquip["SupplierNo"].ToString()) + "</td>");
                sbHTML.Append("<td>" + HttpUtility.HtmlEncode(drEquip["DeptInventryNo"].ToString()) + "</td>");
                sbHTML.Append("<td style='display:none'>" + drEquip["InstDate"].ToString() + "</td>");
                // A boolean column prints as "True" or "False", so only true gives Yes; false or
                // an empty value gives No.
                sbHTML.Append("<td style='display:none'>" + ((drEquip["InUse"].ToString().ToLower() == "true") ? "Yes" : "No") + "</td>");
                sbHTML.Append("<td style='display:none'>" + HttpUtility.HtmlEncode(drEquip["Remarks"].ToString()) + "</td>");
                // Edit passes the 1-based serial i, which equals the row's index in tblEquipments
                // because the header is row 0. Delete passes the EquipmentId itself.
                sbHTML.Append("<td align='center'>" + ((AllowEdit) ? "<div class='editimage' onclick='_onEditClick(" + i + ")'></div>" : "") + "</td>");
                sbHTML.Append("<td align='center'>" + ((AllowDelete) ? "<div class='deleteimage' onclick='_onDeleteClick(" + drEquip["EquipmentId"].ToString() + ")'></div>" : "") + "</td>");
                sbHTML.Append("</tr>");
                i++;
            }
            sbHTML.Append("</table>");
        }

        return sbHTML.ToString();
    }
}
