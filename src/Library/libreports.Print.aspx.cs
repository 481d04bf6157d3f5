/*
 * Library report page members: one streams a PDF from the Downloads folder as an attachment, the
 * other sends the browser to the barcode label page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;



using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;


using System.Drawing.Printing;

public partial class Library_libreports : System.Web.UI.Page
{
    /// <summary>
    /// Resolves fileName under ../Downloads relative to the page; when no such file exists nothing
    /// is written and the normal page response continues.
    /// </summary>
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
