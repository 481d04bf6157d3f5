/*
 * Serves a supplier-management page whose browser script calls three server methods over Ajax: one
 * builds the supplier list as an HTML fragment, one saves a supplier and one deletes a supplier.
 * Page_Load registers the page type for these calls and sets the client start-up script on the
 * master page's body. All data access goes through the one CAPEmpDAL held by the page instance.
 * Save and delete return a message instead of calling the data layer when the session has no
 * UserId.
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

public class BooksSuppliers : System.Web.UI.Page
{
    NsCAPDAL.CAPEmpDAL empDal = new NsCAPDAL.CAPEmpDAL();

    protected void Page_Load(object sender, EventArgs e)
    {
        // Registering the type is what lets the browser script call the methods marked AjaxMethod.
        Ajax.Utility.RegisterTypeForAjax(typeof(BooksSuppliers));
        HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
        body.Attributes.Add("onload", "_onBodyLoad()");
    }

    [Ajax.AjaxMethod()]
    public string getBookSupplDtes(bool AllowEdit, bool AllowDelete, string SupplierFor)
    {
        StringBuilder sb = new StringBuilder();
        // Convert.ToChar needs SupplierFor to be exactly one character; an empty or longer string
        // throws FormatException before any data is read.
        DataTable dtSupplDtls = empDal.GetBooksSuppliersList(Convert.ToChar(SupplierFor));

        // The New Supplier button is emitted whether or not any suppliers exist, so a supplier can
        // be added to an empty list.
        sb.Append("<table width='96%'' cellpadding='2' cellspacing='0'><tr align='left'><td><input type='button' id='btnNew' class='newbuttonStyle' value='New Supplier' onclick='OnNewClick(this)' /></td></tr></table>");
        if (dtSupplDtls.Rows.Count > 0)
        {
            sb.Append("<table id='tblSuppliers' width='96%'' cellpadding='2' cellspacing='0' class='popupTable'><tr align='left' class='gvHeaderStyle'>");
            sb.Append("<th>Supplier Name</th><th>Address</th><th>Phone No</th><th>Email Id</th><th>Contact Person</th><th>Supplier For</td><th></th><th></th></tr>");

            foreach (DataRow row in dtSupplDtls.Rows)
            {
                sb.Append("<tr align='left'><td>" + HttpUtility.HtmlEncode(row["SupplierName"].ToString().Trim()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(row["Address"].ToString().Trim()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(row["Phone"].ToString().Trim()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(row["EmailId"].ToString().Trim()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(row["ContactPerson"].ToString().Trim()) + "</td>");
                sb.Append("<td>");
                // Turns the stored one-letter code into a label: B Book, J Journal, M Magazine, T
                // Both; any other value leaves the cell empty.
                switch (row["SupplierFor"].ToString())
                {
                    case "B":
                        sb.Append("Book");
                        break;
                    case "J":
                        sb.Append("Journal");
                        break;
                    case "M":
                        sb.Append("Magazine");
                        break;
                    case "T":
                        sb.Append("Both");
                        break;
                }
                
                sb.Append("</td>");
                // The edit handler receives the supplier id and its MagazineType code. When
                // AllowEdit is false the icon is still written but hidden with display:none, so
                // the flag only controls visibility.
                sb.Append("<td><div class='editimage' title='edit' onclick=\"OnEditClick(this," + row["SupplierId"].ToString() + ",'"+row["MagazineType"].ToString()+"')\" style='display:" + ((AllowEdit) ? "block" : "none") + "'></div></td>");
                sb.Append("<td><div class='deleteimage' title='delete' onclick='OnDelClick(" + row["SupplierId"].ToString() + ")' style='display:" + ((AllowDelete) ? "block" : "none") + "'></div></td></tr>");
            }

            sb.Append("</table>");

        }
        else
        {
            sb.Append("<span class='subMainHead'>No Suppliers</span>");
        }
        return sb.ToString();
    }

    [Ajax.AjaxMethod()]
    public string insertUpdtSupplier(int suppId, string suppName, string address, string Phone, string emailId, string contPer,string SupplierFor,string MagazineType)
    {
        // The expiry notice travels back as the same string result that carries the data layer's
        // message.
        if (HttpContext.Current.Session["UserId"] == null)
            return "Your session has expired; sign in again";
        suppName = General.ToProperCase(suppName);
        // Both code arguments must be single characters, or Convert.ToChar throws. The data
        // layer's returned string goes straight back to the client as the result.
        return empDal.InsertUpdateBooksSupplier(suppId, suppName, address, Phone, emailId, contPer,Convert.ToChar(SupplierFor),Convert.ToChar(MagazineType));
    }


    [Ajax.AjaxMethod()]
    public string DelSupplier(int SupplId)
    {
        if (HttpContext.Current.Session["UserId"] == null)
            return "Your session has expired; sign in again";
        return empDal.DeleteBooksSupplier(SupplId);
    }
}
