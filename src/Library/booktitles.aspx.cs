/*
 * Serves a page for editing library book titles, authors and publishers. On first load it fills
 * three list boxes and a subject drop-down from CAPEmpDAL and attaches client click handlers.
 * After that, client script saves and deletes entries through the Ajax methods. Each Ajax method
 * builds its own CAPEmpDAL, proper-cases any name it saves, and returns the data layer's string
 * result to the script.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using NsCAPDAL;

public partial class Library_booktitles : System.Web.UI.Page
{
    /// <summary>
    /// Every method that uses this field assigns a new instance first, so no value is shared
    /// between the page load and later Ajax calls.
    /// </summary>
    CAPEmpDAL objEmp;

    protected void Page_Load(object sender, EventArgs e)
    {
        // This runs on every request, postbacks included, so script on the page can call the
        // methods marked Ajax.AjaxMethod.
        Ajax.Utility.RegisterTypeForAjax(typeof(Library_booktitles));

        if (!IsPostBack)
        {
            HtmlGenericControl body = (HtmlGenericControl)this.Master.FindControl("MasterBody");
            if (body != null)
                body.Attributes.Add("onload", "_onbodyLoad();");

            FillListBoxes();

            lstLibrary.Attributes.Add("onclick", "funLibraryTitle();");
            lstPublishers.Attributes.Add("onclick", "funPublishers()");
            lstAuthors.Attributes.Add("onclick", "funAuthors()");

            objEmp = new CAPEmpDAL();
            ddlSubject.DataTextField = "SubjectName";
            ddlSubject.DataValueField = "SubjectId";
            ddlSubject.DataSource = objEmp.GetLibrarySubjects();
            ddlSubject.DataBind();
            // The item at index 0, with value "0", means no subject is chosen.
            ddlSubject.Items.Insert(0, new ListItem("-Select-", "0"));
        }
    }

    private void FillListBoxes()
    {
        objEmp = new CAPEmpDAL();
        DataSet dsTitleAndPublishers = objEmp.GetBookTitlesAndPublishers();

        // Exactly three tables are expected, in this order: titles, authors, publishers. A null
        // result or any other table count leaves all three lists empty.
        if (dsTitleAndPublishers != null && dsTitleAndPublishers.Tables.Count == 3)
        {
            DataTable dtTitles = dsTitleAndPublishers.Tables[0];
            foreach (DataRow dr in dtTitles.Rows)
            {
                ListItem li = new ListItem(
                  dr["Title"].ToString(),
                  dr["TitleId"].ToString());

                // Each title item carries its departments in the title attribute and its SubjectId
                // in name, so client script can read both when the item is clicked.
                li.Attributes.Add("title", dr["Departments"].ToString());
                li.Attributes.Add("name", dr["SubjectId"].ToString());

                lstLibrary.Items.Add(li);
            }

            lstAuthors.DataSource = dsTitleAndPublishers.Tables[1];
            lstAuthors.DataTextField = "AuthorName";
            lstAuthors.DataValueField = "AuthorId";
            lstAuthors.DataBind();

            lstPublishers.DataSource = dsTitleAndPublishers.Tables[2];
            lstPublishers.DataTextField = "PublisherName";
            lstPublishers.DataValueField = "PublisherId";
            lstPublishers.DataBind();
        }
    }


    [Ajax.AjaxMethod()]
    public string _saveTitles(int TitleId, string CallNo, string Title,int subjectId, string strDeptId)
    {
        objEmp = new CAPEmpDAL();

        // Only the title is proper-cased; CallNo goes to the data layer as received.
        Title = General.ToProperCase(Title);        
        return objEmp.UpdateBookTitle(TitleId, Title, CallNo,subjectId, strDeptId);
    }

    [Ajax.AjaxMethod()]
    public string _savePublishers(int PublisherId, string PublisherName)
    {
        objEmp = new CAPEmpDAL();
        PublisherName = General.ToProperCase(PublisherName);        
        return objEmp.UpdateBookPublisher(PublisherId, PublisherName);
    }

    [Ajax.AjaxMethod()]
    public string _saveAuthors(int AuthorId, string AuthorName)
    {
        objEmp = new CAPEmpDAL();
        AuthorName = General.ToProperCase(AuthorName);        
        return objEmp.UpdateBookAuthor(AuthorId, AuthorName);        
    }

    
    [Ajax.AjaxMethod()]
    public string DeleteBookTitle(string tranType, int id)
    {
        objEmp = new CAPEmpDAL();
        // tranType must be exactly one character, otherwise Convert.ToChar throws instead of
        // returning a result.
        return objEmp.DeleteBookTitleAuthor(Convert.ToChar(tranType), id);
    }
   
    
    [Ajax.AjaxMethod()]
    public string FillDepartments()
    {
        General objGeneral = new General();
        return objGeneral.FillDepartmentsCheckBoxList();
    }
}
