/*
 * Serves a library book search page whose dropdowns and result grid are filled by client script
 * through Ajax-callable methods. Page_Load registers the page type for those calls and, on the
 * first load, sets the master body's onload to _onBodyLoad(). The fill methods return dropdown
 * markup built by General.FillDropdowns from department, course and book-type data. GetResults
 * wraps the row markup from getRows in a table with a header row and utility buttons, and passes
 * on getRows' row count. Each method creates its own data-access objects in the instance fields
 * before using them.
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

public class  BookSearch : System.Web.UI.Page
{
    /// <summary>
    /// Each Ajax method assigns these fields before it reads them, so no value is carried from one
    /// call to another.
    /// </summary>
    CAPEmpDAL objEmp;
    General objGen;
    CAPAdminDAL objDal;
    protected void Page_Load(object sender, EventArgs e)
    {
        // This runs on every request, postbacks included, so the client proxy for the [AjaxMethod]
        // members is registered each time.
        Utility.RegisterTypeForAjax(typeof (BookSearch));
        if (!IsPostBack)
        {
            // Relies on the master page having a control named MasterBody that can be cast to
            // HtmlGenericControl.
            HtmlGenericControl objBody = (HtmlGenericControl)Master.FindControl("MasterBody");
            objBody.Attributes.Add("onload", "_onBodyLoad()");
        }


    }
    #region "Ajax Method"
    
    [AjaxMethod]
    public string fillDepartments()
    {
        objGen = new General();
        objDal = new CAPAdminDAL();
        // Text comes from DepartmentName and values from DepartmentId, with GetDepartments called
        // with 0.
        return objGen.FillDropdowns(objDal.GetDepartments(0), "ddlDepartment", "DepartmentName", "DepartmentId", "", "", "");

    }
    [AjaxMethod]
    public string fillCourses()
    {
        objGen = new General();
        objDal = new CAPAdminDAL();
        // GetCourses returns a collection, and only its first element is bound.
        return objGen.FillDropdowns(objDal.GetCourses(false)[0], "ddlCourse", "CourseName", "CourseId", "", "", "");

    }


    [AjaxMethod]
    public string fillBookCategories()
    {

        objGen = new General();
        objEmp = new CAPEmpDAL();
        // PrefixType serves as both text and value, and "-All-" is passed in the slot where the
        // other fill methods pass an empty string.
        return objGen.FillDropdowns(objEmp.getBookTypes(), "ddlBookCategory", "PrefixType", "PrefixType",  "-All-", "", "");
        
    }

    /// <summary>
    /// Returns two strings. The first is the complete results block: wrapper div, table with header
    /// row, rows and utility buttons. The second is the row count from getRows as text. startRecord
    /// and maxRecord are passed through unchanged.
    /// </summary>
    [AjaxMethod]
    public string[] GetResults(int TitleSearchCri, string TitleSearchStr,
                            int AuthorSearchCri, string AuthorSearchStr,
                            int PublisherSearchCri, string PublisherSearchStr,
                            int CallNoSearchCri, string CallNoSearchStr,
                            int AccessSearchCri, string AccessSearchStr, string Category, int startRecord, int maxRecord)
    {
        string[] output = new string[2];
        StringBuilder stb = new StringBuilder();
        stb.Append("<div id='tblReport' style='background-color:White'>");
        stb.Append("<table width='100%' id='tblResults' cellspacing='1' cellpadding='2' class='tbl'>");
        stb.Append("<tr align='left' >");
        stb.Append("<th align='left'>Acc.No</th>");
        stb.Append("<th align='left'>Title</th>");   
        stb.Append("<th align='left'>Authors</th>");   
        stb.Append("<th align='left'>Publisher</th>");   
        stb.Append("<th align='left'>Call No</th>");
        stb.Append("<th align='left'>Rack.No</th>");
        stb.Append("<th align='left'>Sub.Rack.No</th>");
        stb.Append("<th align='left'>Status</th>");
        stb.Append("</tr>");
        // Every search argument is forwarded as is. The row markup comes back in [0] and the count
        // in [1].
        string[] strResults = getRows(TitleSearchCri, TitleSearchStr,
                            AuthorSearchCri, AuthorSearchStr,
                            PublisherSearchCri, PublisherSearchStr,
                            CallNoSearchCri, CallNoSearchStr,
                            AccessSearchCri, AccessSearchStr, Category, startRecord, maxRecord);

        stb.Append(strResults[0]);
        stb.Append("</table>");
        stb.Append("</div>");
        // The buttons are appended after the closing div, so they sit outside tblReport.
        stb.Append(General.AppendUtilityButtons(true, ""));
        output[0] = stb.ToString();
        output[1] = strResults[1];
        return output;
    }


    /// <summary>
    /// Client script can also call this directly to get only the tr rows, without the header or
    /// wrapper. The count is the number of rows in the table returned by getBookSearchNew.
    /// </summary>
    [AjaxMethod]
    public string[] getRows(int TitleSearchCri, string TitleSearchStr,
                            int AuthorSearchCri, string AuthorSearchStr,
                            int PublisherSearchCri, string PublisherSearchStr,
                            int CallNoSearchCri, string CallNoSearchStr,
                            int AccessSearchCri, string AccessSearchStr, string Category, int startRecord, int maxRecord)
    {
        string[] output = new string[2];
        int cnt=0;
        StringBuilder stb = new StringBuilder();
        objEmp = new CAPEmpDAL();
        DataTable dt = objEmp.getBookSearchNew(TitleSearchCri, TitleSearchStr,
                            AuthorSearchCri, AuthorSearchStr,
                            PublisherSearchCri, PublisherSearchStr,
                            CallNoSearchCri, CallNoSearchStr,
                            AccessSearchCri, AccessSearchStr, Category, startRecord, maxRecord);
        // A null table yields a plain-text message instead of rows and a count of "0". An empty
        // table yields no rows and also "0".
        if (dt != null)
        {
            cnt = dt.Rows.Count;
            string style, status, title;
            foreach (DataRow dr in dt.Rows)
            {
                // The defaults are reset for each row, so any BookStatus not matched below shows
                // as Available on a white background.
                style = "background-color:white"; status = "Available"; title = "";
                // Only the D case sets title, holding the encoded department name as a tooltip on
                // the status cell. For example, BookStatus "I" with DueDate x gives "Issued till
                // x" on #EFEFEF.
                if (dr["BookStatus"].ToString() == "I") {status = "Issued till "+ HttpUtility.HtmlEncode(dr["DueDate"].ToString()); style = "background-color: #EFEFEF"; }
                else if (dr["BookStatus"].ToString() == "D") {status = "Issue To Department"; style = "background-color: #EFEEFB"; title = HttpUtility.HtmlEncode(dr["departmentname"].ToString()); }
                else if (dr["BookStatus"].ToString() == "B") {status = "Sent to Binding"; style = "background-color: #FBF4EC"; }
                else if (dr["BookStatus"].ToString() == "M") {status = "Damaged"; style = "background-color: #EBFAED"; }
                else if (dr["BookStatus"].ToString() == "S") {status = "Shelf"; style = "background-color: #ECFCFD"; }
                else if (dr["BookStatus"].ToString() == "R") {status = "Reference"; style = "background-color: #FFEAFF"; }
                else if (dr["BookStatus"].ToString() == "L") {status = "Lost"; style = "background-color: #E4E4F1"; }
                else if (dr["BookStatus"].ToString() == "X") { status = "Xerox Copy"; style = "background-color: #EEE8E6"; }
                else if (dr["BookStatus"].ToString() == "W") { status = "With Drawl"; style = "background-color: #FDFEE9"; }
                else if (dr["BookStatus"].ToString() == "P") { status = "Replaced"; style = "background-color: #E4EFEB"; }
                
                // style only ever holds one of the fixed strings above, so it is written without
                // encoding.
                stb.Append("<tr align='left' style=' " + style + " '>");
                stb.Append("<td>" + HttpUtility.HtmlEncode(dr["accno"].ToString()) + "</td>"); 
                stb.Append("<td style='text-transform:capitalize'>" + HttpUtility.HtmlEncode(dr["Title"].ToString()) + "</td>");
                stb.Append("<td>" + HttpUtility.HtmlEncode(dr["AuthorName"].ToString()) + "</td>");
                stb.Append("<td>" + HttpUtility.HtmlEncode(dr["PublisherName"].ToString()) + "</td>");
                stb.Append("<td>" + HttpUtility.HtmlEncode(dr["callno"].ToString()) + "</td>");
                stb.Append("<td>" + HttpUtility.HtmlEncode(dr["RakNo"].ToString()) + "</td>");
                stb.Append("<td>" + HttpUtility.HtmlEncode(dr["SubRakNo"].ToString()) + "</td>");
                // The title attribute is emitted only when it is non-empty. Where status includes
                // database text (the due date), that text was already encoded.
                stb.Append("<td "+ (title!=""?" title='"+title+"'" : "")+">" + status + "</td>");
                stb.Append("</tr> ");
            }
        }
        else
        {
            // GetResults appends this message where the rows would go, so it ends up inside the
            // table markup.
            stb.Append(" Sorry! No data found");
        }
        output[0] = stb.ToString();
        output[1] = cnt.ToString();
        return output;
    }


    [AjaxMethod]
    public string GetMoreResults(int TitleSearchCri, string TitleSearchStr,
                            int AuthorSearchCri, string AuthorSearchStr,
                            int PublisherSearchCri, string PublisherSearchStr,
                            int CallNoSearchCri, string CallNoSearchStr,
                            int AccessSearchCri, string AccessSearchStr, string Category, int startRecord, int maxRecord)
    {
        StringBuilder stb = new StringBuilder();

        return stb.ToString();
    }


    #endregion

}
