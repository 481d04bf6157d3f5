/*
 * Backs the department book-return page. Page_Load registers the class so the browser can call its
 * two Ajax methods. One looks up a book issued to a department by accession number, and the other
 * passes a batch of accession numbers to CAPEmpDAL to be returned.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using NsCAPDAL;
using System.Text;

public class Library_deptreturn : System.Web.UI.Page
{
    CAPEmpDAL objEmp;
    protected void Page_Load(object sender, EventArgs e)
    {
        Ajax.Utility.RegisterTypeForAjax(typeof(Library_deptreturn));
        if (!IsPostBack)
        {
            HtmlGenericControl MasterBody = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (MasterBody != null)
            {
                MasterBody.Attributes.Add("onload", "_onBodyLoad()");
            }
        }
    }
    [Ajax.AjaxMethod]
    public string GetBookDetails(string AccNo)
    {
        StringBuilder sbHTML = new StringBuilder();
        if (General.IsNumber(AccNo))
        {
            // Numeric input is normalised through int, so "00123" is looked up as "123".
            // Non-numeric numbers pass through unchanged.
            AccNo = Convert.ToString(int.Parse(AccNo));
        }
        objEmp = new CAPEmpDAL();
        DataTable dtBook = objEmp.GetDeptIssueBookDetails(AccNo);
        if (dtBook.Rows.Count > 0)
        {
            DataRow drBook = dtBook.Rows[0];
            // Fields are joined with '~' in a fixed order (title, author, publisher, call number)
            // for the client to split.
            sbHTML.Append(drBook["Title"].ToString() + "~" + drBook["Author"].ToString() + "~" + drBook["Publisher"].ToString() + "~" + drBook["CallNo"].ToString());
        }
        else
        {
            sbHTML.Append("Invalid acc no / not issued ");
        }
        return sbHTML.ToString();
    }
    [Ajax.AjaxMethod]
    public string DeptBooksReturn(string ReturnAccNos)
    {
        objEmp = new CAPEmpDAL();
        return objEmp.ReturnDepartmentBooks(ReturnAccNos);
    }
}
