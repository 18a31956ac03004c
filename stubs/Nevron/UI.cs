// Stand-in for the Nevron UI library, written from the project's calls.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Nevron.GraphicsCore;

namespace Nevron.UI
{
    public enum AutoSizeMask
    {
        None
    }

    public enum CaptionStyle
    {
        Label
    }

    public enum ItemStyle
    {
        Text
    }

    public enum RoundingEdges
    {
        Default
    }

    /// <summary>
    /// Inner spacing in pixels: left, top, right, bottom.
    /// </summary>
    public struct NPadding
    {
        public NPadding(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left { get; set; }

        public int Top { get; set; }

        public int Right { get; set; }

        public int Bottom { get; set; }

        internal Rectangle Deflate(Rectangle r)
        {
            return new Rectangle(r.X + Left, r.Y + Top, r.Width - Left - Right, r.Height - Top - Bottom);
        }
    }

    /// <summary>
    /// The font an item draws its text with.
    /// </summary>
    public class NThemeFontInfo
    {
        private readonly string name;
        private readonly float size;
        private readonly FontStyleEx style;
        private Font font;

        public NThemeFontInfo(string name, float size, FontStyleEx style)
        {
            this.name = name;
            this.size = size;
            this.style = style;
        }

        internal Font Font
        {
            get
            {
                if (font == null)
                    font = new Font(name, size, (FontStyle)style);
                return font;
            }
        }
    }

    /// <summary>
    /// A rectangle drawn behind an item. Only its fill is drawn; the arguments the code passes as
    /// null or 0 are not used.
    /// </summary>
    public class NRectShape
    {
        public NRectShape(SmoothingMode smoothingMode, NSize size, NPadding padding, object outline,
            NColorFillStyle fill, object shade, int width, RoundingEdges edges)
        {
            Fill = fill;
        }

        internal NColorFillStyle Fill { get; }
    }

    /// <summary>
    /// The look of an item: font, text colour and background.
    /// </summary>
    public class NStyle
    {
        public NThemeFontInfo FontInfo { get; set; }

        public NColorFillStyle TextFillStyle { get; set; }

        public NRectShape Background { get; set; }
    }

    public delegate void NHyperLinkEventHandler(object sender, NHyperLinkEventArgs e);

    /// <summary>
    /// A click on a link: Url is the href of the link, an address or an id such as "REF".
    /// </summary>
    public class NHyperLinkEventArgs : EventArgs
    {
        public NHyperLinkEventArgs(string url)
        {
            Url = url;
        }

        public string Url { get; }
    }
}

namespace Nevron.UI.ToolStrips
{
    public enum ItemLayout
    {
        FillBoth
    }
}

namespace Nevron.UI.WinForm.Layout
{
    // The update center's InstallForm names this namespace in a using and calls nothing in it.
    internal static class LayoutNamespace
    {
    }
}
