using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

using Excel = Microsoft.Office.Interop.Excel;


using System.IO;
using BlackBoardModule;
using IllegalVariableRead;
using iTextSharp.text;
using iTextSharp.text.pdf;


using Microsoft.Reporting.WebForms;
using System.Drawing.Printing;

public partial class Library_libreports : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string sql1;
        if (!IsPostBack)
        {

            General.BindDepartmentToDropDown(ddlDept);
            sql1 = ReportQuery.selCourse;
            General.BindDataToDrop(ddlCourse, sql1, "acronym", "course_id");

        }

    }


    public void downloadFile(string fileName)
    {
        string filePath = Server.MapPath("../Downloads/" + fileName);
        System.IO.FileInfo file = new System.IO.FileInfo(filePath);
        if (file.Exists)
        {
            Response.Clear();
            Response.AppendHeader("Content-Disposition", "attachment; filename=" + file.Name);
            Response.AppendHeader("Content-Length", file.Length.ToString());
            Response.ContentType = "application/pdf";
            Response.WriteFile(file.FullName);
            Response.End();
        }
    }


    protected void btnBarCodePrint_Click(object sender, EventArgs e)
    {
        Response.Redirect("Library_BarcodeGeneration.aspx");
    }
   
}
