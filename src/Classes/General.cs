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
        throw new NotImplementedException();
    }

    // accessionhistory
    public static void GetStartAndEndNo_Grid(int pageNo, int rowsPerPage, ref int start, ref int end)
    {
        throw new NotImplementedException();
    }

    public static string ReportHead(string title)
    {
        throw new NotImplementedException();
    }

    public static string AppendUtilityButtons(bool showExport, string cancelScript)
    {
        throw new NotImplementedException();
    }

    // rptlibgeneral ("tblReport1")
    public static string AppendUtilityButtons(string elementId)
    {
        throw new NotImplementedException();
    }

    // journalnew, libreports
    public static string LibraryJournalAccessories()
    {
        throw new NotImplementedException();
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
        return new NsCAPDAL.CAPEmpDAL().GetLibraryBudgetAreas();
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
