/*
 * Backs the journal subscription form: the first page load fills the periodicity, supplier,
 * department, publisher and entry-type lists, and Ajax methods then search titles and save, list
 * and delete subscriptions. Client script reads the grid that FillSubscriptions writes, including
 * hidden cells and tilde-joined fields, to fill the form for editing, and sends the values back
 * through SaveSubscription. Each Ajax method creates a new CAPEmpDAL in objEmp before calling it,
 * and save and delete return the data layer's string result unchanged.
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
using Ajax;
using System.Text;
using NsCAPDAL;

public partial class Library_subscription : System.Web.UI.Page
{
     /// <summary>
     /// Reassigned by each method before use; no method here relies on a value left by another
     /// call.
     /// </summary>
     CAPEmpDAL objEmp;

     protected void Page_Load(object sender, EventArgs e)
     {
         Utility.RegisterTypeForAjax(typeof(Library_subscription));

         // List binding happens only on the first request, so postbacks do not query and rebind
         // the lists again.
         if (!IsPostBack)
         {
             // The master page's body control, if found, gets an onload attribute that runs the
             // client function _onBodyLoad.
             HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
             if (body != null)
             {
                 body.Attributes.Add("onload", "_onBodyLoad()");
             }

             objEmp = new CAPEmpDAL();
             DataTable dt = objEmp.GetPeriodicities();
             DataRow dr;
             if (dt != null)
             {
                 // A placeholder row with value 0 is inserted at position 0, so the list opens on
                 // '- Select -' and 0 stands for no choice; the department and entry-type lists
                 // get the same treatment, while the supplier and publisher lists do not.
                 dr = dt.NewRow();
                 dr["SerialNo"] = 0;
                 dr["Periodicity"] = "- Select -";
                 dt.Rows.InsertAt(dr, 0);
                 ddlPeriodicity.DataTextField = "Periodicity";
                 ddlPeriodicity.DataValueField = "SerialNo";
                 ddlPeriodicity.DataSource = dt;
                 ddlPeriodicity.DataBind();
             }

             dt = objEmp.GetBooksSuppliersList('J');
             if (dt != null)
             {
                 lstSupplier.DataTextField = "SupplierName";
                 lstSupplier.DataValueField = "SupplierId";
                 lstSupplier.DataSource = dt;
                 lstSupplier.DataBind();
             }
             
             CAPAdminDAL objAdmin = new CAPAdminDAL();
             dt = objAdmin.GetDepartments(0);
             if (dt != null)
             {
                 dr = dt.NewRow();
                 dr["DepartmentId"] = 0;
                 dr["DepartmentName"] = "-Select-";
                 dt.Rows.InsertAt(dr, 0);
                 ddlDept.DataTextField = "DepartmentName";
                 ddlDept.DataValueField = "DepartmentId";
                 ddlDept.DataSource = dt;
                 ddlDept.DataBind();
             }

             dt = objEmp.SearchBookPublisher();
             if (dt != null)
             {
                 lstPublisher.DataTextField = "PublisherName";
                 lstPublisher.DataValueField = "PublisherId";
                 lstPublisher.DataSource = dt;
                 lstPublisher.DataBind();
             }
             dt = objEmp.ShowEntryTypes('J');
             dr = dt.NewRow();
             dr["EntryCode"] = 0;
             dr["EntryDescription"] = "-Select-";
             dt.Rows.InsertAt(dr, 0);
             ddlEntry.DataTextField = "EntryDescription";
             ddlEntry.DataValueField = "EntryCode";
             ddlEntry.DataSource = dt;
             ddlEntry.DataBind();
         }
     }

     //Method for showing journal titles list
     [Ajax.AjaxMethod()]
     public string FillTitles(string SearchWord)
     {
         StringBuilder sbData = new StringBuilder();
         // The select element is always returned, with id ddlTitles and five visible rows, so the
         // client can replace the list even when nothing matches.
         sbData.Append("<select id='ddlTitles' style='width:75%' size='5'>");
         // An empty search word skips the query and yields an empty list.
         if (SearchWord != "")
         {
             objEmp = new CAPEmpDAL();
             DataTable dt = objEmp.GetJournalTitles(SearchWord);
             foreach (DataRow dr in dt.Rows)
             {
                 // Option values are the raw JournalId, and names are HTML-encoded for display.
                 sbData.Append("<option value='" + dr["JournalId"].ToString() + "'>" + HttpUtility.HtmlEncode(dr["JournalName"].ToString()) + "</option>");
             }
         }
         sbData.Append("</select>");
         return sbData.ToString();
     }

     //Method for saving subscription
     [Ajax.AjaxMethod()]
     public string SaveSubscription(int _serialNo, int _titleId, string _title, int _periodicity, int _supplierId, string _fromPeriod, string _toPeriod, string _amount, string _entrytype, string _subno, int _publisherid, string _publishername, string _genortech, string _indorforeign, string _chqno, string _chqdate, int _deptid, string _suppliername, string _currency, string _payMode, string _mailingAddress, string _inFavourOf)
     {
         // Both period dates are reformatted by General.DateConversion before saving; the cheque
         // date is converted only when given, so an empty string passes through as empty.
         _fromPeriod = General.DateConversion(_fromPeriod);
         _toPeriod = General.DateConversion(_toPeriod);
         if (_chqdate != "")
             _chqdate = General.DateConversion(_chqdate);
         objEmp = new CAPEmpDAL();
         // Double.Parse and Convert.ToChar throw on an unparsable amount or on any code string not
         // exactly one character long. The DAL call takes arguments in a different order than this
         // method: the supplier name follows the amount, and in-favour-of comes before the mailing
         // address.
         return objEmp.SaveSubscription(_serialNo, _titleId, _title, _periodicity, _supplierId, _fromPeriod, _toPeriod, Double.Parse(_amount), _suppliername, _entrytype, _subno, _publisherid, _publishername, Convert.ToChar(_genortech), Convert.ToChar(_indorforeign), _chqno, _chqdate, _deptid,_currency,Convert.ToChar(_payMode), _inFavourOf,_mailingAddress);
     }

    //Method for showing journal subscriptions list
     [Ajax.AjaxMethod()]
     public string FillSubscriptions(string subType)
     {
        StringBuilder sbData = new StringBuilder();
         objEmp = new CAPEmpDAL();
         DataTable dt = objEmp.GetSubscriptions(Convert.ToChar(subType));
         if (dt != null)
         {
             sbData.Append("<table width='95%' cellspacing='0' cellpadding='2' class='popupTable' id='tblSubscriptions'>");
             sbData.Append("<tr class='gvHeaderStyle'><td style='width:5%'>Sl.No</td><td align='left' style='width:40%'>Journal/Magazine</td>");
             sbData.Append("<td style='width:10%'>From</td><td style='width:10%'>To</td><td style='width:10%' align='right'>Amount</td>");
             sbData.Append("<td>S.Date</td><td style='width:10%'></td><td></td><td style='display:none'>SerialNo</td>");
             sbData.Append("<td style='display:none'>Periodicity</td><td style='display:none'></td><td style='display:none'>Supplierid</td>");
             sbData.Append("<td style='display:none'></td></tr>");
             // iCnt is the 1-based row position; the edit handler receives this position, while
             // the delete handler receives the SerialNo key.
             int iCnt = 1;
             foreach (DataRow dr in dt.Rows)
             {
                 sbData.Append("<tr><td>" + iCnt + "</td>");
                 sbData.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["JournalName"].ToString()) + "</td>");
                 sbData.Append("<td>" + dr["FromPeriod"].ToString() + "</td>");
                 sbData.Append("<td>" + dr["ToPeriod"].ToString() + "</td>");
                 sbData.Append("<td align='right'><span>" + dr["Amount"].ToString() + "</span><span>" + dr["Currency"].ToString() + "</span></td>");
                 sbData.Append("<td>" + dr["DOS"].ToString() + "</td>");
                 sbData.Append("<td><div class='editimage' onclick='_onEditClick(" + iCnt + ")'></div></td>");
                 sbData.Append("<td><div class='deleteimage' onclick='_onDeleteClick(" + dr["SerialNo"].ToString() + ")'></div></td>");
                 // Hidden cells carry SerialNo, Periodicity and SupplierId for the client to read
                 // back.
                 sbData.Append("<td style='display:none'>" + dr["SerialNo"].ToString() + "</td>");
                 sbData.Append("<td style='display:none'>" + dr["Periodicity"].ToString() + "</td>");
                 sbData.Append("<td style='display:none'>" + dr["SupplierId"].ToString() + "</td>");
                 // The last hidden cell packs more fields: its title attribute holds
                 // PayMode~MailingAddress~InFavourOf, attribute-encoded as a whole, and its text
                 // holds
                 // EntryType~SubscriptionNo~PublisherId~GenOrTech~IndOrForeign~ChequeNo~ChequeDate~DepartmentId.
                 sbData.Append("<td style='display:none' title=\"" + HttpUtility.HtmlAttributeEncode(dr["PayMode"].ToString() + "~" + dr["MailingAddress"].ToString() + "~" + dr["InFavourOf"].ToString()) + "\">");
                 sbData.Append(dr["EntryType"].ToString() + "~");
                 sbData.Append(HttpUtility.HtmlEncode(dr["SubscriptionNo"].ToString()) + "~");
                 sbData.Append(dr["PublisherId"].ToString() + "~");
                 sbData.Append(dr["GenOrTech"].ToString() + "~");
                 sbData.Append(dr["IndOrForeign"].ToString() + "~");
                 // A missing cheque number writes '-' for both cheque number and date, keeping
                 // eight tilde-separated fields, e.g. entry 2, number 15, publisher 4, codes A and
                 // B, no cheque and department 7 give '2~15~4~A~B~-~-~7'.
                 if (dr["ChequeNo"] != DBNull.Value)
                 {
                     sbData.Append(HttpUtility.HtmlEncode(dr["ChequeNo"].ToString()) + "~" + dr["ChequeDate"].ToString() + "~");
                 }
                 else
                 {
                     sbData.Append("-~-~");
                 }
                 sbData.Append(dr["DepartmentId"].ToString());
                 sbData.Append("</td>");
                 sbData.Append("</tr>");
                 iCnt = iCnt + 1;
             }
             sbData.Append("</table>");
             // With no rows the finished table is discarded and replaced by a message, so the
             // client gets either a grid or text.
             if (dt.Rows.Count == 0)
             {
                 sbData = new StringBuilder();
                 sbData.Append("<span class='style24'>No subscriptions !</span>");
             }
         }
         else
         {
             // Null from the data layer gives this message instead of a table.
             sbData.Append("<span class='style24'>Database error !</span>");
         }
         return sbData.ToString();
     }

     [Ajax.AjaxMethod()]
     public string DeleteSubscription(int SerialNo)
     {
         // Deletes by SerialNo, the same key the grid puts in its delete links, and returns the
         // data layer's string result.
         objEmp = new CAPEmpDAL();
         return objEmp.DeleteSubscription(SerialNo);
     }
}
