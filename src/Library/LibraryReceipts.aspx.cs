/*
 * Serves a library goods-receipt page through Ajax methods that return HTML fragments or a result
 * string to the browser. Page_Load registers the class with the Ajax library and sets the master
 * page body's onload script. The client first gets a purchase-order list from getPOddl, then the
 * lines of the chosen order from getPODetails, and finally posts the checked quantities to
 * saveReceipt. Every method queries through the one CAPEmpDAL field, and no other state is kept
 * between calls.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using NsCAPDAL;
using System.Text;
using Ajax;

public partial class LibraryReceipts : System.Web.UI.Page
{
    /// <summary>
    /// Created once per page object and shared by all three Ajax methods for their queries.
    /// </summary>
    CAPEmpDAL empdal = new CAPEmpDAL();
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(LibraryReceipts));
        // If the master page has no control with this id, body is null and the next line throws a
        // NullReferenceException.
        HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
        body.Attributes.Add("onload", "getPODdl()");
      

    }
     [AjaxMethod]
    public string getPOddl()
    {
        StringBuilder sb = new StringBuilder();
        StringBuilder sbDate = new StringBuilder();
        DataTable dt = empdal.GetLibraryPOList();
        // Two selects are built in step: the visible list carries POId as each option value, and a
        // hidden list holds PODate at the same index, so a row's date can be found by the selected
        // index.
        sb.Append("<select id='ddlPO' size='4' style='width:98%' onclick='OnPOClick(this)'>");        
        sbDate.Append("<select id='ddlPODates' style='display:none'>");
        foreach (DataRow dr in dt.Rows)
        {
            sb.Append("<option value='" + dr["POId"].ToString() + "'>" + dr["PONumber"].ToString() + "</option>");
            sbDate.Append("<option>" + dr["PODate"].ToString() + "</option>");
        }

        sb.Append("</select>");
        sbDate.Append("</select>");
        // The hidden date list follows the visible list's closing tag, and both go back as a
        // single string.
        sb.Append(sbDate.ToString());
        return sb.ToString();
    }

    [AjaxMethod]
    public string getPODetails(int POId,bool AllowNew)
    {
        StringBuilder sb = new StringBuilder();
        DataTable dt = empdal.GetLibraryPODetails(POId);
        // An order with no lines returns only a message paragraph, with no table and no Save
        // button.
        if (dt.Rows.Count > 0)
        {
            sb.Append("<table cellpadding='2' id='tblPODets' width='100%' cellspacing='0' class='popupTable'><tr class='gvHeaderStyle'><td style='width:4%'><input type='checkbox' /></td><td style='width:20%'>Title</td><td style='width:15%'>AuthorName</td>");
            sb.Append("<td style='width:15%'>PublisherName</td><td style='width:10%'>Unit Rate</td><td style='width:10%'>Volume</td><td style='width:10%'>Req.Qty</td><td style='width:10%'>Rec.Qty</td><td style='width:10%'>Recving.Qty</td></tr>");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                // The balance still to receive; for example, ReqQty 10 and RecQty 4 give 6, which
                // prefills the receiving box. A balance of 0 disables the row's checkbox.
                // int.Parse throws if either column is not an integer.
                int Bal = int.Parse(dr["ReqQty"].ToString()) - int.Parse(dr["RecQty"].ToString());
                string disable="";
                if (Bal == 0)
                {
                    disable = "disabled='disabled'";
                }
                sb.Append("<tr><td><input type='checkbox' " + disable + " onclick='enableTxtBxs(this)' /></td>");
                // Hidden cells carry TitleId, AuthorId and PublisherId in the same order as the
                // first three fields saveReceipt reads from each row.
                sb.Append("<td style='display:none'>" + dr["TitleId"].ToString() + "</td><td style='display:none'>" + dr["AuthorId"].ToString() + "</td><td style='display:none'>" + dr["PublisherId"].ToString() + "</td>");                
                sb.Append("<td>" + dr["Title"].ToString() + "</td><td>" + dr["AuthorName"].ToString() + "</td>");
                sb.Append("<td>" + dr["Publishername"].ToString() + "</td><td>" + dr["UnitRate"].ToString() +"</td>");
                sb.Append("<td>" + dr["Volume"].ToString() + "</td>");
                sb.Append("<td align='right'>" + dr["ReqQty"].ToString() + "</td><td align='right'>" + dr["RecQty"].ToString() + "</td>");
                // The box id is "rQty" plus the row index. The box starts disabled, and the row's
                // checkbox handler enableTxtBxs is what enables it.
                sb.Append("<td align='right'><input type='text' dir='rtl' id='rQty" + i + "' disabled='disabled' style='width:60%' value='" + Bal + "' /></td></tr>");

            }
            // When AllowNew is false the table still renders, but the Save button is disabled.
            sb.Append("<tr><td align='center' colspan='9'><input type='button' class='buttonStyle' value='Save' onclick='OnSaveReceipt()' "+ (AllowNew == false ? "disabled='disabled'" : "") + "/></td></tr>");
            sb.Append("</table>");
        }
        else
        {
            sb.Append("<p style='font-weight:bold;color:Blue'>No Data Found</p>");
        }

        return sb.ToString();
    }

     [AjaxMethod]
     public string saveReceipt(int POID,string PODate,string totTblData,string BillNo, int amount, int misCharges)
     {
         // Rows are separated by '|' and fields by '*', in the order
         // TitleId*AuthorId*PublisherId*Volume*RecQty. The loop stops one element short, so the
         // string must end with '|'. For example, "5*2*7*I*3|" splits into two parts, and only the
         // first becomes a row.
         string[] gvData = totTblData.Split('|');
         int ReceiptId = 0;
         DataTable dtTbl = new DataTable();
         // The column layout of the table handed to InsertLibraryReceipt; every row gets 0 in
         // ReceiptId.
         dtTbl.Columns.Add("ReceiptId", typeof(long));
         dtTbl.Columns.Add("TitleId", typeof(long));
         dtTbl.Columns.Add("AuthorId", typeof(long));
         dtTbl.Columns.Add("PublisherId", typeof(long));
         dtTbl.Columns.Add("Volume", typeof(string));
         dtTbl.Columns.Add("RecQty", typeof(long));
         for (var i = 0; i < gvData.Length - 1; i++)
         {
             string[] strRow = gvData[i].Split('*');
             DataRow dr = dtTbl.NewRow();
             dr["ReceiptId"] = ReceiptId;
             // A non-numeric id throws FormatException, and a row with fewer than five fields
             // throws IndexOutOfRangeException. Either way the insert is never reached.
             dr["TitleId"] = int.Parse(strRow[0]);
             dr["AuthorId"] = int.Parse(strRow[1]);
             dr["PublisherId"] = int.Parse(strRow[2]);
             dr["Volume"] = strRow[3];
             dr["RecQty"] = int.Parse(strRow[4]);
             dtTbl.Rows.Add(dr);

         }



         // PODate is converted by General.DateConversion before the insert, and whatever string
         // the data layer returns goes back to the client unchanged.
         return empdal.InsertLibraryReceipt(POID, General.DateConversion(PODate), dtTbl, BillNo, amount, misCharges);         
     
     }
}
