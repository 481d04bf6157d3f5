// Stand-in for iTextSharp (iText 5), which no registry serves here; only the members CAP's barcode page calls.
// It writes a real PDF: text in the standard Helvetica fonts (WinAnsi), Code 128 bars as filled rectangles.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using iTextSharp.text;

namespace iTextSharp.text.pdf
{
    public class BaseFont
    {
        public const string HELVETICA = "Helvetica";
        public const string WINANSI = "Cp1252";

        public static BaseFont CreateFont(string name, string encoding, bool embedded)
        {
            return new BaseFont();
        }

        // Advance widths (1/1000 of the size) of Helvetica and Helvetica-Bold, characters 32..126.
        static readonly short[] Plain = {
            278,278,355,556,556,889,667,191,333,333,389,584,278,333,278,278,556,556,556,556,556,556,556,556,556,556,278,278,584,584,584,556,
            1015,667,667,722,722,667,611,778,722,278,500,667,556,833,722,778,667,778,722,667,611,722,667,944,667,667,611,278,278,278,469,556,
            333,556,556,500,556,556,278,556,556,222,222,500,222,833,556,556,556,556,333,500,278,556,500,722,500,500,500,334,260,334,584 };
        static readonly short[] Bold = {
            278,333,474,556,556,889,722,238,333,333,389,584,278,333,278,278,556,556,556,556,556,556,556,556,556,556,333,333,584,584,584,611,
            975,722,722,722,722,667,611,778,722,278,556,722,611,833,722,778,667,778,722,667,611,722,667,944,667,667,611,333,278,333,584,556,
            333,556,611,556,611,556,333,611,611,278,278,556,278,889,611,611,611,611,389,556,333,611,556,778,556,556,500,389,280,389,584 };

        internal static float Width(string text, float size, bool bold)
        {
            short[] w = bold ? Bold : Plain;
            return text.Sum(c => c >= 32 && c <= 126 ? w[c - 32] : 556) * size / 1000f;
        }
    }

    public class PdfContentByte
    {
        readonly StringBuilder ops = new StringBuilder();

        internal void Op(string format, params float[] args)
        {
            ops.AppendFormat(CultureInfo.InvariantCulture, format, args.Select(a => (object)Math.Round(a, 3)).ToArray()).Append('\n');
        }

        internal void Text(string text, float x, float y, float size, bool bold)
        {
            string s = new string(text.Select(c => c > 255 ? '?' : c).ToArray());
            s = s.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
            ops.Append("BT /F" + (bold ? 2 : 1) + " ").Append(size.ToString(CultureInfo.InvariantCulture))
               .Append(" Tf ").Append(x.ToString("0.###", CultureInfo.InvariantCulture)).Append(' ')
               .Append(y.ToString("0.###", CultureInfo.InvariantCulture)).Append(" Td (").Append(s).Append(") Tj ET\n");
        }

        public override string ToString()
        {
            return ops.ToString();
        }
    }

    public class PdfWriter
    {
        readonly Stream stream;
        readonly Document document;
        readonly List<PdfContentByte> pages = new List<PdfContentByte>();
        internal float Y;

        PdfWriter(Document document, Stream os)
        {
            this.document = document;
            stream = os;
            NewPage();
        }

        public static PdfWriter GetInstance(Document document, Stream os)
        {
            PdfWriter writer = new PdfWriter(document, os);
            document.Writer = writer;
            return writer;
        }

        public PdfContentByte DirectContent
        {
            get { return Content; }
        }

        internal PdfContentByte Content
        {
            get { return pages[pages.Count - 1]; }
        }

        internal void NewPage()
        {
            pages.Add(new PdfContentByte());
            Y = document.PageSize.Height - document.Top;
        }

        // Objects: 1 catalog, 2 page tree, 3 Helvetica, 4 Helvetica-Bold, then a page and its content per page.
        internal void Close()
        {
            Encoding latin1 = Encoding.GetEncoding(28591);
            List<byte[]> objects = new List<byte[]>();
            string kids = string.Join(" ", pages.Select((p, i) => (5 + 2 * i) + " 0 R"));
            objects.Add(latin1.GetBytes("<< /Type /Catalog /Pages 2 0 R >>"));
            objects.Add(latin1.GetBytes(string.Format(CultureInfo.InvariantCulture, "<< /Type /Pages /Kids [{0}] /Count {1} /MediaBox [0 0 {2} {3}] >>",
                kids, pages.Count, document.PageSize.Width, document.PageSize.Height)));
            objects.Add(latin1.GetBytes("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"));
            objects.Add(latin1.GetBytes("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica-Bold /Encoding /WinAnsiEncoding >>"));
            for (int i = 0; i < pages.Count; i++)
            {
                byte[] content = latin1.GetBytes(pages[i].ToString());
                objects.Add(latin1.GetBytes("<< /Type /Page /Parent 2 0 R /Resources << /Font << /F1 3 0 R /F2 4 0 R >> >> /Contents " + (6 + 2 * i) + " 0 R >>"));
                objects.Add(latin1.GetBytes("<< /Length " + content.Length + " >>\nstream\n").Concat(content).Concat(latin1.GetBytes("endstream")).ToArray());
            }
            MemoryStream pdf = new MemoryStream();
            Action<string> put = s => { byte[] b = latin1.GetBytes(s); pdf.Write(b, 0, b.Length); };
            put("%PDF-1.4\n");
            List<long> offsets = new List<long>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Position);
                put((i + 1) + " 0 obj\n");
                pdf.Write(objects[i], 0, objects[i].Length);
                put("\nendobj\n");
            }
            long xref = pdf.Position;
            put("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
            foreach (long offset in offsets)
            {
                put(offset.ToString("D10") + " 00000 n \n");
            }
            put("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            pdf.WriteTo(stream);
            stream.Close();
        }
    }

    public class PdfPCell : Rectangle
    {
        public PdfPCell() : base(0f, 0f)
        {
            Colspan = 1;
            Border = BOX;
            Padding = 2f;
        }

        public PdfPCell(Phrase phrase) : this()
        {
            Phrase = phrase;
        }

        public PdfPCell(Image image) : this()
        {
            Image = image;
        }

        public PdfPCell(PdfPTable table) : this()
        {
            Table = table;
        }

        // A cell for a nested table, taking the table's default cell settings (as AddCell(PdfPTable) does).
        internal PdfPCell(PdfPCell model, PdfPTable table) : this(table)
        {
            Border = model.Border;
            HorizontalAlignment = model.HorizontalAlignment;
            VerticalAlignment = model.VerticalAlignment;
            Padding = model.Padding;
            FixedHeight = model.FixedHeight;
        }

        public Phrase Phrase { get; private set; }
        public Image Image { get; private set; }
        public PdfPTable Table { get; private set; }
        public int Colspan { get; set; }
        public int Border { get; set; }
        public int HorizontalAlignment { get; set; }
        public int VerticalAlignment { get; set; }
        public float Padding { get; set; }
        public float FixedHeight { get; set; }

        float FontSize
        {
            get { return Phrase.Font == null ? 12f : Phrase.Font.Size; }
        }

        bool IsBold
        {
            get { return Phrase.Font != null && Phrase.Font.Style == Font.BOLD; }
        }

        // Content size for an inner width: one line of text, an image shrunk to fit, or a nested table.
        void Content(float inner, out float width, out float height)
        {
            width = 0f;
            height = 0f;
            if (Table != null)
            {
                width = inner;
                height = Table.Layout(inner).Sum(r => r.Height);
            }
            else if (Image != null)
            {
                float scale = Math.Min(1f, inner / Image.Width);
                width = Image.Width * scale;
                height = Image.Height * scale;
            }
            else if (Phrase != null && !string.IsNullOrEmpty(Phrase.Text))
            {
                width = BaseFont.Width(Phrase.Text, FontSize, IsBold);
                height = FontSize * 1.2f;
            }
        }

        internal float HeightAt(float width)
        {
            if (FixedHeight > 0f)
            {
                return FixedHeight;
            }
            float w, h;
            Content(width - 2 * Padding, out w, out h);
            return h + 2 * Padding;
        }

        internal void Draw(PdfContentByte cb, float x, float top, float width, float height)
        {
            if (Border != NO_BORDER)
            {
                cb.Op("0.5 w {0} {1} {2} {3} re S", x, top - height, width, height);
            }
            float inner = width - 2 * Padding, w, h;
            Content(inner, out w, out h);
            float free = height - 2 * Padding - h;
            float cTop = top - Padding - (VerticalAlignment == ALIGN_BOTTOM ? free : VerticalAlignment == ALIGN_MIDDLE ? free / 2f : 0f);
            float cLeft = x + Padding + (HorizontalAlignment == ALIGN_CENTER ? (inner - w) / 2f : HorizontalAlignment == ALIGN_RIGHT ? inner - w : 0f);
            if (Table != null)
            {
                foreach (PdfPTable.Row row in Table.Layout(inner))
                {
                    row.Draw(cb, cLeft, cTop);
                    cTop -= row.Height;
                }
            }
            else if (Image != null)
            {
                float scale = w / Image.Width;
                for (int i = 0; i < Image.Bars.Length; i += 2)
                {
                    cb.Op("{0} {1} {2} {3} re f", cLeft + Image.Bars[i] * scale, cTop - h, Image.Bars[i + 1] * scale, h);
                }
            }
            else if (h > 0f)
            {
                cb.Text(Phrase.Text, cLeft, cTop - FontSize, FontSize, IsBold);
            }
        }
    }

    public class PdfPTable : IElement
    {
        readonly float[] widths;
        readonly List<PdfPCell> cells = new List<PdfPCell>();

        public PdfPTable(int numColumns) : this(Enumerable.Repeat(1f, numColumns).ToArray())
        {
        }

        public PdfPTable(float[] relativeWidths)
        {
            widths = relativeWidths;
            DefaultCell = new PdfPCell();
            WidthPercentage = 80f;
        }

        public PdfPCell DefaultCell { get; private set; }
        public float WidthPercentage { get; set; }

        public void AddCell(PdfPCell cell)
        {
            cells.Add(cell);
        }

        public void AddCell(PdfPTable table)
        {
            cells.Add(new PdfPCell(DefaultCell, table));
        }

        internal class Row
        {
            public readonly List<Tuple<PdfPCell, float, float>> Cells = new List<Tuple<PdfPCell, float, float>>();
            public float Height;

            public void Draw(PdfContentByte cb, float x, float top)
            {
                foreach (var c in Cells)
                {
                    c.Item1.Draw(cb, x + c.Item2, top, c.Item3, Height);
                }
            }
        }

        // Cells fill the columns left to right, a new row when the columns are used up; a row is as high as its highest cell.
        internal List<Row> Layout(float width)
        {
            float unit = width / widths.Sum();
            List<Row> rows = new List<Row>();
            int col = widths.Length;
            foreach (PdfPCell cell in cells)
            {
                if (col + cell.Colspan > widths.Length)
                {
                    rows.Add(new Row());
                    col = 0;
                }
                int span = Math.Min(cell.Colspan, widths.Length - col);
                float x = widths.Take(col).Sum() * unit, w = widths.Skip(col).Take(span).Sum() * unit;
                rows[rows.Count - 1].Cells.Add(Tuple.Create(cell, x, w));
                rows[rows.Count - 1].Height = Math.Max(rows[rows.Count - 1].Height, cell.HeightAt(w));
                col += span;
            }
            return rows;
        }
    }

    public abstract class Barcode
    {
        public const int CODE128 = 9;

        public int CodeType { get; set; }
        public string Code { get; set; }
        public BaseFont Font { get; set; }
        public bool Extended { get; set; }

        public abstract Image CreateImageWithBarcode(PdfContentByte cb, BaseColor barColor, BaseColor textColor);
    }

    public class Barcode128 : Barcode
    {
        // Bar and space widths in modules of symbols 0..106 (103..105 start A/B/C, 106 stop).
        const string Patterns =
            "212222222122222221121223121322131222122213122312132212221213221312231212112232122132122231113222123122" +
            "123221223211221132221231213212223112312131311222321122321221312212322112322211212123212321232121111323" +
            "131123131321112313132113132311211313231113231311112133112331132131113123113321133121313121211331231131" +
            "213113213311213131311123311321331121312113312311332111314111221411431111111224111422121124121421141122" +
            "141221112214112412122114122411142112142211241211221114413111241112134111111242121142121241114212124112" +
            "124211411212421112421211212141214121412121111143111341131141114113114311411113411311113141114131311141" +
            "411131211412211214211232" + "2331112";

        const float X = 0.8f, BarHeight = 24f;

        // Code set C for an even count of digits, else code set B; no text under the bars (Font is null in CAP).
        public override Image CreateImageWithBarcode(PdfContentByte cb, BaseColor barColor, BaseColor textColor)
        {
            string code = Code ?? "";
            List<int> symbols = new List<int>();
            if (code.Length > 0 && code.Length % 2 == 0 && code.All(char.IsDigit))
            {
                symbols.Add(105);
                for (int i = 0; i < code.Length; i += 2)
                {
                    symbols.Add(int.Parse(code.Substring(i, 2)));
                }
            }
            else
            {
                symbols.Add(104);
                symbols.AddRange(code.Select(c => c >= 32 && c <= 127 ? c - 32 : '?' - 32));
            }
            int check = symbols[0];
            for (int i = 1; i < symbols.Count; i++)
            {
                check += i * symbols[i];
            }
            symbols.Add(check % 103);
            symbols.Add(106);
            List<float> bars = new List<float>();
            int modules = 0;
            foreach (int s in symbols)
            {
                string p = Patterns.Substring(s * 6, s == 106 ? 7 : 6);
                for (int i = 0; i < p.Length; i++)
                {
                    int w = p[i] - '0';
                    if (i % 2 == 0)
                    {
                        bars.Add(modules * X);
                        bars.Add(w * X);
                    }
                    modules += w;
                }
            }
            return new Image(modules * X, BarHeight, bars.ToArray());
        }
    }
}
