// Stand-in for iTextSharp (iText 5), which no registry serves here; only the members CAP's barcode page calls.
using System;

namespace iTextSharp.text
{
    public interface IElement
    {
    }

    public class Element
    {
        public const int ALIGN_LEFT = 0;
        public const int ALIGN_CENTER = 1;
        public const int ALIGN_RIGHT = 2;
        public const int ALIGN_TOP = 4;
        public const int ALIGN_MIDDLE = 5;
        public const int ALIGN_BOTTOM = 6;
    }

    public class Rectangle : Element, IElement
    {
        public const int NO_BORDER = 0;
        public const int BOX = 15;

        public Rectangle(float urx, float ury)
        {
            Width = urx;
            Height = ury;
        }

        public float Width { get; private set; }
        public float Height { get; private set; }
    }

    public static class PageSize
    {
        public static readonly Rectangle A4 = new Rectangle(595f, 842f);
    }

    public class BaseColor
    {
    }

    public class Font
    {
        public const int NORMAL = 0;
        public const int BOLD = 1;

        public Font(pdf.BaseFont baseFont, float size, int style)
        {
            BaseFont = baseFont;
            Size = size;
            Style = style;
        }

        public pdf.BaseFont BaseFont { get; private set; }
        public float Size { get; private set; }
        public int Style { get; private set; }
    }

    public class Phrase : IElement
    {
        public Phrase(string text)
        {
            Text = text;
        }

        public Phrase(string text, Font font)
        {
            Text = text;
            Font = font;
        }

        public string Text { get; private set; }
        public Font Font { get; private set; }
    }

    // A vector image: filled bars (x offset, width) over the full height.
    public class Image : Rectangle
    {
        public Image(float width, float height, float[] bars) : base(width, height)
        {
            Bars = bars;
        }

        internal float[] Bars { get; private set; }
    }

    public class Document
    {
        internal readonly float Left, Right, Top, Bottom;
        internal pdf.PdfWriter Writer;

        public Document(Rectangle pageSize, float marginLeft, float marginRight, float marginTop, float marginBottom)
        {
            PageSize = pageSize;
            Left = marginLeft;
            Right = marginRight;
            Top = marginTop;
            Bottom = marginBottom;
        }

        public Rectangle PageSize { get; private set; }

        public void Open()
        {
        }

        // Only tables are laid out: row by row down the page, a row that does not fit starts a new page.
        public bool Add(IElement element)
        {
            pdf.PdfPTable table = (pdf.PdfPTable)element;
            float avail = PageSize.Width - Left - Right;
            float width = avail * table.WidthPercentage / 100f;
            float x = Left + (avail - width) / 2f;
            foreach (pdf.PdfPTable.Row row in table.Layout(width))
            {
                if (Writer.Y - row.Height < Bottom && Writer.Y < PageSize.Height - Top)
                {
                    Writer.NewPage();
                }
                row.Draw(Writer.Content, x, Writer.Y);
                Writer.Y -= row.Height;
            }
            return true;
        }

        public void Close()
        {
            if (Writer != null)
            {
                Writer.Close();
                Writer = null;
            }
        }
    }
}
