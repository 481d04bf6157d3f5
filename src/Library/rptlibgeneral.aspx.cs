/*
 * Builds the library summary reports and the circulation-record grid as HTML strings, which client
 * script fetches through Ajax-callable methods. Each report method creates a fresh CAPEmpDAL in
 * the shared objEmp field, asks it for a DataSet or DataTable, then walks the rows appending table
 * markup and running totals into a StringBuilder. The general and by-course reports render some
 * volume counts as clickable spans calling the client function showMissingDepartmentAccnos, whose
 * two arguments match the missingtype and deptid parameters of FillMissingDepartmentAccnos, which
 * lists the accession numbers behind such a count. The remaining methods pass single values to the
 * data layer and return its string result.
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
using Ajax;
using System.Text;

public partial class Library_rptlibgeneral : System.Web.UI.Page
{
    /// <summary>
    /// Data-access object shared by all methods of the instance; every Ajax method assigns a new
    /// CAPEmpDAL here before using it, so no value carries over between calls in this code.
    /// </summary>
    CAPEmpDAL objEmp;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registers this class with the Ajax library so the methods marked AjaxMethod can be
        // called from client script; it runs on every load, postbacks included.
        Utility.RegisterTypeForAjax(typeof(Library_rptlibgeneral));
    }
    //Method for loading library general report
    [Ajax.AjaxMethod()]
    public string GeneralLibraryReport()
    {
        // Stays empty when the data layer returns null, so the caller then receives an empty
        // string rather than an error message.
        StringBuilder sbData = new StringBuilder();
        objEmp = new CAPEmpDAL();
        DataSet ds = objEmp.GetLibraryGeneralReport();
        if (ds != null)
        {
            // Expects at least three tables: index 0 for books, 1 for journals and magazines, and
            // 2 (read further down) for the department breakdown; fewer tables make the indexer
            // throw.
            DataTable dt1 = ds.Tables[0];
            DataTable dt2 = ds.Tables[1];
            sbData.Append("<div id='tblReport' style='background-color:White'>");
            sbData.Append("<table width='98%' cellspacing='0' cellpadding='2' class='reportTable'>");
            sbData.Append("<tr><td>");
            sbData.Append(General.ReportHead("LIBRARY GENERAL REPORT"));
            sbData.Append("</td></tr>");
            sbData.Append("<tr><td align='center' valign='top'>");
            sbData.Append("<table width='80%' cellspacing='0' cellpadding='2'>");
            sbData.Append("<tr class='reportHeading2WithBackground'>");
            sbData.Append("<td align='left' colspan='3'>BOOKS</td>");
            sbData.Append("</tr>");
            sbData.Append("<tr class='reportHeading2WithBackground'><td align='left' style='width:60%'>Type</td><td align='right' style='width:15%'>No.OfTitles</td><td align='right'>No.OfBooks</td></tr>");
            // Running totals for the books section; each row's NoOfBooks and NoOfTitles go through
            // Convert.ToInt32, which throws on a DBNull value, so these columns must not come back
            // null.
            int totalBooks = 0;
            int totalTitles = 0;
            foreach (DataRow dr in dt1.Rows)
            {
                sbData.Append("<tr>");
                sbData.Append("<td align='left' class='cellBorder'>" + dr["EntryType"].ToString() + "</td>");
                sbData.Append("<td align='right' class='cellBorder'>" + dr["NoOfTitles"].ToString() + "</td>");
                sbData.Append("<td align='right' class='cellBorder'>");
                sbData.Append(dr["NoOfBooks"].ToString());
                sbData.Append("</td>");
                totalBooks = totalBooks + Convert.ToInt32(dr["NoOfBooks"]);
                totalTitles = totalTitles + Convert.ToInt32(dr["NoOfTitles"]);
                sbData.Append("</tr>");
            }
            // Totals row for books, e.g. rows with 120/300 and 30/45 titles/books give Total 150
            // and 345.
            sbData.Append("<tr class='reportHeading2WithBackground'><td align='right'>Total</td><td align='right'>" + totalTitles+"</td><td align='right'>" + totalBooks + "</td></tr>");
            // Reset so the journals section sums only its own rows instead of adding to the books
            // totals.
            totalBooks = 0;
            totalTitles = 0;
            sbData.Append("<tr><td colspan='3'>&nbsp;</td></tr>");
            sbData.Append("<tr><td colspan='3' class='reportHeading2WithBackground' align='left'>JOURNALS / MAGAZINES</td></tr>");
            sbData.Append("<tr class='reportHeading2WithBackground'><td align='left'>Type</td><td align='right'>No.Of.Titles</td><td align='right'>No.Of.Books</td></tr>");
            foreach (DataRow dr in dt2.Rows)
            {
                sbData.Append("<tr >");
                sbData.Append("<td align='left' class='cellBorder'>" + dr["EntryType"].ToString() + "</td>");
                sbData.Append("<td align='right' class='cellBorder'>" + dr["NoOfTitles"].ToString() + "</td>");
                sbData.Append("<td align='right' align='right' class='cellBorder'>" + dr["NoOfBooks"].ToString() + "</td>");
                totalBooks = totalBooks + Convert.ToInt32(dr["NoOfBooks"]);
                totalTitles = totalTitles + Convert.ToInt32(dr["NoOfTitles"]);
                sbData.Append("</tr>");
            }
            sbData.Append("<tr class='reportHeading2WithBackground'><td align='right'>Total</td><td align='right'>" + totalTitles + "</td><td align='right'>" + totalBooks + "</td></tr>");
            sbData.Append("</table>");
            sbData.Append("</td></tr>");
            // Reset again before the department section, which has its own totals row.
            totalBooks = 0;
            totalTitles = 0;
            DataTable dt3 = ds.Tables[2];
            sbData.Append("<tr><td align='center' valign='top'>");
            sbData.Append("<table style='width:80%' cellspacing='0' cellpadding='2'>");
            sbData.Append("<tr class='reportHeading1'><td colspan='3'>CENTRAL LIBRARY BRANCH WISE DETAILED REPORT</td></tr>");
            sbData.Append("<tr class='reportHeading2' ><td style='width:60%' align='left'>Department</td>");
            sbData.Append("<td style='width:15%' align='right'>No.Of Titles</td><td align='right'>No.Of Volumes</td></tr>");
            foreach (DataRow dr in dt3.Rows)
            {
                // Departments with zero or negative volumes are dropped entirely, adding neither a
                // row nor anything to the totals.
                int noOfBooks = Convert.ToInt32(dr["NoOfBooks"]);
                if (noOfBooks > 0)
                {
                    sbData.Append("<tr>");
                    sbData.Append("<td align='left' class='cellBorder'>" + dr["DepartmentName"].ToString() + "</td>");
                    sbData.Append("<td align='right' class='cellBorder'>" + dr["NoOfTitles"].ToString() + "</td>");
                    sbData.Append("<td align='right' class='cellBorder'>");
                    // departmentid is compared as text: only the row with id 0 gets its count
                    // rendered as a link passing 'D' and 0 to showMissingDepartmentAccnos; every
                    // other department shows a plain number.
                    if (dr["departmentid"].ToString() != "0")
                    {
                        sbData.Append(noOfBooks);
                    }
                    else
                    {
                        sbData.Append("<span class='spanLink' onclick=\"showMissingDepartmentAccnos('D',0)\"><u>" + noOfBooks + "</u></span>");
                    }
                    sbData.Append("</td>");
                    totalBooks = totalBooks + noOfBooks;
                    // Parses the string form of NoOfTitles; a DBNull value becomes an empty string
                    // here, and Convert.ToInt32 then throws FormatException.
                    totalTitles = totalTitles + Convert.ToInt32(dr["NoOfTitles"].ToString());
                    sbData.Append("</tr>");
                }
            }
            sbData.Append("<tr class='reportHeading2WithBackground'><td align='right'>Total</td><td align='right'>" + totalTitles + "</td><td align='right'>" + totalBooks + "</td></tr>");
            sbData.Append("</table>");
            // Closes both the inner department table and the outer report table opened at the top.
            sbData.Append("</td></tr></table>");
            sbData.Append("</div>");
            // The utility button markup from General.AppendUtilityButtons follows the closed
            // report div.
            sbData.Append("<br/>" + General.AppendUtilityButtons(true, ""));
        }
        return sbData.ToString();
    }
    //Method for loading library general report by course
    [Ajax.AjaxMethod()]
    public string GeneralLibraryReportByCourse(int courseid, int[] arrcourseid, string[] arrcoursename)
    {
        StringBuilder sbData = new StringBuilder();
        objEmp = new CAPEmpDAL();
        // courseid selects the data; the arrays supply the order and display names of the course
        // groups, and arrcoursename must be at least as long as arrcourseid because both are read
        // with the same index k.
        DataTable dt = objEmp.GetLibraryGeneralReport(courseid);
        if (dt != null)
        {
            if (dt.Rows.Count > 0)
            {
                sbData.Append("<div id='tblReport1' style='background-color:White'>");
                sbData.Append("<table width='95%' cellpadding='2' cellspacing='0' class='reportTable'>");
                sbData.Append("<tr><td align='center'>" + General.ReportHead("DEPARTMENT WISE TITLES & VOLUMES") + "</td></tr>");
                sbData.Append("<tr><td valign='top'>");
                sbData.Append("<table width='100%' cellpadding='2' cellspacing='0'>");
                sbData.Append("<tr class='reportHeading2WithBackground'>");
                sbData.Append("<td class='headcellBorder' align='center'>Sl.No</td>");
                sbData.Append("<td class='headcellBorder' align='left'>Department</td>");
                sbData.Append("<td class='headcellBorder' align='center'>No.Of Titles</td>");
                sbData.Append("<td class='headcellBorder' align='center'>No.Of Volumes</td>");
                sbData.Append("</tr>");
                // i is the serial number across the whole report and is not reset per course, so
                // the second course's first department continues the numbering, e.g. 4 after three
                // earlier rows.
                int i = 1;
                int gtotaltitles = 0;
                int gtotalvolumes = 0;
                // Groups rows by walking arrcourseid in the caller's order and filtering the table
                // with a DataTable.Select expression per id; an id with no matching rows adds no
                // heading, rows or subtotal.
                for (int k = 0; k < arrcourseid.Length; k++)
                {
                    DataRow[] rows = dt.Select("courseid=" + arrcourseid[k]);
                    if (rows.Length > 0)
                    {
                        int totaltitles = 0;
                        int totalvolumes = 0;
                        sbData.Append("<tr><td align='center' class='cellBorder' colspan='4'><b>" + arrcoursename[k] + "</b></td></tr>");
                        foreach (DataRow dr in rows)
                        {
                            sbData.Append("<tr>");
                            sbData.Append("<td class='cellBorder' align='center'>" + i + "</td>");
                            sbData.Append("<td class='cellBorder' align='left'>" + dr["departmentname"].ToString() + "</td>");
                            sbData.Append("<td class='cellBorder' align='right'>" + dr["nooftitles"].ToString() + "</td>");
                            sbData.Append("<td class='cellBorder' align='right'>");
                            // Only the group for course id 0 renders its volume counts as links,
                            // calling showMissingDepartmentAccnos with 'C' and that row's
                            // departmentid; the same test after the value closes the span.
                            if (arrcourseid[k] == 0)
                            {
                                sbData.Append("<span class='spanLink' onclick=\"showMissingDepartmentAccnos('C'," + dr["departmentid"].ToString() + ")\"><u>");
                            }
                            sbData.Append(dr["noofvolumes"].ToString());
                            if (arrcourseid[k] == 0)
                            {
                                sbData.Append("</u></span>");
                            }
                            sbData.Append("</td>");
                            sbData.Append("</tr>");
                            i = i + 1;
                            totaltitles = totaltitles + Convert.ToInt32(dr["nooftitles"]);
                            totalvolumes = totalvolumes + Convert.ToInt32(dr["noofvolumes"]);
                        }
                        sbData.Append("<tr>");
                        sbData.Append("<td colspan='2' class='cellBorder' align='right'><b>" + arrcoursename[k] + " Total</b></td>");
                        sbData.Append("<td align='right' class='cellBorder'><b>" + totaltitles + "</b></td>");
                        sbData.Append("<td align='right' class='cellBorder'><b>" + totalvolumes + "</b></td>");
                        sbData.Append("</tr>");
                        // Course subtotals roll into the grand totals, e.g. subtotals 10/20 and
                        // 5/7 titles/volumes give 15/27.
                        gtotaltitles = gtotaltitles + totaltitles;
                        gtotalvolumes = gtotalvolumes + totalvolumes;
                    }
                }
                // The grand total row is written only when courseid is 0; for any other courseid
                // only the course subtotals appear.
                if (courseid == 0)
                {
                    sbData.Append("<tr>");
                    sbData.Append("<td colspan='2' class='cellBorder' align='right'><b>Grand Total</b></td>");
                    sbData.Append("<td align='right' class='cellBorder'><b>" + gtotaltitles + "</b></td>");
                    sbData.Append("<td align='right' class='cellBorder'><b>" + gtotalvolumes + "</b></td>");
                    sbData.Append("</tr>");
                }
                sbData.Append("</table>");
                sbData.Append("</td></tr>");
                sbData.Append("</table>");
                // Utility buttons are built for the id tblReport1, the id given to this report's
                // div.
                sbData.Append("</div></br>");
                sbData.Append(General.AppendUtilityButtons("tblReport1"));
            }
            else
            {
                // Distinct messages let the client tell an empty result (no rows) from a null
                // table returned by the data layer.
                sbData.Append("<span class='style24'>No data found</span>");
            }
        }
        else
        {
            sbData.Append("<span class='style24'>Error while getting data</span>");
        }
        return sbData.ToString();
    }

    //Method for loading department wise accnos
    [Ajax.AjaxMethod()]
    public string FillMissingDepartmentAccnos(string missingtype,int deptid)
    {
        StringBuilder sbData = new StringBuilder();                
        objEmp = new CAPEmpDAL();
        // Char.Parse throws unless missingtype is exactly one character; the links built above
        // emit 'D' and 'C'.
        DataTable dt = objEmp.ShowMissingDepartmentAccNos(Char.Parse(missingtype), deptid);
        // Returns an empty string both for a null table and for zero rows, so the caller gets no
        // message either way.
        if (dt != null)
        {
            if (dt.Rows.Count > 0)
            {
                sbData.Append("<table cellpadding='2' cellspacing='0' style='background-color:White'>");
                sbData.Append("<tr class='reportHeading2WithBackground'>");
                sbData.Append("<td align='center' class='headcellBorder'>Sl.No</td>");
                sbData.Append("<td align='center' class='headcellBorder'>Acc.No</td>");
                sbData.Append("<td align='left' class='headcellBorder'>Title</td>");
                sbData.Append("</tr>");
                int s = 1;
                foreach (DataRow dr in dt.Rows)
                {
                    sbData.Append("<tr>");
                    sbData.Append("<td align='center' class='cellBorder'>" + s + "</td>");
                    // Accession number and title are HTML-encoded, so markup characters in them
                    // display as text.
                    sbData.Append("<td align='center' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["accno"].ToString()) + "</td>");
                    sbData.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["title"].ToString()) + "</td>");
                    sbData.Append("</tr>");
                    s++;
                }
                sbData.Append("</table><br/>");
                // The export button targets the id divaccnos, which is not part of this markup, so
                // it refers to a container on the page that holds the returned table.
                sbData.Append("<input type='button' value='Export' class='buttonStyle' onclick=\"ExportToExcel(this,'divaccnos')\"/>");
            }
        }
        return sbData.ToString();
    }

    //Methods of the circulation form: records of a member type, checks on a book, update of one record
    [Ajax.AjaxMethod()]
    public string FillMembersDetails(string memType, string studentType)
    {
        StringBuilder sbData = new StringBuilder();
        objEmp = new CAPEmpDAL();
        // Any memType other than "E" is treated as 'S', for the query, for the Member type column
        // and for the edit link.
        DataTable dt = objEmp.GetMembersCirculation(memType == "E" ? 'E' : 'S');
        if (dt != null)
        {
            sbData.Append("<table width='95%' cellspacing='0' cellpadding='2'>");
            sbData.Append("<tr class='reportHeading2'><td align='center' colspan='10'>BOOK TRANSACTION DETAILS</td></tr>");
            sbData.Append("<tr class='reportHeading2WithBackground'><td>Sl.No</td><td>Admn.No</td><td>Name of the member</td><td>Member type</td>");
            sbData.Append("<td>Reg.Accno</td><td>Acc.No</td><td>Book Title</td><td>Returned date</td><td>Status</td><td>Edit</td></tr>");
            int s = 1;
            foreach (DataRow dr in dt.Rows)
            {
                // Status is read once per row and used both for the status label and for the edit
                // link.
                string status = dr["Status"].ToString();
                sbData.Append("<tr>");
                sbData.Append("<td class='cellBorder'>" + s + "</td>");
                sbData.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["MemberId"].ToString()) + "</td>");
                sbData.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["MemberName"].ToString()) + "</td>");
                sbData.Append("<td class='cellBorder'>" + (memType == "E" ? "Staff" : "Student") + "</td>");
                sbData.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["AccNo"].ToString()) + "</td>");
                sbData.Append("<td class='cellBorder'>" + dr["BookId"].ToString() + "</td>");
                sbData.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["Title"].ToString()) + "</td>");
                sbData.Append("<td class='cellBorder'>" + dr["ReturnDate"].ToString() + "&nbsp;</td>");
                // Status code mapping: 'I' shows Issued, 'T' shows Clearance/Tc, and every other
                // value, an empty one included, shows Receipt.
                sbData.Append("<td class='cellBorder'>" + (status == "I" ? "Issued" : status == "T" ? "Clearance/Tc" : "Receipt") + "</td>");
                // The edit link passes RowId and BookId unquoted as numbers, then AccNo, status,
                // member type and MemberId as quoted strings; the text values are
                // JavaScript-string-encoded first and attribute-encoded second, because the
                // browser decodes the attribute before running it as script, so quotes or
                // backslashes in them keep the call intact.
                sbData.Append("<td class='cellBorder'><span class='spanLink' onclick=\"_editClick(" + dr["RowId"].ToString() + "," + dr["BookId"].ToString() + ",'" +
                    HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(dr["AccNo"].ToString())) + "','" + status + "','" + (memType == "E" ? "E" : "S") + "','" +
                    HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(dr["MemberId"].ToString())) + "')\">Edit</span></td>");
                sbData.Append("</tr>");
                s++;
            }
            sbData.Append("</table>");
        }
        else
        {
            // Reached only when the data layer returns null; an empty table still yields the
            // header rows with no data rows.
            sbData.Append("<span class='style24'>Sorry, database error !</span>");
        }
        return sbData.ToString();
    }

    [Ajax.AjaxMethod()]
    public string CheckBookId(string accNo)
    {
        // Passes the accession number straight to CheckBookPurchase and returns its string
        // unchanged; the meaning of that string is set by the data layer.
        objEmp = new CAPEmpDAL();
        return objEmp.CheckBookPurchase(accNo);
    }

    [Ajax.AjaxMethod()]
    public string IsBookAvailable(string accNo)
    {
        // Returns whatever IsBookIssued reports for the accession number, without interpreting it
        // here.
        objEmp = new CAPEmpDAL();
        return objEmp.IsBookIssued(accNo);
    }

    [Ajax.AjaxMethod()]
    public string UpdateBookTransaction(int rowId, string accNo, string status)
    {
        objEmp = new CAPEmpDAL();
        return objEmp.UpdateBookTransaction(rowId, accNo, Char.Parse(status));
    }
}
