/*
 * Serves a library catalogue search page whose client script calls the methods marked
 * [Ajax.AjaxMethod] and inserts the HTML fragments they return. Page_Load registers the class with
 * the Ajax library and, on first load, hooks _onBodyLoad into the master page body. Each Ajax
 * method creates a fresh CAPEmpDAL, runs one query and appends markup to a StringBuilder. Book
 * searches go SearchResults, then ShowDetails1 through _showDetails1, then ShowDetails2 through
 * _showDetails2; journals go SearchJournal then ShowJournalDetails; projects go SearchProjects
 * then ShowProjectDetails. Paged lists send every page at once in divs div1..divN, and client-side
 * PageNavigation switches between them.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml.Linq;
using System.Text;
using NsCAPDAL;

public partial class Library_opac : System.Web.UI.Page
{
    /// <summary>
    /// Data-access object shared by the Ajax methods; every method reassigns it to a new instance
    /// before its query, so no value carries over from one call to the next.
    /// </summary>
    CAPEmpDAL objEmp;

    /// <summary>
    /// Runs on every request, postbacks included, so the Ajax registration below happens each time
    /// while the body hook is added only on the first load.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registers this page type with the Ajax library so client script can call the Ajax
        // methods below; without it the page gets no client-side proxies for them.
        Ajax.Utility.RegisterTypeForAjax(typeof(Library_opac));
        if (!IsPostBack)
        {
            // Finds the master page's body element by ID; the null check lets the page load under
            // a master that has no such control, in which case _onBodyLoad is not wired.
            HtmlGenericControl MasterBody = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (MasterBody != null)
            {
                MasterBody.Attributes.Add("onload", "_onBodyLoad()");
            }
        }
    }

    /// <summary>
    /// Runs a title search and returns a paged HTML table of titles, 15 rows per page, with a pager
    /// when there is more than one page; returns an empty string when the query yields null and a
    /// "No data found" span when it yields no rows.
    /// </summary>
    [Ajax.AjaxMethod]
    public string SearchResults(string SearchBy, string SWord)
    {
        StringBuilder sb = new StringBuilder();
        objEmp = new CAPEmpDAL();
        // Convert.ToChar(string) takes a string of exactly one character, so SearchBy must be a
        // single letter or the call throws before any query runs.
        DataTable dt = objEmp.OPACSearch(Convert.ToChar(SearchBy), SWord);
        if (dt != null)
        {
            int totalRows = dt.Rows.Count;
            if (totalRows > 0)
            {
                int start = 0;
                double pSize = 15;
                // pSize is a double, so the division is floating-point and the ceiling rounds a
                // partial page up: 31 rows / 15.0 = 2.07, which gives 3 pages; with integer
                // division the last partial page would be lost.
                int noOfPages = Convert.ToInt16(Math.Ceiling(totalRows / pSize));
                sb.Append("<table width='90%' cellspacing='0' cellpadding='2'>");
                sb.Append("<tr><td colspan='4'>");
                // Every page becomes a div with id div1, div2 and so on; only div1 is visible at
                // first, and the others start hidden for the client pager to reveal.
                for (int p = 1; p <= noOfPages; p++)
                {
                    if (p == 1)
                        sb.Append("<div id='div1'>");
                    else
                        sb.Append("<div id='div" + p.ToString() + "' style='display:none'>");
                    
                    sb.Append("<table width='100%' cellspacing='1' cellpadding='2' style='background-color:Gray'>");
                    sb.Append("<tr align='left' class='gvHeaderStyle'><td style='width:5%'>Sl.No</td><td style='width:80%'>Title</td><td align='left'>Call.No</td></tr>");

                    // start is not reset per page, so row numbering runs on across pages; the
                    // start < totalRows guard stops the last page short, e.g. 31 rows put only row
                    // 31 on page 3.
                    for (int i = 0; i < pSize; i++)
                    {
                        if (start < totalRows)
                        {
                            int srl = start + 1;
                            DataRow dr = dt.Rows[start];
                            // OPACChecked must hold a boolean-convertible value; a true value
                            // colours the title link purple here, as the Details link does in
                            // ShowDetails1.
                            bool opac = Convert.ToBoolean(dr["OPACChecked"]);
                            sb.Append("<tr style='background-color:White' class='reportData1'><td>" + srl + "</td>");                            
                            // TitleId goes into the _showDetails1 call unquoted as a number. The
                            // search word is passed back only for SearchBy "N", first escaped as a
                            // JavaScript string and then attribute-encoded because it sits inside
                            // a double-quoted onclick attribute; the title text is HTML-encoded
                            // for display.
                            sb.Append("<td align='left'><span title='view details' class='spanLink'  onclick=\"_showDetails1(" + dr["TitleId"].ToString() + ",this,'" + (SearchBy == "N" ? HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(SWord)) : "") + "')\" " + (opac ? "style='color:Purple'" : "") + " >" + HttpUtility.HtmlEncode(dr["Title"].ToString()) + "</span>");                           
                            sb.Append("</td><td align='left'>" + dr["CallNo"].ToString() + "</td></tr>");
                            start++;
                        }
                    }
                    sb.Append("</table></div>");
                }
                sb.Append("</td></tr>");
                // The pager is added only for two or more pages. Previous starts disabled because
                // page 1 is showing; the links and dropdown call PageNavigation with 2, 1 and 0
                // respectively, and the dropdown lists pages 1..noOfPages.
                if (noOfPages > 1)
                {
                    sb.Append("<tr class='gvHeaderStyle'><td style='width:10%'><a href='#' id='aPrv' class='spanLink' disabled='disabled'  onclick='PageNavigation(2,this)' >Previous</a></td>");
                    sb.Append("<td style='width:10%' ><a href='#' id='aNext' class='spanLink' onclick='PageNavigation(1,this)'>Next</a></td>");
                    sb.Append("<td style='width:60%' align='center'><input type='button' value='Search' class='buttonStyle' onclick='_showSearch()'/></td>");
                    sb.Append("<td align='right' style='width:20%'><b>Page</b>&nbsp;&nbsp;<select id='ddlPages' style='width:25%' onchange='PageNavigation(0,this)'>");
                    for (int n = 1; n <= noOfPages; n++)
                    {
                        sb.Append("<option value='" + n.ToString() + "'>" + n.ToString() + "</option>");
                    }
                    sb.Append("</select></td></tr>");

                }
                else
                {
                    // A single page needs no pager, so only the Search button spanning all four
                    // columns is added.
                    sb.Append("<tr><td colspan='4' align='center' class='gvHeaderStyle'><input type='button' value='Search' class='buttonStyle' onclick='_showSearch()'/></td></tr>");
                }
                sb.Append("</table>");
            }
            else
            {
                // Zero rows give a plain message with no table or buttons.
                sb.Append("<span class='style24'>No data found</span>");
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Lists the rows returned for one title and accno, numbered from 1, each with a Details link
    /// to the next level; returns an empty string when the query yields null, and an empty table
    /// still gets headers and buttons.
    /// </summary>
    [Ajax.AjaxMethod]
    public string ShowDetails1(int TitleId, string accno)
    {
        StringBuilder sb = new StringBuilder();
        objEmp = new CAPEmpDAL();
        DataTable dt = objEmp.OPACSearch(TitleId, accno);
        if (dt != null)
        {
            sb.Append("<table width='90%' cellspacing='1' cellpadding='2' style='background-color:Gray'>");
            sb.Append("<tr class='gvHeaderStyle'><td style='width:5%'>Sl.No</td>");
            sb.Append("<td style='width:10%' align='left'>Edition</td><td align='left' style='width:10%'>Volume</td>");
            sb.Append("<td style='width:10%' align='left'>Year</td><td align='left' style='width:10%'>Total Pages</td>");
            sb.Append("<td style='width:20%' align='left'>Publisher</td><td style='width:20%' align='left'>Author</td><td></td>");
            sb.Append("</tr>");

            int srl = 1;
            foreach (DataRow dr in dt.Rows)
            {
                sb.Append("<tr style='background-color:White' class='reportData1'>");
                sb.Append("<td align='left'>" + srl + "</td>");
                sb.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["Edition"].ToString()) + "</td>");
                sb.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["Volume"].ToString()) + "</td>");
                // A stored 0 for Year, and for NoOfPages below, is shown as a blank cell instead
                // of the number.
                sb.Append("<td align='left'>" + (dr["Year"].ToString() == "0" ? "" : dr["Year"].ToString()) + "</td>");
                sb.Append("<td align='left'>" + (dr["NoOfPages"].ToString() == "0" ? "" : dr["NoOfPages"].ToString()) + "</td>");
                sb.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["PublisherName"].ToString()) + "</td>");
                sb.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["AuthorName"].ToString()) + "</td>");
                bool opac = Convert.ToBoolean(dr["OPACChecked"]);
                // The Details link hands SlNo, the same TitleId and the encoded accno to
                // _showDetails2, matching the three arguments ShowDetails2 takes; OPACChecked
                // again turns the link purple.
                sb.Append("<td><span class='spanLink' onclick=\"_showDetails2(" + dr["SlNo"].ToString() + "," + TitleId + ",this,'" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(accno)) + "')\" " + (opac ? "style='color:Purple'" : "") + ">Details</span></td>");
                sb.Append("</tr>");
                srl = srl + 1;
            }
            // Back passes 1 to _onClickBack; ShowDetails2 passes 2.
            sb.Append("<tr class='gvHeaderStyle' ><td colspan='4' align='right'><input type='button' value='Back' class='buttonStyle' onclick='_onClickBack(1)'></td>");
            sb.Append("<td colspan='4' align='left'><input type='button' value='Search' class='buttonStyle' onclick='_showSearch()'/></td>");
            sb.Append("</tr>");
            sb.Append("</table>");
        }
        return sb.ToString();
    }

    /// <summary>
    /// Builds the full record for one item: title and subject, bill data, and the item's accession
    /// numbers sorted into issued, available, reference, other and DL groups. Returns an empty
    /// string when the query yields null.
    /// </summary>
    [Ajax.AjaxMethod]
    public string ShowDetails2(int SlNo, int TitleId, string accno)
    {
        StringBuilder sb = new StringBuilder();
        objEmp = new CAPEmpDAL();
        DataSet ds = objEmp.OPACSearch(SlNo, TitleId, accno);
        if (ds != null)
        {
            // The DataSet must hold at least four tables in this fixed order, title, bill,
            // accessions and issue, and the title and bill tables must each have a row 0, or
            // indexing throws.
            DataTable dtTitle = ds.Tables[0];
            DataTable dtBill = ds.Tables[1];
            DataTable dtAccNos = ds.Tables[2];
            DataTable dtIssue = ds.Tables[3];

            sb.Append("<table width='90%'  cellspacing='1' cellpadding='2' style='background-color:Gray'>");
            sb.Append("<tr class='gvHeaderStyle'><td colspan='4'>" + HttpUtility.HtmlEncode(dtTitle.Rows[0]["Title"].ToString()) + "</td></tr>");
            sb.Append("<tr class='reportHeading1' style='background-color:White'>");
            sb.Append("<td align='right' style='width:15%'>Subject</td>");
            sb.Append("<td align='left' style='width:34%'>" + HttpUtility.HtmlEncode(dtTitle.Rows[0]["SubjectName"].ToString()) + "</td>");
            sb.Append("<td align='right' style='width:15%'></td>");
            sb.Append("<td align='left' style='width:34%'></td>");
            sb.Append("</tr>");

            // One builder per group of accessions; each entry ends with a separator that is
            // trimmed when the row is written out.
            StringBuilder sbAccNos = new StringBuilder();
            StringBuilder sbAccNosInCirculation = new StringBuilder();
            StringBuilder sbAvailableAccNos = new StringBuilder();
            StringBuilder sbReferenceAccNos = new StringBuilder();
            StringBuilder sbAccnosInDL = new StringBuilder();
            StringBuilder sbLostDamagedDetails = new StringBuilder();
            int SCSTCount = 0;
            // Each accession falls into at most one group, decided by the order of the checks
            // below and their continue statements. For example, status 'I' with IssueStatus "Y" is
            // issued, status 'I' without it on a non-reference copy is available, and status 'A'
            // on type 'R' is reference.
            foreach (DataRow dr in dtAccNos.Rows)
            {
                string accessionNo = dr["AccNo"].ToString();
                char bookStatus = Convert.ToChar(dr["bookstatus"]);
                char bookType = Convert.ToChar(dr["booktype"]);
                // Every accession goes into the full list whatever group it later joins.
                sbAccNos.Append(accessionNo + ", ");
                // SCSTCount counts type 'S' copies from the accession rows, while Total Accessions
                // comes from the bill's NoOfCopies, so the two figures come from different tables.
                if (bookType == 'S') SCSTCount++;
                if (bookStatus == 'I' || bookStatus == 'D')
                {
                    if (dr["IssueStatus"].ToString() == "Y")
                    {
                        // Looks up the accession in the issue table; single quotes are doubled to
                        // fit DataTable filter-expression syntax. No match adds a link to
                        // _showIssueDetails under Books Issued; a match lists it under DL, with
                        // the first match's DepartmentName as tooltip.
                        DataRow[] drs = dtIssue.Select("AccNo='" + accessionNo.Replace("'", "''") + "'");
                        if (drs.Length == 0)
                        {
                            sbAccNosInCirculation.Append("<span class='spanLink' onclick=\"_showIssueDetails('" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(accessionNo)) + "')\">" + HttpUtility.HtmlEncode(accessionNo) + "</span>, ");
                        }
                        else
                        {
                            sbAccnosInDL.Append("<span class='spanLink' title='" + drs[0]["DepartmentName"].ToString() + "'>" + accessionNo + "</span>,");
                        }
                        // Skips the remaining checks so an issued copy is not also counted as
                        // available or reference.
                        continue;
                    }
                }
                // Non-reference copies with status A, I, S or P count as available; 'I' reaches
                // here only when IssueStatus was not "Y".
                if (bookType != 'R' && (bookStatus == 'A' || bookStatus == 'I' || bookStatus == 'S' || bookStatus == 'P'))
                {
                    sbAvailableAccNos.Append(accessionNo + ", ");
                    continue;
                }
                // Any remaining type 'R' copy is listed as reference whatever its status,
                // including B, L, W, M and X.
                if (bookType == 'R')
                {
                    sbReferenceAccNos.Append(accessionNo + ", ");
                    continue;
                }
                // Binding, lost, withdrawn, damaged and xerox statuses go to the Other cell, each
                // with its label in brackets.
                if (bookStatus == 'B' || bookStatus == 'L' || bookStatus == 'W' || bookStatus == 'M' || bookStatus == 'X')
                {
                    if (bookStatus == 'B') sbLostDamagedDetails.Append(accessionNo + "(Binding)");
                    else if (bookStatus == 'L') sbLostDamagedDetails.Append(accessionNo + "(Lost)");
                    else if (bookStatus == 'W') sbLostDamagedDetails.Append(accessionNo + "(Withdrawl)");
                    else if (bookStatus == 'M') sbLostDamagedDetails.Append(accessionNo + "(Damaged)");
                    else if (bookStatus == 'X') sbLostDamagedDetails.Append(accessionNo + "(Xerox)");
                    sbLostDamagedDetails.Append(", ");
                    continue;
                }
                // Only a 'D' copy that was neither issued nor reference reaches here; any other
                // unmatched status appears only in the full accession list.
                if (bookStatus == 'D')
                {
                    sbAccnosInDL.Append(accessionNo + ", ");
                }
            }
            // Bill fields come from the first bill row alone.
            DataRow drBill = dtBill.Rows[0];

            sb.Append("<tr class='reportHeading1' style='background-color:White'>");
            sb.Append("<td align='right'>Bill.No</td><td align='left'>" + drBill["InvoiceNo"].ToString() + "</td>");
            sb.Append("<td align='right'>Bill.Date</td><td align='left'>" + drBill["BillDate"].ToString() + "</td>");
            sb.Append("</tr>");

            sb.Append("<tr class='reportHeading1' style='background-color:White'>");
            sb.Append("<td align='right'>Cost</td><td align='left'>" + drBill["Cost"].ToString() + " " + drBill["Currency"].ToString() + "</td>");
            sb.Append("<td align='right'>Source</td><td align='left'>" + HttpUtility.HtmlEncode(drBill["SupplierName"].ToString()) + "</td>");
            sb.Append("</tr>");

            sb.Append("<tr class='reportHeading1' style='background-color:White'>");
            sb.Append("<td align='right'>Total Accessions</td><td align='left'>" + drBill["NoOfCopies"].ToString() + "</td>");
            sb.Append("<td align='right'>Accessions of SC/ST</td><td align='left'>" + SCSTCount + "</td>");
            sb.Append("</tr>");

            sb.Append("<tr class='reportHeading1' style='background-color:White'>");
            // Trim removes the trailing space and TrimEnd the trailing comma, e.g. "12, 15, "
            // becomes "12, 15"; an empty builder gives an empty cell.
            sb.Append("<td align='right' valign='top'>Accessionnos</td><td align='left' colspan='3'>" + sbAccNos.ToString().Trim().TrimEnd(',') + "</td>");
            sb.Append("</tr>");

            sb.Append("<tr class='reportHeading1' style='background-color:White'>");
            sb.Append("<td align='right'>Books Issued</td><td align='left'>" + sbAccNosInCirculation.ToString().Trim().TrimEnd(',') + "</td>");
            sb.Append("<td align='right' valign='top'>Books Available</td><td align='left'>" + sbAvailableAccNos.ToString().Trim().TrimEnd(',') + "</td>");
            sb.Append("</tr>");

            sb.Append("<tr class='reportHeading1' style='background-color:White'>");
            sb.Append("<td align='right'>Reference Books</td><td align='left'><span style='color:red'>" + sbReferenceAccNos.ToString().Trim().TrimEnd(',') + "</span></td>");
            sb.Append("<td align='right'>Other</td><td align='left'>" + sbLostDamagedDetails.ToString().Trim().TrimEnd(',') + "</td>");
            sb.Append("</tr>");

            sb.Append("<tr class='reportHeading1' style='background-color:White'>");
            sb.Append("<td align='right'>Accessions in DL </td><td colspan='3' align='left'>" + sbAccnosInDL.ToString().Trim().TrimEnd(',') + "</td>");
            sb.Append("</tr>");
            sb.Append("<tr class='reportHeading1' style='background-color:White'><td align='right'>Enclose Type</td><td align='left'>" + drBill["EncloseItem"].ToString() + "</td>");
            sb.Append("<td align='right'>No.Of Enclosers</td><td align='left'>" + drBill["NoOfItems"].ToString() + "</td>");
            sb.Append("</tr>");
            sb.Append("<tr class='reportHeading1' style='background-color:White'><td align='right'>Total Pages</td><td align='left'>" + drBill["NoOfPages"].ToString() + "</td><td colspan='2'></td></tr>");
            sb.Append("<tr class='reportHeading1' style='background-color:White'><td colspan='4'>&nbsp;</td></tr>");
            sb.Append("<tr class='gvHeaderStyle'>");
            // Back passes 2 to _onClickBack, one level deeper than the ShowDetails1 table.
            sb.Append("<td colspan='2' align='right'><input type='button' value='Back' class='buttonStyle' onclick='_onClickBack(2)'/></td>");
            sb.Append("<td colspan='2' align='left'><input type='button' value='Search' class='buttonStyle' onclick='_showSearch()'/></td>");
            sb.Append("</tr>");
            sb.Append("</table>");
        }
        return sb.ToString();
    }

    /// <summary>
    /// Journal search using the same paging scheme as SearchResults, 15 rows per page in div1..divN
    /// with the same pager, but with one Title column linking to _showJournalDetails.
    /// </summary>
    [Ajax.AjaxMethod]
    public string SearchJournal(string EntryType, string SWord, string Coverage)
    {
        StringBuilder sb = new StringBuilder();
        objEmp = new CAPEmpDAL();
        // Coverage must be a single character for Convert.ToChar; EntryType is passed to the query
        // unchanged.
        DataTable dt = objEmp.OPACSearchForJournal(EntryType, SWord, Convert.ToChar(Coverage));

        if (dt != null)
        {
            int totalRows = dt.Rows.Count;
            if (totalRows > 0)
            {
                int start = 0;
                double pSize = 15;
                // Same page count as SearchResults, e.g. 16 rows / 15.0 rounds up to 2 pages.
                int noOfPages = Convert.ToInt16(Math.Ceiling(totalRows / pSize));
                sb.Append("<table width='90%' cellspacing='2' cellpadding='2'>");
                sb.Append("<tr><td colspan='4'>");
                for (int p = 1; p <= noOfPages; p++)
                {
                    if (p == 1)
                        sb.Append("<div id='div1'>");
                    else
                        sb.Append("<div id='div" + p.ToString() + "' style='display:none'>");
                    sb.Append("<table width='100%' cellspacing='1' cellpadding='2' style='background-color:Gray'>");
                    sb.Append("<tr align='left' class='reportHeading1' style='background-color:White'><td style='width:5%'>Sl.No</td><td style='width:80%'>Title</td></tr>");

                    for (int i = 0; i < pSize; i++)
                    {
                        if (start < totalRows)
                        {
                            int srl = start + 1;
                            DataRow dr = dt.Rows[start];
                            sb.Append("<tr style='background-color:White' class='reportData1'><td>" + srl + "</td>");
                            // The journal name goes to the client twice: JavaScript-escaped and
                            // attribute-encoded as the second _showJournalDetails argument, and
                            // HTML-encoded as the visible link text.
                            sb.Append("<td align='left'><a href='#' title='view details' onclick=\"_showJournalDetails(" + dr["JournalId"].ToString() + ",'" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(dr["JournalName"].ToString())) + "')\" style='text-decoration:none'>" + HttpUtility.HtmlEncode(dr["JournalName"].ToString()) + "</a>");
                            sb.Append("</td></tr>");
                            start++;
                        }
                    }
                    sb.Append("</table></div>");
                }
                sb.Append("</td></tr>");
                // Pager markup uses the same element IDs and PageNavigation codes as
                // SearchResults, so the same client script drives both lists.
                if (noOfPages > 1)
                {
                    sb.Append("<tr class='gvHeaderStyle'><td style='width:10%'><a href='#' id='aPrv' class='spanLink' disabled='disabled'  onclick='PageNavigation(2,this)' >Previous</a></td>");
                    sb.Append("<td style='width:10%' ><a href='#' id='aNext' class='spanLink' onclick='PageNavigation(1,this)'>Next</a></td>");
                    sb.Append("<td style='width:60%' align='center'><input type='button' value='Search' class='buttonStyle' onclick='_showSearch()'/></td>");
                    sb.Append("<td align='right' style='width:20%'><b>Page</b>&nbsp;&nbsp;<select id='ddlPages' style='width:25%' onchange='PageNavigation(0,this)'>");
                    for (int n = 1; n <= noOfPages; n++)
                    {
                        sb.Append("<option value='" + n.ToString() + "'>" + n.ToString() + "</option>");
                    }
                    sb.Append("</select></td></tr>");

                }
                else
                {
                    sb.Append("<tr><td colspan='4' align='center'><input type='button' value='Search' class='buttonStyle' onclick='_showSearch()'/></td></tr>");
                }
                sb.Append("</table>");
            }
            else
            {
                sb.Append("<span class='style24'>No data found</span>");
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Lists the subscription rows for one journal, numbered from 1, between a fixed header and a
    /// Back/Search footer; unlike the other detail methods it does not check the table for null
    /// before looping.
    /// </summary>
    [Ajax.AjaxMethod]
    public string ShowJournalDetails(int JournalId, string EntryType, string Coverage, string Journal)
    {
        StringBuilder sb = new StringBuilder();
        objEmp = new CAPEmpDAL();
        // Coverage is converted to a char here too, so it must be exactly one character long.
        DataTable dt = objEmp.OPACSearchJournalDetails(JournalId, EntryType, Convert.ToChar(Coverage));
        sb.Append("<table width='90%' style='background-color:Gray' cellspacing='1' cellpadding='2'>");
        sb.Append("<tr  class='gvHeaderStyle'><td style='width:5%'>Sl.No</td>");
        sb.Append("<td style='width:15%' align='left'>Entry Type</td><td style='width:10%' align='left'>Frequency</td><td style='width:25%' align='left'>Department</td><td style='width:10%' align='left'>Subscription From</td>");
        sb.Append("<td style='width:10%' align='left'>Subscription To</td><td style='width:15%' align='right'>Price</td><td style='width:10%' align='left'>Cheque.No</td></tr>");

        int srl = 1;
        foreach (DataRow dr in dt.Rows)
        {
            sb.Append("<tr style='background-color:White' class='reportData1'>");
            sb.Append("<td>" + srl + "</td>");
            // The label follows EntryType, not the row: "JL" shows Journal and any other value
            // shows Magazine.
            sb.Append("<td align='left'>" + (EntryType == "JL" ? "Journal" : "Magazine") + "</td>");
            sb.Append("<td align='left'>" + dr["Periodicity"].ToString() + "</td>");
            sb.Append("<td align='left'>" + dr["DepartmentName"].ToString() + "</td>");
            sb.Append("<td align='left'>" + dr["SubFrom"].ToString() + "</td>");
            sb.Append("<td align='left'>" + dr["SubTo"].ToString() + "</td>");
            sb.Append("<td align='right'>" + dr["Amount"].ToString() + " " + dr["Currency"].ToString() + "</td>");
            sb.Append("<td align='left'>" + dr["ChequeNo"].ToString() + "</td>");
            sb.Append("</tr>");
            srl = srl + 1;
        }
        sb.Append("<tr class='gvHeaderStyle' >");
        // Back passes 1 to _onClickBack, as from the book list.
        sb.Append("<td colspan='4' align='right'><input type='button' value='Back' class='buttonStyle' onclick='_onClickBack(1)'/></td>");
        sb.Append("<td colspan='5' align='left'><input type='button' value='Search' class='buttonStyle' onclick='_showSearch()'/></td>");
        sb.Append("</tr>");
        sb.Append("</table>");
        return sb.ToString();
    }

    /// <summary>
    /// Project search returning every match in one unpaged table inside div1, or a "No data found
    /// !" span when there are no rows.
    /// </summary>
    [Ajax.AjaxMethod]
    public string SearchProjects(string searchString)
    {
        StringBuilder sb = new StringBuilder();
        objEmp = new CAPEmpDAL();
        DataTable dt = objEmp.ProjectSearch(searchString);
        if (dt.Rows.Count > 0)
        {
            sb.Append("<div id='div1'><table width='90%' cellspacing='0' cellpadding='2' style='background-color:Gray'>");
            sb.Append("<tr class='gvHeaderStyle' align='left'><td style='width:5%'>S.No</td>");
            sb.Append("<td style='width:35%'>Title</td><td style='width:10%'>Batch</td>");
            sb.Append("<td style='width:20%'>Course, Branch</td><td style='width:25%'>Guide</td><td></td>");
            sb.Append("</tr>");
            int i = 1;
            foreach (DataRow dr in dt.Rows)
            {
                sb.Append("<tr style='background-color:White' align='left' class='reportData1'>");
                sb.Append("<td>" + i + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["ProjectName"].ToString()) + "</td>");
                sb.Append("<td>" + dr["Batch"].ToString() + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["CourseName"].ToString()));
                // Branch is appended only when non-empty; a DBNull value converts to an empty
                // string, so a null branch is left out too and no stray comma appears.
                if (dr["Branch"].ToString() != "")
                {
                    sb.Append(", " + HttpUtility.HtmlEncode(dr["Branch"].ToString()));
                }
                sb.Append("</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["EmployeeName"].ToString()) + "</td>");
                // AbsFile and ReportFile become the first two arguments of _showProjectDetails,
                // and ProjectId is carried in the span's title attribute.
                sb.Append("<td><span class='spanLink' onclick=\"_showProjectDetails('" + dr["AbsFile"].ToString() + "','" + dr["ReportFile"].ToString() + "',this)\" title='" + dr["ProjectId"].ToString() + "'>Details</span></td>");
                sb.Append("</tr>");
                i = i + 1;
            }
            // In this list the Back button calls _showSearch and returns straight to the search
            // form.
            sb.Append("<tr class='gvHeaderStyle'><td colspan='6' align='center'><input type='button' value='Back' class='buttonStyle' onclick='_showSearch()'/></td></tr>");
            sb.Append("</table></div>");
        }
        else
        {
            sb.Append("<span class='style24'>No data found !</span>");
        }
        return sb.ToString();
    }

    /// <summary>
    /// Shows the students on one project, plus download links for its abstract and report; the
    /// header text comes from the caller's arguments, not from the query. Returns an empty string
    /// when the query yields null.
    /// </summary>
    [Ajax.AjaxMethod]
    public string ShowProjectDetails(int projectId, string projectTitle, int batch, string courseBranch, string absFileExt, string reportFileExt)
    {
        StringBuilder sb = new StringBuilder();
        objEmp = new CAPEmpDAL();
        DataTable dt = objEmp.GetProjectDetails(projectId);
        if (dt != null)
        {
            sb.Append("<table width='90%' style='background-color:Gray' id='tblPDetails'>");
            sb.Append("<tr class='gvHeaderStyle'><td colspan='5' align='center'>" + HttpUtility.HtmlEncode(projectTitle) + "(" + batch + ")<br/>" + HttpUtility.HtmlEncode(courseBranch) + "</td></tr>");
            sb.Append("<tr align='left' style='background-color:White' class='reportHeading1'>");
            sb.Append("<td style='width:5%'>S.No</td><td style='width:15%'>Roll.No</td>");
            sb.Append("<td style='width:40%'>Student Name</td><td style='width:15%'>Mobile.No</td><td>Email</td>");
            sb.Append("</tr>");
            // The download row appears only if at least one of the two extensions is non-empty.
            if (absFileExt != "" || reportFileExt != "")
            {
                sb.Append("<tr style='background-color:White' class='reportData1'>");
                sb.Append("<td colspan='5' align='center'>");
                if (absFileExt != "")
                {
                    // Only the extension of absFileExt is used, joined to a name built from
                    // projectId, e.g. projectId 42 and "summary.pdf" link to
                    // ../ProjectAbstracts/abstract_42.pdf; the " | " separator is added only when
                    // a report link follows.
                    sb.Append("<a href='../ProjectAbstracts/abstract_" + projectId + HttpUtility.HtmlAttributeEncode(System.IO.Path.GetExtension(absFileExt)) + "' target='_blank'><img src='../Images/download.jpg' border='0' title='download'/></a><label class='style24'>Abstract File</label>" + (reportFileExt != "" ? "&nbsp;|&nbsp;" : ""));
                }
                if (reportFileExt != "")
                {
                    // The report link is built the same way, e.g. projectId 42 and "final.docx"
                    // give ../ProjectReports/PR42.docx.
                    sb.Append("<a href='../ProjectReports/PR" + projectId + HttpUtility.HtmlAttributeEncode(System.IO.Path.GetExtension(reportFileExt)) + "' target='_blank'><img src='../Images/download.jpg' border='0' title='download'/></a><label class='style24'>Project Report</label>");
                }
                sb.Append("</td>");
                sb.Append("</tr>");
            }
            // Students are numbered from 1 in query order, with each field HTML-encoded.
            int i = 1;
            foreach (DataRow dr in dt.Rows)
            {
                sb.Append("<tr style='background-color:White' class='reportData1' align='left'>");
                sb.Append("<td>" + i + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["RollNo"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["StudentName"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["MobileNo"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["EmailId"].ToString()) + "</td>");
                sb.Append("</tr>");
                i = i + 1;
            }
            // Back passes 1 to _onClickBack; Search sits in the same cell.
            sb.Append("<tr class='gvHeaderStyle'><td colspan='5' align='center'><input type='button' value='Back' class='buttonStyle' onclick='_onClickBack(1)'/>");
            sb.Append("<input type='button' value='Search' class='buttonStyle'  onclick='_showSearch()'/></td></tr>");
            sb.Append("</table>");
        }
        return sb.ToString();
    }
}
