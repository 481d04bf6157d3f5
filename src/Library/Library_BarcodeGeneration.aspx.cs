/*
 * Builds a PDF sheet of library barcode labels and sends it to the browser as a download.
 * Button2_Click fetches accession records either by number range and prefix or by an explicit
 * list, repeats each record for the requested number of labels, and shifts the output so labels
 * start at the chosen row and column of a five-across sheet. Records pass through three
 * DataTables: copies with sheet positions, then leading blanks and a sort by position, then
 * trailing blanks to complete the last row. Each entry becomes a nested table in a five-column
 * iTextSharp grid, written to a uniquely named file that downloadPdf streams and then deletes.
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
using System.Data.SqlClient;



using System.IO;
using System.Drawing;
using iTextSharp.text;
using iTextSharp.text.pdf;



using System.Drawing.Printing;

public class Library_BarcodeGeneration : System.Web.UI.Page
{
    /// <summary>
    /// Controls from the page markup: a number range with optional prefix, or a list of accession
    /// numbers, plus labels per record and the starting row and column on the sheet.
    /// </summary>
    protected System.Web.UI.WebControls.TextBox txtFromNo;
    protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
    protected System.Web.UI.WebControls.TextBox txtToNo;
    protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
    protected System.Web.UI.WebControls.TextBox txtAccnos;
    protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
    protected System.Web.UI.WebControls.TextBox txtPrefix;
    protected System.Web.UI.WebControls.TextBox txtNoOfLabels;
    protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;
    protected System.Web.UI.WebControls.DropDownList drpRow;
    protected System.Web.UI.WebControls.DropDownList drpColumn;
    protected System.Web.UI.WebControls.Button Button2;
    protected System.Web.UI.HtmlControls.HtmlGenericControl divCodes;
    protected System.Web.UI.HtmlControls.HtmlGenericControl divBarCodes;

    protected void Page_Load(object sender, EventArgs e)
    {
       
    }
    /// <summary>
    /// Does nothing unless the validators pass; the result is either a PDF download or, on failure
    /// inside the PDF step, a script alert carrying the exception message.
    /// </summary>
    protected void Button2_Click(object sender, EventArgs e)
    {
        if (Page.IsValid)
        {
            NsCAPDAL.CAPEmpDAL objEmp = new NsCAPDAL.CAPEmpDAL();

            int iFrom = 0;
            int iTo = 0;
            int ntimes = 1;
            string sPrefix = "";
            
          

            // Empty range boxes leave 0; non-numeric text makes Convert.ToInt32 throw here, before
            // any file is created and outside the try block.
            if (txtFromNo.Text.Trim() != string.Empty)
            {
                iFrom = Convert.ToInt32(txtFromNo.Text.Trim());
            }
            if (txtToNo.Text.Trim() != string.Empty)
            {
                iTo = Convert.ToInt32(txtToNo.Text.Trim());
            }
            // A value of 0 or less imports no copies below, so only blank positions remain.
            ntimes = Convert.ToInt32(txtNoOfLabels.Text.Trim());

            sPrefix = txtPrefix.Text.Trim();

            DataTable dt = null;
            // A non-empty accession list takes precedence: range and prefix are then passed as 0,
            // 0 and an empty string.
            if (txtAccnos.Text.Trim() == string.Empty)
            {
                dt = objEmp.AccessionNoSearch(iFrom, iTo, sPrefix, "");
            }
            else
            {
                dt = objEmp.AccessionNoSearch(0, 0, "", txtAccnos.Text.Trim());
            }
            // slno holds each label's position on the sheet, numbered from 1 left to right across
            // rows of five.
            dt.Columns.Add("slno", typeof(Int32));


            int iColumn = Convert.ToInt16(drpColumn.SelectedItem.Value);
            int iRow = Convert.ToInt16(drpRow.SelectedItem.Value);

            // The sheet is five labels wide, so row 2, column 3 gives (2-1)*5+3 = 8; iSkip is the
            // next position to hand out.
            int iStartLabel = ((iRow - 1) * 5 + iColumn);
            int iSkip = iStartLabel;


            // dt2 shares dt's schema including slno. For each record, ntimes copies are imported
            // and then numbered in sequence: with start 8 and two copies each, records A and B get
            // positions 8, 9 and 10, 11.
            DataTable dt2 = dt.Clone();
            foreach (DataRow mydr in dt.Rows)
            {
                for (int i = 0; i < ntimes; i++)
                {
                    dt2.ImportRow(mydr);
                }
                // Finds the copies just imported by matching accno; this expects accno to differ
                // between records, since earlier rows with the same value would be renumbered as
                // well.
                DataRow[] _dr = dt2.Select("accno='" + mydr["accno"].ToString() + "'");
                foreach (DataRow dr in _dr)
                {
                    dr["slno"] = iSkip;
                    iSkip = iSkip + 1;
                }
               
            }
            
            




            DataRow drNew = null;

            // Positions 1 to iStartLabel-1 become rows with only slno set, so their accno is null
            // and they print as empty cells; a start of 8 adds seven blanks.
            for (int i = 1; i < iStartLabel; i++)
            {
                drNew = dt2.NewRow();
                drNew["slno"] = i;
                dt2.Rows.Add(drNew);
            }
            dt2.AcceptChanges();
            // Sorting by slno puts the blanks ahead of the labels, and dt3 receives rows in that
            // order because the grid fills cell by cell in row order.
            DataRow[] drs = dt2.Select("", "slno");
            DataTable dt3 = dt.Clone();
            foreach (DataRow dr in drs)
            {
                dt3.ImportRow(dr);
            }

            // The division is integer division done before conversion to double, so 11 rows give
            // 2.
            double iRowCount = dt3.Rows.Count / 5;
            if (dt3 != null)
            {
                if (iRowCount > 0 || dt3.Rows.Count < 5)
                {
                    int _row = Convert.ToInt16(Math.Round(iRowCount, 0)) + 1;
                    // Pads to a multiple of five because iTextSharp does not render a PdfPTable
                    // row with missing cells; 11 rows give (5-1)%5 = 4 blanks, 10 rows give 0.
                    int _iRemainingBlanks = (5 - dt3.Rows.Count % 5) % 5;
                    DataRow drNew1 = null;
                    for (int i = 0; i < _iRemainingBlanks; i++)
                    {
                        drNew1 = dt3.NewRow();
                        dt3.Rows.Add(drNew1);
                    }

                }
            }

            // A4 page with small margins in points; the labels sit five across the full width in
            // cells 66.5 pt tall.
            iTextSharp.text.Document doc = new iTextSharp.text.Document(iTextSharp.text.PageSize.A4, 11.33f, 11.33f, 13f, 13f);
            string sTempPhotoPath = Server.MapPath("..\\TempPhotos");
            // The name joins range, copy count, a timestamp from
            // General.ConvertUTCTimeToIndianTime and eight hex characters of a GUID, so
            // simultaneous requests get distinct files; FileMode.CreateNew throws if the name
            // already exists, which the catch reports.
            string strFile = sTempPhotoPath + "/" + iFrom +"_"+ iTo  +"_"+ntimes+ "_" +General.ConvertUTCTimeToIndianTime().ToString("ddMMyyyyHHmmss") + "_" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".pdf";
            try
            {





                PdfWriter pw = PdfWriter.GetInstance(doc, new System.IO.FileStream(strFile, System.IO.FileMode.CreateNew));


                doc.Open();
                iTextSharp.text.pdf.PdfContentByte cb = pw.DirectContent;

                // Outer grid: one cell per dt3 row, filled left to right and wrapping every five
                // cells.
                iTextSharp.text.pdf.PdfPTable table1 = new iTextSharp.text.pdf.PdfPTable(5);
                table1.WidthPercentage = 100f;

                table1.DefaultCell.Border = iTextSharp.text.Rectangle.NO_BORDER;
                table1.DefaultCell.HorizontalAlignment = iTextSharp.text.Rectangle.ALIGN_CENTER;
                table1.DefaultCell.VerticalAlignment = iTextSharp.text.Rectangle.ALIGN_BOTTOM;
                table1.DefaultCell.FixedHeight = 66.50f;
                table1.DefaultCell.Padding = 0f;

                iTextSharp.text.pdf.PdfPTable _table;
                iTextSharp.text.pdf.PdfPCell _cell;
                iTextSharp.text.Font _normalfont;
                iTextSharp.text.Font _normalfont1;
                iTextSharp.text.Font _boldfont;
                string sACCNO;
                string sTitle;
                string TitleTop;

               

                iTextSharp.text.pdf.Barcode128 barcode;
                iTextSharp.text.Image img;
                iTextSharp.text.pdf.PdfPCell cellSpace;

                foreach (DataRow dr in dt3.Rows)
                {




                    // Each label is a nested three-column table, but every cell spans all three
                    // columns, so its content stacks in one full-width column.
                    _table = new iTextSharp.text.pdf.PdfPTable(new float[] { 14f, 85f, 14f });
                    _table.DefaultCell.Border = iTextSharp.text.Rectangle.NO_BORDER;
                    _table.DefaultCell.HorizontalAlignment = iTextSharp.text.Element.ALIGN_CENTER;
                    _table.DefaultCell.VerticalAlignment = iTextSharp.text.Element.ALIGN_BOTTOM;

                    sACCNO = dr["accno"].ToString();
                    // Padding rows have a DBNull accno whose ToString is empty, so they take the
                    // else branch and get a single empty cell.
                    if (sACCNO != string.Empty)
                    {
                        _normalfont = new iTextSharp.text.Font(iTextSharp.text.pdf.BaseFont.CreateFont(iTextSharp.text.pdf.BaseFont.HELVETICA, iTextSharp.text.pdf.BaseFont.WINANSI, false), 7, iTextSharp.text.Font.NORMAL);
                        _normalfont1 = new iTextSharp.text.Font(iTextSharp.text.pdf.BaseFont.CreateFont(iTextSharp.text.pdf.BaseFont.HELVETICA, iTextSharp.text.pdf.BaseFont.WINANSI, false), 8, iTextSharp.text.Font.BOLD);
                        _boldfont = new iTextSharp.text.Font(iTextSharp.text.pdf.BaseFont.CreateFont(iTextSharp.text.pdf.BaseFont.HELVETICA, iTextSharp.text.pdf.BaseFont.WINANSI, false), 8, iTextSharp.text.Font.BOLD);

                        // acc_no prints as a text line above the barcode, or a dash when empty.
                        sTitle = dr["acc_no"].ToString() == string.Empty ? "-" : dr["acc_no"].ToString();
                        TitleTop = General.CollegeShortName + " -  LIBRARY";


                        // Empty first and last cells frame the content: college title, acc_no
                        // line, barcode, then the accession number in bold.
                        _cell = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(""));
                        _cell.Colspan = 3;
                        _cell.Border = iTextSharp.text.pdf.PdfPCell.NO_BORDER;
                        _cell.HorizontalAlignment = iTextSharp.text.pdf.PdfPCell.ALIGN_CENTER;
                        _cell.VerticalAlignment = iTextSharp.text.pdf.PdfPCell.ALIGN_BOTTOM;
                        _cell.Padding = 0f;
                        _table.AddCell(_cell);

                        _cell = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(TitleTop, _boldfont));
                        _cell.Colspan = 3;
                        _cell.Border = iTextSharp.text.pdf.PdfPCell.NO_BORDER;
                        _cell.HorizontalAlignment = iTextSharp.text.pdf.PdfPCell.ALIGN_CENTER;
                        _cell.VerticalAlignment = iTextSharp.text.pdf.PdfPCell.ALIGN_BOTTOM;
                        _cell.Padding = 0f;

                        _table.AddCell(_cell);

                        _cell = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(sTitle, _normalfont));
                        _cell.Colspan = 3;
                        _cell.Border = iTextSharp.text.pdf.PdfPCell.NO_BORDER;
                        _cell.HorizontalAlignment = iTextSharp.text.pdf.PdfPCell.ALIGN_CENTER;
                        _cell.VerticalAlignment = iTextSharp.text.pdf.PdfPCell.ALIGN_BOTTOM;
                        _cell.Padding = 1f;
                        _table.AddCell(_cell);

                        barcode = new iTextSharp.text.pdf.Barcode128();
                        barcode.CodeType = Barcode.CODE128;

                        // Codes shorter than four characters are left-padded with zeros for the
                        // barcode only, so 57 encodes as 0057 while the text line below still
                        // prints 57.
                        if (sACCNO.Trim().Length < 4)
                        {
                            sACCNO = sACCNO.PadLeft(4, '0');
                        }

                        barcode.Code = sACCNO;
                        // A null Font stops Barcode128 from drawing its own text under the bars,
                        // since the accession number is added as a separate cell.
                        barcode.Font = null;
                        barcode.Extended = false;
                        // Renders the bars through the writer's DirectContent into an image; the
                        // null arguments leave bar and text colours at their defaults.
                        img = barcode.CreateImageWithBarcode(cb, null, null);

                        _cell = new iTextSharp.text.pdf.PdfPCell(img);
                        _cell.Colspan = 3;
                        _cell.Border = iTextSharp.text.pdf.PdfPCell.NO_BORDER;
                        _cell.HorizontalAlignment = iTextSharp.text.pdf.PdfPCell.ALIGN_CENTER;
                        _cell.VerticalAlignment = iTextSharp.text.pdf.PdfPCell.ALIGN_BOTTOM;
                        _cell.Padding = 0f;
                        _table.AddCell(_cell);

                        _cell = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(dr["accno"].ToString(), _normalfont1));
                        _cell.Colspan = 3;
                        _cell.Border = iTextSharp.text.pdf.PdfPCell.NO_BORDER;
                        _cell.HorizontalAlignment = iTextSharp.text.pdf.PdfPCell.ALIGN_CENTER;
                        _cell.VerticalAlignment = iTextSharp.text.pdf.PdfPCell.ALIGN_BOTTOM;
                        _cell.Padding = 0f;
                        _table.AddCell(_cell);

                        _cell = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(""));
                        _cell.Colspan = 3;
                        _cell.Border = iTextSharp.text.pdf.PdfPCell.NO_BORDER;
                        _cell.HorizontalAlignment = iTextSharp.text.pdf.PdfPCell.ALIGN_CENTER;
                        _cell.VerticalAlignment = iTextSharp.text.pdf.PdfPCell.ALIGN_BOTTOM;
                        _cell.Padding = 0f;
                        _table.AddCell(_cell);
                    }
                    else
                    {
                        cellSpace = new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(""));
                        cellSpace.Colspan = 3;
                        cellSpace.Border = iTextSharp.text.pdf.PdfPCell.NO_BORDER;
                        cellSpace.HorizontalAlignment = iTextSharp.text.pdf.PdfPCell.ALIGN_CENTER;
                        cellSpace.VerticalAlignment = iTextSharp.text.pdf.PdfPCell.ALIGN_BOTTOM;
                        cellSpace.Padding = 0f;
                        _table.AddCell(cellSpace);
                    }
                    // Adding the nested table as a cell makes it occupy one grid slot at the
                    // default fixed height.
                    table1.AddCell(_table);
                }


                doc.Add(table1);
                doc.Close();
            }
            catch (Exception ex)
            {
                // Emptying strFile tells the finally block to skip the download, so the postback
                // shows the alert instead.
                strFile = "";
                ClientScript.RegisterStartupScript(GetType(), "error", "alert('" + HttpUtility.JavaScriptStringEncode("The labels could not be made: " + ex.Message) + "');", true);
            }
            finally
            {
                // Reached with a name only after success, because the catch empties strFile.
                if (strFile != "")
                {
                    downloadPdf(strFile);
                }
            }
        }
    }


    /// <summary>
    /// Sends the file as an attachment named by its last path segment; Flush pushes the bytes out
    /// before the file is deleted from TempPhotos, and Response.End stops any further page output.
    /// </summary>
    public void downloadPdf(string fileName)
    {
        Response.ContentType = "application/pdf";
        Response.AppendHeader("Content-Disposition", "attachment; filename=" + System.IO.Path.GetFileName(fileName));
        Response.TransmitFile(fileName);
        Response.Flush();
        System.IO.File.Delete(fileName);
        Response.End();

    }


    /// <summary>
    /// Starts the file's associated application with the Print verb on the machine running this
    /// code, with its window hidden.
    /// </summary>
    public void printPDF(string fileName)
    {
        //To print pdf
        System.Diagnostics.Process objprocess = new System.Diagnostics.Process();

        objprocess.StartInfo.FileName = fileName;
        objprocess.StartInfo.Verb = "Print";
        objprocess.StartInfo.CreateNoWindow = true;
        objprocess.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;

        System.Drawing.Printing.PrinterSettings objPS = new System.Drawing.Printing.PrinterSettings();
        objPS.DefaultPageSettings.Landscape = true;
        objprocess.Start();
    }
}
