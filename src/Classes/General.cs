using System;
using System.Data;
using System.Globalization;
using System.Text;
using System.Web;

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

    // Print / Export buttons under a report in div#tblReport; a Close button when cancelScript is given.
    public static string AppendUtilityButtons(bool showExport, string cancelScript)
    {
        return "<div class='utilityButtons'><input type='button' value='Print' class='buttonStyle' onclick='window.print()'/>" +
            (showExport ? "<input type='button' value='Export to Excel' class='buttonStyle' onclick=\"ExportToExcel(this,'tblReport')\"/>" : "") +
            (cancelScript != "" ? "<input type='button' value='Close' class='buttonStyle' onclick=\"" + cancelScript + "\"/>" : "") + "</div>";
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
        StringBuilder sb = new StringBuilder("<select id='" + selectId + "' name='" + selectId + "'");
        sb.Append((onChange != "" ? " onchange=\"" + onChange + "\"" : "") + (cssClass != "" ? " class='" + cssClass + "'" : "") + ">");
        if (firstItemText != "")
        {
            sb.Append("<option value='0'>" + HttpUtility.HtmlEncode(firstItemText) + "</option>");
        }
        if (dt != null)
        {
            foreach (DataRow dr in dt.Rows)
            {
                sb.Append("<option value='" + HttpUtility.HtmlAttributeEncode(dr[valueField].ToString()) + "'>" + HttpUtility.HtmlEncode(dr[textField].ToString()) + "</option>");
            }
        }
        return sb.Append("</select>").ToString();
    }

    // booktitles, BookSearchUC
    // Check boxes (class chkDept, value DepartmentId) of every department.
    public string FillDepartmentsCheckBoxList()
    {
        StringBuilder sb = new StringBuilder("<div id='divDepartments'>");
        foreach (DataRow dr in new NsCAPDAL.CAPAdminDAL().GetDepartments(0).Rows)
        {
            sb.Append("<label><input type='checkbox' class='chkDept' value='" + dr["DepartmentId"] + "'/>" + HttpUtility.HtmlEncode(dr["DepartmentName"].ToString()) + "</label><br/>");
        }
        return sb.Append("</div>").ToString();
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
