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

    public class Image : Rectangle
    {
        public Image(float width, float height) : base(width, height)
        {
        }
    }

    public class Document
    {
        public Document(Rectangle pageSize, float marginLeft, float marginRight, float marginTop, float marginBottom)
        {
            PageSize = pageSize;
        }

        public Rectangle PageSize { get; private set; }

        public void Open()
        {
            throw new NotImplementedException();
        }

        public bool Add(IElement element)
        {
            throw new NotImplementedException();
        }

        public void Close()
        {
            throw new NotImplementedException();
        }
    }
}
