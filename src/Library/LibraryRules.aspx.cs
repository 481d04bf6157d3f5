/*
 * Serves the library rules page and its Ajax calls, which read the borrowing limits and fine
 * settings through CAPEmpDAL and write fine settings back. GetLibraryRules returns a DataSet whose
 * first table holds one row per user type and whose second table holds a single settings row.
 * GetRulesAndFines turns both tables into HTML for the page, and UpdateFines writes a
 * comma-separated list of edited fine values back alongside settings it re-reads from that same
 * second table.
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

public partial class LibraryRules : System.Web.UI.Page
{
    /// <summary>
    /// Each Ajax method assigns a new CAPEmpDAL here before use, so no data-access state carries
    /// over between calls.
    /// </summary>
    CAPEmpDAL objEmp;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Registration and the body onload hook run only on the first GET and are not repeated
            // on postbacks.
            Utility.RegisterTypeForAjax(typeof(LibraryRules));
            HtmlGenericControl MasterBody = (HtmlGenericControl)Master.FindControl("MasterBody");
            // The master page's body tag has the client FillRules function added as its onload
            // handler.
            MasterBody.Attributes.Add("onload", "FillRules()");
        }
    }

    [AjaxMethod]
    public string  GetRulesAndFines(bool AllowEdit)
    {
        StringBuilder strHtml = new StringBuilder();
        objEmp = new CAPEmpDAL();
        DataSet ds = objEmp.GetLibraryRules();
        if (ds != null)
        {
            // Any rows in table 0 produce the Books Limit table. With no rows, that table and its
            // Edit button are left out, but the fines section is still built.
            int cnt = ds.Tables[0].Rows.Count;
            DataRow dr;
            if (cnt > 0)
            {
                strHtml.Append("<table width='100%' cellpadding='2' cellspacing='0' border='0' id='tblBooksLimit'><tr align='left' class='subMainHead'><td colspan='4'>Books Limit</td></tr>");
                strHtml.Append("<tr align='left' class='gvHeaderStyle'><td>User Type</td><td  style='width:25%' align='right'>Issue Books</td><td align='right' style='width:25%'>Reference Books</td><td align='right' style='width:25%'>Book Bank</td></tr>");
                for (int i = 0; i < cnt; i++)
                {
                    dr = ds.Tables[0].Rows[i];
                    // Only the code "S" is labelled Student and shows a book bank count. Every
                    // other user type code is labelled Employee and gets an empty book bank cell.
                    if (dr["UserType"].ToString() == "S")
                        strHtml.Append("<tr align='left'><td>Student</td><td align='right'>" + dr["GenTickets"].ToString() + "</td><td align='right'>" + dr["RefTickets"].ToString() + "</td><td align='right'>" + dr["BookBankTickets"].ToString() + "</td></tr>");
                    else
                        strHtml.Append("<tr align='left'><td>Employee</td><td align='right'>" + dr["GenTickets"].ToString() + "</td><td align='right'>" + dr["RefTickets"].ToString() + "</td><td></td></tr>");
                }
                // The Edit button is rendered hidden when AllowEdit is false. The Cancel button
                // always starts hidden.
                strHtml.Append("<tr><td colspan='2' align='right'><input type='button' value='Edit' class='buttonStyle' onclick='OnEditClick(this)'  style='display:" + (AllowEdit ? "block" : "none") + "'/></td><td colspan='2'><input type='button' class='buttonStyle' id='btnCancel1' style='display:none'  value='Cancel' onclick='OnRulesCancelClick()'/></td></tr></table>");
            }
            cnt = ds.Tables[1].Rows.Count;
            if (cnt > 0)
            {
                // Only the first row of table 1 is read, and any further rows are ignored.
                dr = ds.Tables[1].Rows[0];
                strHtml.Append("<br/><table width='100%' cellpadding='2' cellspacing='0' border='0' id='tblFines'><tr align='left' class='subMainHead'><td colspan='3'>Library Fines</td></tr>");
                strHtml.Append("<tr align='left'><td align='right' style='width:55%'>No Of Renewals</td><td style='width:3%'>:</td><td >" + dr["NoOfRenewals"].ToString()+ "</td></tr>");
                strHtml.Append("<tr align='left'><td align='right'>Lending Period</td><td>:</td><td>" + dr["LendingPeriod"].ToString() + " Days</td></tr>");
                strHtml.Append("<tr align='left'><td align='right'>First Fine Period</td><td>:</td><td>" + dr["FinePeriod1"].ToString() + " Days</td></tr>");
                strHtml.Append("<tr align='left'><td align='right'>First Period Fine</td><td>:</td><td>" + dr["Period1Fine"].ToString() + "</td></tr>");
                strHtml.Append("<tr align='left'><td align='right'>Second Fine Period</td><td>:</td><td>" + dr["FinePeriod2"].ToString() + " Days</td></tr>");
                strHtml.Append("<tr align='left'><td align='right'>Second Period Fine</td><td>:</td><td>" + dr["Period2Fine"].ToString() + "</td></tr>");
                // The third period row has no text label; its left cell shows the FinePeriod3
                // value followed by "Days".
                strHtml.Append("<tr align='left'><td align='right'>" + dr["FinePeriod3"].ToString() + " Days</td><td>:</td><td>" + dr["Period3Fine"].ToString() + "</td></tr>");
                strHtml.Append("<tr align='left'><td align='right'>Book Bank Lending Period</td><td>:</td><td>" + dr["BookBankLendingPeriod"].ToString() + " Days</td></tr>");
                strHtml.Append("<tr align='left'><td align='right'>Fine To Book Bank</td><td>:</td><td>" + dr["BookBankFine"].ToString() + "</td></tr>");
                strHtml.Append("<tr align='left'><td align='right'>Replacement Charges</td><td>:</td><td>" + dr["ReplacementCharges"].ToString() + "</td></tr>");
                strHtml.Append("<tr><td colspan='2' align='right'><input type='button' class='buttonStyle' value='Edit' onclick='OnFinesEditClick(this)' style='display:" + (AllowEdit ? "block" : "none") + "'/></td><td align='left'><input type='button' class='buttonStyle' value='Cancel' id='fineCanc' onclick='OnFinesCancelClick()' style='display:none'/></td></tr></table>");
            }
        }
        return strHtml.ToString();
    }

    [AjaxMethod]
    public string UpdateRules(int SGen, int SRef, int BookBank, int EGen, int ERef)
    {
        objEmp = new CAPEmpDAL();
        return string.Empty;
    }

    [AjaxMethod]
    public string UpdateFines(string AllVals)
    {
        // With no UserId in session, this message is returned in place of the data-access result
        // and nothing is parsed or written.
        if (HttpContext.Current.Session["UserId"] == null)
            return "Your session has expired; sign in again";
        // Drops the last character, expecting a trailing separator. For example,
        // "3,14,7,1,30,2,60,5,15,200," becomes ten values. An empty AllVals makes Substring throw
        // ArgumentOutOfRangeException.
        string Vals = AllVals.Substring(0, AllVals.Length - 1);
        // Any empty or non-numeric item makes Convert.ToInt32 throw FormatException, and fewer
        // than ten items makes the indexing below throw.
        int[] nVals = Array.ConvertAll<string, int>(Vals.Split(','), Convert.ToInt32);

        objEmp = new CAPEmpDAL();
        // Re-reads the stored settings row so the welfare, TS and NTS lending and exclude-Sundays
        // values, which this call does not receive, are passed back unchanged.
        DataRow kept = objEmp.GetLibraryRules().Tables[1].Rows[0];
        // The values are passed in order 0 to 6, then index 9, then 7 and 8, so the client's list
        // order differs from the parameter order at those three positions.
        return objEmp.UpdateLibraryFines(nVals[0],nVals[1],nVals[2],nVals[3],nVals[4],nVals[5],nVals[6], nVals[9], nVals[7], nVals[8], Convert.ToInt32(kept["WelfareLendingPeriod"]), Convert.ToInt32(kept["WelfareFine"]), Convert.ToInt32(kept["TSLendingPeriod"]), Convert.ToInt32(kept["NTSLendingPeriod"]), Convert.ToBoolean(kept["excludesundays"]));
    }
}
