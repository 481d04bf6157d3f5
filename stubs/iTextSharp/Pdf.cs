// Stand-in for iTextSharp (iText 5), which no registry serves here; only the members CAP's barcode page calls.
using System;
using System.IO;
using iTextSharp.text;

namespace iTextSharp.text.pdf
{
    public class BaseFont
    {
        public const string HELVETICA = "Helvetica";
        public const string WINANSI = "Cp1252";

        public static BaseFont CreateFont(string name, string encoding, bool embedded)
        {
            throw new NotImplementedException();
        }
    }

    public class PdfContentByte
    {
    }

    public class PdfWriter
    {
        public static PdfWriter GetInstance(Document document, Stream os)
        {
            throw new NotImplementedException();
        }

        public PdfContentByte DirectContent
        {
            get { throw new NotImplementedException(); }
        }
    }

    public class PdfPCell : Rectangle
    {
        public PdfPCell() : base(0f, 0f)
        {
        }

        public PdfPCell(Phrase phrase) : base(0f, 0f)
        {
            Phrase = phrase;
        }

        public PdfPCell(Image image) : base(0f, 0f)
        {
            Image = image;
        }

        public PdfPCell(PdfPTable table) : base(0f, 0f)
        {
            Table = table;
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
    }

    public class PdfPTable : IElement
    {
        public PdfPTable(int numColumns)
        {
            DefaultCell = new PdfPCell();
        }

        public PdfPTable(float[] relativeWidths)
        {
            DefaultCell = new PdfPCell();
        }

        public PdfPCell DefaultCell { get; private set; }
        public float WidthPercentage { get; set; }

        public void AddCell(PdfPCell cell)
        {
            throw new NotImplementedException();
        }

        public void AddCell(PdfPTable table)
        {
            throw new NotImplementedException();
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
        public override Image CreateImageWithBarcode(PdfContentByte cb, BaseColor barColor, BaseColor textColor)
        {
            throw new NotImplementedException();
        }
    }
}
