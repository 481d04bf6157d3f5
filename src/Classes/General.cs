using System;
using System.Data;
using System.Globalization;

// Helpers shared by the pages: dates, numbers and the common report HTML.
public class General
{
    // issuetostudent
    public static string CollegeCode
    {
        get { throw new NotImplementedException(); }
    }

    // Library_BarcodeGeneration
    public static string CollegeShortName
    {
        get { throw new NotImplementedException(); }
    }

    // Client date dd/MM/yyyy -> yyyy-MM-dd for SQL; "" stays "", other text is passed on as it is.
    public static string DateConversion(string date)
    {
        DateTime d;
        if (string.IsNullOrEmpty(date))
        {
            return "";
        }
        if (DateTime.TryParseExact(date.Trim(), new[] { "dd/MM/yyyy", "d/M/yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
        {
            return d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
        return date;
    }

    // True when the text is a whole number that int.Parse accepts.
    public static bool IsNumber(string value)
    {
        int n;
        return int.TryParse(value, out n);
    }

    public static DateTime ConvertUTCTimeToIndianTime()
    {
        return DateTime.UtcNow.AddHours(5.5);
    }

    public static string ToProperCase(string text)
    {
        return text == null ? null : CultureInfo.InvariantCulture.TextInfo.ToTitleCase(text.ToLower());
    }

    // rptmissingjournals, subscriptionreport
    public static string IndianDateFormat(DateTime date)
    {
        return date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
    }

    // accessionhistory
    public static void GetStartAndEndNo_Grid(int pageNo, int rowsPerPage, ref int start, ref int end)
    {
        throw new NotImplementedException();
    }

    public static string ReportHead(string title)
    {
        return "<div class='MainHead' align='center'>LIBRARY</div><div class='reportHeading2' align='center'>" + title + "</div>";
    }

    // Print, Excel export of the report (id tblReport) and, with a script, Close.
    public static string AppendUtilityButtons(bool showExport, string cancelScript)
    {
        string html = "<div align='center'><input type='button' class='buttonStyle' value='Print' onclick=\"window.print()\"/> ";
        if (showExport)
        {
            html += "<input type='button' class='buttonStyle' value='Export' onclick=\"ExportToExcel(this,'tblReport')\"/> ";
        }
        if (cancelScript != "")
        {
            html += "<input type='button' class='buttonStyle' value='Close' onclick=\"" + cancelScript + "\"/>";
        }
        return html + "</div>";
    }

    // rptlibgeneral ("tblReport1")
    public static string AppendUtilityButtons(string elementId)
    {
        throw new NotImplementedException();
    }

    // journalnew, libreports
    // The accessory chooser (select ddlAccessories; value "" = none).
    public static string LibraryJournalAccessories()
    {
        return "<select id='ddlAccessories'><option value=''>-None-</option><option>CD</option><option>DVD</option>" +
            "<option>Booklet</option><option>Map</option><option>Poster</option></select>";
    }

    // BookSearch, Opac1: <select> HTML
    public string FillDropdowns(DataTable dt, string selectId, string textField, string valueField, string firstItemText, string onChange, string cssClass)
    {
        throw new NotImplementedException();
    }

    // booktitles, BookSearchUC
    public string FillDepartmentsCheckBoxList()
    {
        throw new NotImplementedException();
    }

    // libbudget
    public DataTable GetLibBudgetArea()
    {
        throw new NotImplementedException();
    }

    // libfinesreceipt
    public string AppendStudentPhoto(string rollNo)
    {
        throw new NotImplementedException();
    }

    // libfinesreceipt
    public string EncryptPhoto(string text)
    {
        throw new NotImplementedException();
    }

    // libfinesreceipt: inverse of EncryptPhoto
    public string DecryptPhoto(string text)
    {
        throw new NotImplementedException();
    }
}
