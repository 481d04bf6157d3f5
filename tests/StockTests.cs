/*
 * Tests the barcode label page and the stock verification upload. Labels posts the label form and
 * returns the PDF bytes. Content inflates the PDF's streams, and Places reads back the label
 * column and row where each accession number was drawn, so layout checks compare positions instead
 * of bytes. The upload test counts files in src/TempPhotos to check that the upload creates one
 * and the verification call removes it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace CAP.Tests
{
    public class StockTests
    {
        const string Page = "Library/Library_BarcodeGeneration.aspx";

        // Books SK81071..SK81075 (prefix SK, serials 81071..81075) of the first sample edition.
        static StockTests()
        {
            // Adds any of the five SK copies that are missing, matched by prefix and serial, all
            // under the lowest existing edition id.
            Site.Sql("insert into books (acc_no, acc_prefix, acc_serial, edition_id) select 'SK' || s, 'SK', s, " +
                     "(select min(edition_id) from book_editions) from generate_series(81071, 81075) s " +
                     "where not exists (select 1 from books where acc_prefix = 'SK' and acc_serial = s)");
        }

        static byte[] Labels(Site site, string from, string to, string list, string count, string row, string column)
        {
            // The prefix is sent only for a range. A list gives full accession numbers, so its
            // prefix stays empty.
            return site.PostBytes(Page, new Dictionary<string, string>
            {
                ["txtPrefix"] = from == "" ? "" : "SK", ["txtFromNo"] = from, ["txtToNo"] = to, ["txtAccnos"] = list,
                ["txtNoOfLabels"] = count, ["drpRow"] = row, ["drpColumn"] = column, ["Button2"] = "Generate PDF"
            });
        }

        // The PDF's content streams, inflated (FlateDecode), as text.
        static string Content(byte[] pdf)
        {
            Assert.StartsWith("%PDF-", Encoding.ASCII.GetString(pdf, 0, 5));
            // Latin1 maps each byte to one character and back, so binary stream data survives the
            // regex and is restored byte for byte.
            string raw = Encoding.Latin1.GetString(pdf), text = "";
            foreach (Match m in Regex.Matches(raw, "stream\r?\n(.*?)\r?\nendstream", RegexOptions.Singleline))
            {
                // Every stream is assumed to be zlib-compressed, and ZLibStream expects the zlib
                // header.
                using (var z = new ZLibStream(new MemoryStream(Encoding.Latin1.GetBytes(m.Groups[1].Value)), CompressionMode.Decompress))
                using (var r = new StreamReader(z, Encoding.Latin1))
                {
                    text += r.ReadToEnd();
                }
            }
            return text;
        }

        // Label places (column 1..5, row 1..) of each accession no line under the bars (bold, 8 pt), in the order drawn.
        static List<Tuple<string, int, int>> Places(byte[] pdf)
        {
            // Example: labelWidth = (595 - 22.66) / 5 = 114.468, so x = 240.27 gives (240.27 -
            // 11.33) / 114.468 = 2.0, which is column 3. top is 829, so y = 758.5 gives (829 - 4 -
            // 758.5) / 66.5 = 1, which is row 2.
            const float labelWidth = (595f - 2 * 11.33f) / 5, top = 842f - 13f;
            return Regex.Matches(Content(pdf), @"1 0 0 1 ([\d.]+) ([\d.]+) Tm\s+/F1 8 Tf\s+2 Tr\s+[\d.]+ w\s+\((SK\d+)\)Tj").Select(m => Tuple.Create(m.Groups[3].Value,
                (int)((float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) - 11.33f) / labelWidth) + 1,
                (int)((top - 4 - float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture)) / 66.5f) + 1)).ToList();
        }

        [Fact]
        public void PrintsLabelsForARangeFromTheChosenRowAndColumn()
        {
            // Starting at row 2, column 3, the five labels fill columns 3 to 5 and then wrap to
            // columns 1 and 2 of row 3.
            byte[] pdf = Labels(new Site(), "81071", "81075", "", "1", "2", "3");
            Assert.Equal(new[]
            {
                Tuple.Create("SK81071", 3, 2), Tuple.Create("SK81072", 4, 2), Tuple.Create("SK81073", 5, 2),
                Tuple.Create("SK81074", 1, 3), Tuple.Create("SK81075", 2, 3)
            }, Places(pdf));
            // The PDF is returned directly, and no file named after the range may be left in
            // TempPhotos.
            Assert.Empty(Directory.GetFiles(TempPhotos(), "81071_81075_*.pdf"));
            // A range with no books yields a document with no pages, and the page reports that
            // error.
            Assert.Contains("The labels could not be made: The document has no pages.", Encoding.UTF8.GetString(Labels(new Site(), "91071", "91075", "", "1", "1", "1")));
        }

        [Fact]
        public void PrintsEachListedAccessionNoAsManyTimesAsAsked()
        {
            byte[] pdf = Labels(new Site(), "", "", "SK81073, SK81071", "3", "1", "1");
            // List order is kept, with each number repeated three times, and columns wrap back to
            // 1 after 5.
            Assert.Equal(new[] { "SK81073", "SK81073", "SK81073", "SK81071", "SK81071", "SK81071" }, Places(pdf).Select(p => p.Item1));
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 1 }, Places(pdf).Select(p => p.Item2));
        }

        [Fact]
        public void AnEmptyNumberOfLabelsIsStoppedByItsValidator()
        {
            // With the count empty, the validator blocks the post, so the page comes back without
            // a PDF.
            string page = Encoding.UTF8.GetString(Labels(new Site(), "81071", "81072", "", "", "1", "1"));
            Assert.DoesNotContain("%PDF", page);
            Assert.Contains("Enter the number of labels", page);
        }

        static string TempPhotos()
        {
            string dir = AppContext.BaseDirectory;
            // Walks up from the build output directory until the folder containing src/TempPhotos
            // is found.
            while (!Directory.Exists(Path.Combine(dir, "src", "TempPhotos")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            }
            return Path.Combine(dir, "src", "TempPhotos");
        }

        [Fact]
        public void UploadsTheSheetAndCallsTheVerification()
        {
            var site = new Site();
            string page = site.PostFile("Library/stockverify.aspx", new Dictionary<string, string> { ["txtSheet"] = "Sheet1", ["btnVerify"] = "Verify" },
                "fuSheet", "stock.xls", Encoding.ASCII.GetBytes("AccNo\r\n1001\r\n"));
            // The postback answers with a script call that starts the verification for the saved
            // extension and sheet.
            Assert.Contains("_verify('.xls', 'Sheet1');", page);
            int uploaded = Directory.GetFiles(TempPhotos(), "SV_*.xls").Length;
            Assert.True(uploaded > 0);

            string answer = (string)site.Call("Library_stockverify", "VerifyLibraryStock", ".xls", "Sheet1");
            Assert.Contains("Microsoft.Jet.OLEDB.4.0 provider exists only on Windows<br/>No data in excel file", answer);
            // The verification call removes exactly one uploaded sheet, even though reading it
            // failed.
            Assert.Equal(uploaded - 1, Directory.GetFiles(TempPhotos(), "SV_*.xls").Length);

            // A post without a file shows the validation text and starts no verification.
            string none = site.Post("Library/stockverify.aspx", new Dictionary<string, string> { ["btnVerify"] = "Verify" });
            Assert.Contains("Choose the Excel file", none);
            Assert.DoesNotContain("_verify('", none);
        }
    }
}
