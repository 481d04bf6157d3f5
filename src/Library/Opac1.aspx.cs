/*
 * Backs a catalogue search page. fillBookCategories returns a category dropdown, and getRows turns
 * one page of search hits into table rows plus a row count. GetResults wraps those rows in a
 * header and the utility buttons. Because getRows is also an Ajax method, it can be called on its
 * own to get rows without the surrounding table. startRecord and maxRecord are passed through to
 * the data layer unchanged, and the data-layer fields are assigned inside each method that uses
 * them.
 */
using System;
using System.Data;
using System.Text;
using NsCAPDAL;
using Ajax;
using System.Web.UI;
using System.Web.UI.HtmlControls;

public partial class Library_Opac1 : System.Web.UI.Page
{
    CAPEmpDAL objEmp;
    General objGen;
    CAPAdminDAL objDal;
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Library_Opac1));

        // The body onload script is set only on the first request, not on postbacks.
        if (!(IsPostBack))
        {
            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
            body.Attributes.Add("onload", "_onBodyLoad()");
        }
    }


    [AjaxMethod]
    public string fillBookCategories()
    {
        objGen = new General();
        objEmp = new CAPEmpDAL();
        // Passes the book types table, the PrefixType column and an "-All-" entry to
        // General.FillDropdowns and returns its markup as is.
        return objGen.FillDropdowns(objEmp.getBookTypes(), "ddlBookCategory", "PrefixType", "PrefixType", "-All-", "", "");


    }








    [AjaxMethod]
    public string[] GetResults(int ColumnId, string SearchStr, string Category, int startRecord, int maxRecord)
    {
        // arr[0] holds the complete markup, and arr[1] holds the row count from getRows as a
        // string.
        string[] arr = new string[2];
        StringBuilder sb = new StringBuilder();
        sb.Append("<div id='tblReport' style='background-color:White'>");
        sb.Append("<table width='100%' id='tblResults' cellspacing='1' cellpadding='2' class='tbl'>");
        sb.Append("<tr align='left' >");
        sb.Append("<th align='left'>Acc.No</th>");
        sb.Append("<th align='left'>Title</th>");
        sb.Append("<th align='left'>Authors</th>");
        sb.Append("<th align='left'>Call No</th>");
        sb.Append("<th align='left'>Rack.No</th>");
        sb.Append("<th align='left'>Sub.Rack.No</th>");
        sb.Append("<th align='left'>Status</th>");
        sb.Append("</tr>");
        // rows[0] contains only tr elements, or the no-data text, and is placed between the header
        // row and the closing table tag.
        string[] rows = getRows(ColumnId, SearchStr, Category, startRecord, maxRecord);
        sb.Append(rows[0]);
        sb.Append("</table>");
        sb.Append("</div>");
        // The utility buttons go after the closing div, outside the results block.
        sb.Append(General.AppendUtilityButtons(true, ""));
        arr[0] = sb.ToString();
        arr[1] = rows[1];

        return arr;
    }

    [AjaxMethod]
    public string[] getRows(int ColumnId, string SearchStr, string Category, int startRecord, int maxRecord)
    {
        string[] arr = new string[2];
        int size = 0;
        StringBuilder sb = new StringBuilder();
        objEmp = new CAPEmpDAL();
        DataTable dt = objEmp.getBookSearchNew(ColumnId, SearchStr, Category, startRecord, maxRecord);
        // A null table yields a message and a count of "0". An empty, non-null table yields no
        // rows and no message, also with a count of "0".
        if (dt != null)
        {
            size = dt.Rows.Count;
            foreach (DataRow dr in dt.Rows)
            {
                string strColor = "background-color:white";
                string status = "Available";
                // Each status letter sets a label and a background colour. Any other or empty code
                // keeps "Available" on white. For "I" the due date is added, giving "Issued till "
                // followed by DueDate's text.
                if (dr["BookStatus"].ToString() == "I")
                {
                    status = "Issued till " + dr["DueDate"].ToString(); strColor = "background-color: #EFEFEF";
                }
                else if (dr["BookStatus"].ToString() == "D")
                {
                    status = "Issue To Department"; strColor = "background-color: #EFEEFB";
                }
                else if (dr["BookStatus"].ToString() == "B") { status = "Sent to Binding"; strColor = "background-color: #FBF4EC"; }
                else if (dr["BookStatus"].ToString() == "M") { status = "Damaged"; strColor = "background-color: #EBFAED"; }
                else if (dr["BookStatus"].ToString() == "S") { status = "Shelf"; strColor = "background-color: #ECFCFD"; }
                else if (dr["BookStatus"].ToString() == "R") { status = "Reference"; strColor = "background-color: #FFEAFF"; }
                else if (dr["BookStatus"].ToString() == "L") { status = "Lost"; strColor = "background-color: #E4E4F1"; }
                else if (dr["BookStatus"].ToString() == "X") { status = "Xerox Copy"; strColor = "background-color: #EEE8E6"; }
                else if (dr["BookStatus"].ToString() == "W") { status = "With Drawl"; strColor = "background-color: #FDFEE9"; }
                else if (dr["BookStatus"].ToString() == "P") { status = "Replaced"; strColor = "background-color: #E4EFEB"; }
                sb.Append("<tr align='left' style=' " + strColor + " '>");
                sb.Append("<td>" + dr["accno"].ToString() + "</td>");
                sb.Append("<td style='text-transform:capitalize'>" + dr["Title"].ToString() + "</td>");
                sb.Append("<td>" + dr["AuthorName"].ToString() + "</td>");
                sb.Append("<td>" + dr["callno"].ToString() + "</td>");
                sb.Append("<td>" + dr["RakNo"].ToString() + "</td>");
                sb.Append("<td>" + dr["SubRakNo"].ToString() + "</td>");
                sb.Append("<td>" + status + "</td>");
                sb.Append("</tr> ");

            }
        }
        else
        {
            sb.Append(" Sorry! No data found");
        }
        arr[0] = sb.ToString();
        // This is the number of rows on this page only, at most what the data layer returned, not
        // the total number of matches.
        arr[1] = size.ToString();
        return arr;
    }



   [Ajax.AjaxMethod]
    public string GetMoreResults(int TitleSearchCri, string TitleSearchStr, int AuthorSearchCri, string  AuthorSearchStr, int PublisherSearchCri, string PublisherSearchStr, int CallNoSearchCri, string CallNoSearchStr, int AccessSearchCri, string AccessSearchStr,string Category, int startRecord, int maxRecord)
    {
        StringBuilder sb = new StringBuilder();
        return sb.ToString();
    }




}
