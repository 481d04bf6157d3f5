/*
 * Compares an uploaded Excel sheet of accession numbers against the library database and reports
 * the database entries the sheet lacks. VerifyLibraryStock reads the file saved under TempPhotos
 * as "SV_" plus the session id plus the extension of fileExt, and loads the named sheet through
 * the Jet OLE DB provider. It then walks the accession numbers from GetAccNos and lists each one
 * the sheet does not contain, with a book count and a total cost. The temporary file is deleted
 * before the method returns. Page_Load only registers the class and, on first request, sets the
 * body onload.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.IO;
using Ajax;
using NsCAPDAL;

public partial class Library_stockverify : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Library_stockverify));
        if (!IsPostBack)
        {
            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
            if (body != null)
            {
                body.Attributes.Add("onload", "_onBodyLoad()");
            }
        }
    }

    /// <summary>
    /// Session read access is required because the file name is built from Session.SessionID.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string VerifyLibraryStock(string fileExt, string sheetName)
    {
        StringBuilder str=new StringBuilder();
        str.Append("<span class='style24'>");
        // Path.GetExtension keeps only the extension, so "stock.xls" and ".xls" both give ".xls"
        // and the caller may pass a whole file name.
        string filename = Server.MapPath("..\\TempPhotos") + "/SV_" + Session.SessionID + Path.GetExtension(fileExt);

        DataTable dt = new DataTable();
        // Jet exists only on Windows; elsewhere (Mono) even creating the connection throws, and its finalizer ends the server.
        if (Environment.OSVersion.Platform != PlatformID.Win32NT)
        {
            // On this path dt stays empty, so the response carries this message followed by "No
            // data in excel file".
            str.Append("Error : the Microsoft.Jet.OLEDB.4.0 provider exists only on Windows<br/>");
        }
        else
        using (OleDbConnection cn = new OleDbConnection(new OleDbConnectionStringBuilder("Provider=Microsoft.Jet.OLEDB.4.0;Extended Properties='Excel 8.0;HDR=YES;ImportMixedTypes=text;imex=1'") { DataSource = filename }.ConnectionString))
        {
            try
            {
                // HDR=YES makes the sheet's first row the column names, so the sheet needs an
                // AccNo header for the Select below to match. IMEX=1 with ImportMixedTypes=text
                // reads mixed-type columns as text.
                cn.Open();
                OleDbCommand cmdSelect = new OleDbCommand();
                cmdSelect.Connection = cn;
                // "[Name$]" is the Jet form for a whole worksheet. ']' is removed because it would
                // end the bracketed name.
                cmdSelect.CommandText = "Select * From [" + sheetName.Trim().Replace("]", "") + "$]";
                OleDbDataAdapter da = new OleDbDataAdapter(cmdSelect);
                da.Fill(dt);
            }
            catch (Exception ex)
            {
                // Processing continues after a failure with dt empty, so "No data in excel file"
                // is appended after this message.
                str.Append("Error : " + ex.Message+"</span>");                
            }                  
        }
        if (dt.Rows.Count > 0)
        {
            CAPEmpDAL objEmp = new CAPEmpDAL();
            DataTable dtAcc = objEmp.GetAccNos();
            if (dtAcc != null)
            {
                if (dtAcc.Rows.Count > 0)
                {
                    // missing records the numbers already reported, so an accession number
                    // repeated in the database list appears in the report only once.
                    DataTable missing = new DataTable();
                    missing.Columns.Add("AccNo",typeof(string));                   
                    StringBuilder strRep=new StringBuilder();
                    int sln = 1;
                    double TotCost = 0;
                    foreach (DataRow Row in dtAcc.Rows)
                    {
                        DataRow[] foundRows;
                        // The database number is trimmed before matching the sheet's AccNo column,
                        // and single quotes are doubled for the DataTable.Select expression.
                        foundRows = dt.Select("AccNo='" + Row["AccNo"].ToString().Trim().Replace("'", "''") + "'");
                        if (foundRows.Length == 0)
                        {
                            foundRows = missing.Select("AccNo='" + Row["AccNo"].ToString().Replace("'", "''")+"'");
                            if (foundRows.Length == 0)
                            {
                                DataRow dr=missing.NewRow();
                                dr["AccNo"] = Row["AccNo"].ToString();
                                missing.Rows.Add(dr);
                                strRep.Append("<tr class='reportData1' align='left'>");
                                strRep.Append("<td>" + sln + "</td>");
                                strRep.Append("<td>" + Row["AccNo"].ToString() + "</td>");
                                strRep.Append("<td>" + Row["Title"].ToString()+ "</td>");
                                strRep.Append("<td>" + Row["Authors"].ToString()+"</td>");
                                strRep.Append("<td>" + Row["PublisherName"].ToString() + "</td>");
                                // Cost is shown and added to the total only when it is non-null
                                // and non-empty. A currency prefixes it as "Currency. Cost", so
                                // "CUR" and 250 give "CUR. 250".
                                if (Row["Cost"] != DBNull.Value && Row["Cost"].ToString() != "")
                                {
                                    if (Row["Currency"] != DBNull.Value && Row["Currency"].ToString() != "")
                                    {                                        
                                        strRep.Append("<td align='right' style='white-space:nowrap'>" + Row["Currency"].ToString() + ". " + Row["Cost"].ToString() + "</td>");                                        
                                    }
                                    else
                                    {
                                       strRep.Append("<td align='right' style='white-space:nowrap'>" + Row["Cost"].ToString() + "</td>");                                       
                                    }
                                    TotCost = TotCost + Convert.ToDouble(Row["Cost"]);
                                }
                                else
                                {
                                    strRep.Append("<td>&nbsp;</td>");   
                                }                                
                                strRep.Append("</tr>");
                                // sln is the next serial number, so it ends one past the count.
                                // For example, 3 missing books leave sln at 4, and the report
                                // shows 3.
                                sln = sln + 1;
                            }
                        }
                    }

                    // sln still equal to 1 means no database number was missing from the sheet.
                    if (sln == 1)
                        str.Append("All accession nos are available in database...</span>");
                    else
                    {
                        // The report replaces the span opened at the start rather than being
                        // appended to it.
                        str = new StringBuilder();
                        str.Append("<div id='tblReport' style='background-color:White'>");
                        str.Append("<table border='1' width='98%' cellspacing='0'   style='border-collapse:collapse'>");
                        str.Append("<tr><td>" + General.ReportHead("MISSING ACCESSSION NOs IN DATABASE") + "</td></tr>");
                        str.Append("<tr><td><table border='1' cellspacing='0' cellpadding='2'>");
                        str.Append("<tr align='left' class='reportHeading2'>");
                        str.Append("<td>Sl.No</td><td >Acc.No</td><td>Title</td><td>Author(s)</td><td>Class.No.</td><td align='right' >Price</td>");
                        str.Append("</tr>");
                        str.Append(strRep.ToString());
                        str.Append("<tr class='reportHeading1'><td colspan='5' align='right'>No.Of.Books</td><td align='right'>" + (sln - 1) + "</td></tr>");
                        // The "#.00" format turns 1234.5 into "1234.50" and a total of 0 into
                        // ".00".
                        str.Append("<tr class='reportHeading1'><td colspan='5' align='right'>TOTAL</td><td align='right'>" + TotCost.ToString("#.00") + "</td></tr>");
                        str.Append("</table></td></tr>");                        
                        str.Append("</table>"); 
                        str.Append("</div>");
                        // The script passed to the utility buttons clears _divreport and resizes
                        // the iframe.
                        str.Append("</br>" + General.AppendUtilityButtons(true,  "_divreport.innerHTML='';ResizeIFrame();"));                        
                    }
                }
                else
                {
                    str.Append("No accession nos in database</span>");
                }
            }
            else
            {
                str.Append("Sorry, database error !</span>");
            }
        }
        else
        {
            str.Append("No data in excel file</span>");
        }
        // Every path reaches this point, including read errors and the non-Windows branch, so the
        // temporary upload is removed in each of those cases.
        if (File.Exists(filename))
        {
            File.Delete(filename);
        }
        return str.ToString();
    }
}
