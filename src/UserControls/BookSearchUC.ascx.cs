/*
 * Provides the pickers of a book search form: a subject list filled on the first request, plus
 * title, author and publisher selection lists that Ajax methods rebuild as HTML. Page_Load fills
 * the subject list and the initial author and publisher lists using empty search strings. It then
 * wires the subject list's click to loadTitles followed by any script in SubjectOnClickMethod.
 * Each Ajax method creates its own CAPEmpDAL instance.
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
using System.Text;
using NsCAPDAL;
using Ajax;

public partial class BookSearchUC : System.Web.UI.UserControl
{
    CAPEmpDAL objEmp;


    /// <summary>
    /// Script text appended after "loadTitles();" in the subject list's onclick, so it must be a
    /// complete statement. It defaults to empty and is read in Page_Load on every request.
    /// </summary>
    public string SubjectOnClickMethod
    {
        get { return _subjectMethod; }
        set { _subjectMethod = value; }
    }
    private string _subjectMethod = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(BookSearchUC));
        if (!IsPostBack)
        {
            objEmp = new CAPEmpDAL();
            DataTable dtSubject = objEmp.GetLibrarySubjects();
            // A "-" item with value "0" always comes first, ahead of the real subjects.
            lstSubject.Items.Add(new ListItem("-", "0"));
            foreach (DataRow dr in dtSubject.Rows)
            {
                ListItem li = new ListItem();
                // The value packs the id and call number with '~'; for example, SubjectId 12 and
                // CallNo "500" give "12~500". The name attribute carries the id alone.
                li.Value = dr["SubjectId"].ToString() + "~" + dr["CallNo"].ToString();
                li.Text = dr["SubjectName"].ToString();
                li.Attributes.Add("name", dr["SubjectId"].ToString());
                lstSubject.Items.Add(li);

            }
            // Empty strings choose the unfiltered search overloads, so the first render lists
            // every author and publisher.
            divAuthor.InnerHtml = getAuthors("");
            divPublisher.InnerHtml = getPublishers("");
        }
        // This is added outside the IsPostBack check, so it is set on every request.
        lstSubject.Attributes.Add("onclick","loadTitles();" +  SubjectOnClickMethod);


    }

    [AjaxMethod]
    public string FillDepartments()
    {
        General gen = new General();
        return gen.FillDepartmentsCheckBoxList();
    }

    [AjaxMethod]
    public string getTitlesDDL(string subjVal, string titleVal)
    {
        StringBuilder sb = new StringBuilder();
        DataTable dt = new DataTable();
        objEmp = new CAPEmpDAL();
        // An empty titleVal searches by subject alone; otherwise the search uses both subject and
        // title.
        if (titleVal == "")
        {
            dt = objEmp.SearchBookTitle(subjVal);
        }
        else
        {
            dt = objEmp.SearchBookTitle(subjVal, titleVal);

        }
        sb.Append("<select id='ddlTitle' size='3' style='width:90%' onchange='_setCallNo(this)'>");
        // A null table yields an empty select, not an error.
        if (dt != null)
        {
            foreach (DataRow dr in dt.Rows)
            {
                // Each option carries CallNo in its title, subjectid in its id, TitleID as its
                // value and Departments in its name. _setCallNo reads them when the selection
                // changes.
                sb.Append("<option title='" + dr["CallNo"].ToString() + "' id='" + dr["subjectid"].ToString() + "' value='" + dr["TitleID"].ToString() + "' name='" + dr["Departments"].ToString() + "'>" + dr["Title"].ToString() + "</option>");


            }
        }

        sb.Append("</select>");
        return sb.ToString();



    }

    [AjaxMethod]
    public string getAuthors(string author)
    {
        DataTable dt = new DataTable();
        StringBuilder sb = new StringBuilder();
        objEmp = new CAPEmpDAL();
        // As with titles, an empty string lists every author, and a null result leaves the select
        // empty.
        if (author == "")
        {

            dt = objEmp.SearchBookAuthor();
        }
        else
        {
            dt = objEmp.SearchBookAuthor(author);
        }
        sb.Append("<select id='ddlAuthor' size='3' style='width:90%'>");
        if (dt != null)
        {
            
            foreach (DataRow dr in dt.Rows)
            {
                sb.Append("<option value='" + dr["AuthorId"].ToString() + "'>" + dr["AuthorName"].ToString() + "</option>");
            }
        }
        sb.Append("</select>");
        return sb.ToString();

    }
    [AjaxMethod]
    public string getPublishers(string publisher)
    {
        DataTable dt = new DataTable();
        StringBuilder sb = new StringBuilder();
        objEmp = new CAPEmpDAL();
        // Same pattern for publishers: an empty string lists every publisher.
        if (publisher == "")
        {
            dt = objEmp.SearchBookPublisher();
        }
        else
        {
            dt = objEmp.SearchBookPublisher(publisher);
        }
        sb.Append("<select id='ddlPublisher' size='3' style='width:90%'>");
        if (dt != null)
        {
            foreach (DataRow dr in dt.Rows)
            {
                sb.Append("<option value='" + dr["PublisherId"].ToString() + "'>" + dr["PublisherName"].ToString() + "</option>");
            }
        }
        sb.Append("</select>");
        return sb.ToString();

    }


}
