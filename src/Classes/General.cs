using System;
using System.Data;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Web;

// Helpers shared by the pages: dates, numbers and the common report HTML.
public class General
{
    // issuetostudent: the college part of a roll no, from appSettings "CollegeCode".
    public static string CollegeCode
    {
        // A missing "CollegeCode" key gives an empty string, not null.
        get { return System.Configuration.ConfigurationManager.AppSettings["CollegeCode"] ?? ""; }
    }

    // Library_BarcodeGeneration: label heading, from appSettings "CollegeShortName".
    public static string CollegeShortName
    {
        // Falls back to "CAP" when the "CollegeShortName" key is missing.
        get { return System.Configuration.ConfigurationManager.AppSettings["CollegeShortName"] ?? "CAP"; }
    }

    // Client date dd/MM/yyyy -> yyyy-MM-dd for SQL; "" stays "", other text is passed on as it is.
    public static string DateConversion(string date)
    {
        DateTime d;
        if (string.IsNullOrEmpty(date))
        {
            return "";
        }
        // InvariantCulture keeps the server's culture out of parsing. The "d/M/yyyy" form also
        // accepts a day or month with no leading zero.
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
        // This is a fixed +5:30 offset with no daylight saving. The result keeps DateTimeKind.Utc,
        // so ToLocalTime or ToUniversalTime would shift it a second time.
        return DateTime.UtcNow.AddHours(5.5);
    }

    public static string ToProperCase(string text)
    {
        // The text is lowercased first because ToTitleCase leaves all-caps words as they are, e.g.
        // "DATA MINING" -> "Data Mining".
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
        // A pageNo below 1 counts as page 1. Example: page 3 with 10 rows gives start 21 and end
        // 30.
        start = (Math.Max(pageNo, 1) - 1) * rowsPerPage + 1;
        end = start + rowsPerPage - 1;
    }

    // Heading of a printable report (inside a cell of the report's table).
    public static string ReportHead(string title)
    {
        return "<table width='100%' cellspacing='0'><tr><td align='center' class='reportHeading1'>CAP LIBRARY</td></tr>" +
            "<tr><td align='center' class='reportHeading2'>" + title + "</td></tr></table>";
    }

    // Print / Export / Cancel buttons under a report held in div#tblReport.
    public static string AppendUtilityButtons(bool showExport, string cancelScript)
    {
        return UtilityButtons(showExport ? "tblReport" : "", cancelScript);
    }

    // rptlibgeneral ("tblReport1")
    public static string AppendUtilityButtons(string elementId)
    {
        return UtilityButtons(elementId, "");
    }

    // Print, Export of the element exportId (none when ""), and Cancel running cancelScript (none when "").
    static string UtilityButtons(string exportId, string cancelScript)
    {
        // The cancel script goes inside a double-quoted onclick attribute, so it must not contain
        // double quotes.
        return "<center><input type='button' value='Print' class='buttonStyle' onclick='window.print()'/>&nbsp;" +
            (exportId != "" ? "<input type='button' value='Export' class='buttonStyle' onclick=\"ExportToExcel(this,'" + exportId + "')\"/>&nbsp;" : "") +
            (cancelScript != "" ? "<input type='button' value='Cancel' class='buttonStyle' onclick=\"" + cancelScript + "\"/>" : "") + "</center>";
    }

    // journalnew, libreports
    // <select id='ddlAccessories'>: material that comes with a book or journal issue.
    public static string LibraryJournalAccessories()
    {
        string html = "<select id='ddlAccessories'><option value=''>-Select-</option>";
        foreach (string item in new[] { "CD", "DVD", "Floppy", "Cassette", "Map", "Booklet" })
        {
            html += "<option value='" + item + "'>" + item + "</option>";
        }
        return html + "</select>";
    }

    // BookSearch, Opac1: <select> HTML
    public string FillDropdowns(DataTable dt, string selectId, string textField, string valueField, string firstItemText, string onChange, string cssClass)
    {
        StringBuilder sb = new StringBuilder("<select id='" + selectId + "' name='" + selectId + "'");
        // An empty onChange or cssClass leaves that attribute out.
        sb.Append((onChange != "" ? " onchange=\"" + onChange + "\"" : "") + (cssClass != "" ? " class='" + cssClass + "'" : "") + ">");
        if (firstItemText != "")
        {
            // The placeholder option has value '0', so the server reads 0 when nothing is chosen.
            sb.Append("<option value='0'>" + HttpUtility.HtmlEncode(firstItemText) + "</option>");
        }
        // A null table gives only the placeholder option.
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
        return new NsCAPDAL.CAPEmpDAL().GetLibraryBudgetAreas();
    }

    // libfinesreceipt
    public string AppendStudentPhoto(string rollNo)
    {
        return "<img src='../images/imgna.gif' alt='" + HttpUtility.HtmlAttributeEncode(rollNo) + "' height='100' width='100'/>";
    }

    /// <summary>
    /// SHA-256 yields 32 bytes, so Aes runs with a 256-bit key. Changing the phrase makes every
    /// earlier value decrypt to "".
    /// </summary>
    static readonly byte[] HiddenValueKey = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("CAP library hidden values"));

    // libfinesreceipt: AES, then base64 (no quotes, safe in an HTML attribute).
    public string EncryptHiddenValue(string text)
    {
        // Aes.Create makes a fresh random IV for each call, so the same text encrypts differently
        // every time. Output is the 16-byte IV followed by the ciphertext. Example: 5 bytes of
        // text -> 16 + 16 = 32 bytes -> 44 base64 characters.
        using (Aes aes = Aes.Create())
        {
            aes.Key = HiddenValueKey;
            byte[] data = Encoding.UTF8.GetBytes(text);
            byte[] sealedData = aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length);
            byte[] all = new byte[aes.IV.Length + sealedData.Length];
            aes.IV.CopyTo(all, 0);
            sealedData.CopyTo(all, aes.IV.Length);
            return Convert.ToBase64String(all);
        }
    }

    // libfinesreceipt: inverse of EncryptHiddenValue; "" for text it did not make.
    public string DecryptHiddenValue(string text)
    {
        try
        {
            byte[] all = Convert.FromBase64String(text);
            using (Aes aes = Aes.Create())
            {
                aes.Key = HiddenValueKey;
                // 16 is the AES IV size and matches the prefix that EncryptHiddenValue writes.
                // Input shorter than 16 bytes throws here and ends in the catch.
                byte[] iv = new byte[16];
                Array.Copy(all, iv, 16);
                aes.IV = iv;
                return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(all, 16, all.Length - 16));
            }
        }
        catch (Exception)
        {
            // Bad base64, too short input and padding errors all land here. An encrypted empty
            // string and a failure therefore look the same.
            return "";
        }
    }
}
