// Stand-in for the Nevron UI library, written from the project's calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Text.RegularExpressions;
using Nevron.GraphicsCore;

namespace Nevron.UI
{
    /// <summary>
    /// An image beside a text. The text takes a small markup: &lt;b&gt;...&lt;/b&gt; bold,
    /// &lt;br&gt; (or a new line) a line break, &lt;font color="red|#RRGGBB"&gt;...&lt;/font&gt;
    /// a colour, &lt;a href="URL or id"&gt;...&lt;/a&gt; a link; &lt;/br&gt; and other tags are
    /// dropped. A click on a link raises HyperLinkClick with its href.
    /// </summary>
    public class NImageAndTextItem
    {
        private static readonly Regex Markup = new Regex(@"<(/?)(\w+)([^>]*)>|\r?\n");
        private static readonly Regex Words = new Regex(@"\S+\s*|\s+");
        private static readonly Regex Value = new Regex(@"(?:href|color)\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+))", RegexOptions.IgnoreCase);

        private string text = string.Empty;
        private Image image;
        private List<Run> shown = new List<Run>();

        /// <summary>
        /// A piece of text in one look, placed by Arrange.
        /// </summary>
        private class Run
        {
            public string Text;
            public FontStyle Style;
            public Color Color;
            public string Url;
            public RectangleF Bounds;
        }

        public string Text
        {
            get { return text; }
            set
            {
                text = value ?? string.Empty;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        public Image Image
        {
            get { return image; }
            set
            {
                image = value;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        public ContentAlignment ImageAlign { get; set; } = ContentAlignment.MiddleLeft;

        public NSize ImageSize { get; set; } = new NSize(16, 16);

        public int ImageTextSpacing { get; set; } = 4;

        public ContentAlignment TextAlign { get; set; } = ContentAlignment.MiddleLeft;

        public NPadding Padding { get; set; }

        public NPadding TextMargins { get; set; }

        public NStyle Style { get; } = new NStyle();

        public AutoSizeMask AutoSizeMask { get; set; }

        public bool ComposeTheme { get; set; }

        public bool KeyboardInputEnabled { get; set; }

        public bool MouseInputEnabled { get; set; }

        public bool TreatAsOneEntity { get; set; }

        public event NHyperLinkEventHandler HyperLinkClick;

        /// <summary>
        /// Raised when the text or image changes, so the control showing the item repaints.
        /// </summary>
        internal event EventHandler Changed;

        /// <summary>
        /// The link under a point of the last painting, or null.
        /// </summary>
        internal string LinkAt(Point p)
        {
            foreach (Run r in shown)
                if (r.Url != null && r.Bounds.Contains(p))
                    return r.Url;
            return null;
        }

        internal void OnHyperLinkClick(string url)
        {
            HyperLinkClick?.Invoke(this, new NHyperLinkEventArgs(url));
        }

        internal void Paint(Graphics g, Rectangle bounds, Font font, Color foreColor)
        {
            if (Style.Background != null && Style.Background.Fill != null)
                using (Brush b = new SolidBrush(Style.Background.Fill.Color))
                    g.FillRectangle(b, bounds);
            Rectangle imageBounds;
            float height;
            List<Run> runs = Arrange(g, bounds, font, foreColor, out imageBounds, out height);
            if (image != null)
                g.DrawImage(image, imageBounds);
            Dictionary<FontStyle, Font> fonts = new Dictionary<FontStyle, Font>();
            try
            {
                using (StringFormat format = Format)
                    for (int i = 0; i < runs.Count; i++)
                        using (Brush b = new SolidBrush(runs[i].Color))
                        {
                            Run r = runs[i];
                            Font f = FontOf(fonts, BaseFont(font), r.Style);
                            g.DrawString(r.Text, f, b, r.Bounds.Location, format);
                            if (r.Url == null)
                                continue;
                            // Links are underlined by hand, up to the end of their last word on the line.
                            bool more = i + 1 < runs.Count && runs[i + 1].Url == r.Url && runs[i + 1].Bounds.Top == r.Bounds.Top;
                            float width = more ? r.Bounds.Width : g.MeasureString(r.Text.TrimEnd(), f, PointF.Empty, format).Width;
                            using (Pen pen = new Pen(r.Color))
                                g.DrawLine(pen, r.Bounds.Left, r.Bounds.Bottom - 1, r.Bounds.Left + width, r.Bounds.Bottom - 1);
                        }
            }
            finally
            {
                foreach (Font f in fonts.Values)
                    f.Dispose();
            }
            shown = runs;
        }

        /// <summary>
        /// The height the item needs to show all its text in the given width.
        /// </summary>
        internal int PreferredHeight(Graphics g, int width, Font font)
        {
            Rectangle imageBounds;
            float height;
            Arrange(g, new Rectangle(0, 0, width, short.MaxValue), font, Color.Empty, out imageBounds, out height);
            int text = (int)Math.Ceiling(height) + TextMargins.Top + TextMargins.Bottom;
            return Math.Max(text, image == null ? 0 : imageBounds.Height) + Padding.Top + Padding.Bottom;
        }

        private static StringFormat Format
        {
            get
            {
                StringFormat f = (StringFormat)StringFormat.GenericTypographic.Clone();
                f.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
                return f;
            }
        }

        private Font BaseFont(Font font)
        {
            return Style.FontInfo != null ? Style.FontInfo.Font : font;
        }

        private static Font FontOf(Dictionary<FontStyle, Font> fonts, Font font, FontStyle style)
        {
            style |= font.Style;
            if (style == font.Style)
                return font;
            Font f;
            if (!fonts.TryGetValue(style, out f))
                fonts[style] = f = new Font(font, style);
            return f;
        }

        /// <summary>
        /// Places the image and the words of the text in the bounds, wrapping at word ends.
        /// </summary>
        private List<Run> Arrange(Graphics g, Rectangle bounds, Font font, Color foreColor, out Rectangle imageBounds, out float height)
        {
            Rectangle inner = Padding.Deflate(bounds);
            Size size = ImageSize.ToSize();
            imageBounds = new Rectangle(inner.X, inner.Y, size.Width, size.Height);
            if ((ImageAlign & (ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight)) != 0)
                imageBounds.Y += (inner.Height - size.Height) / 2;
            if (image != null)
                inner = new Rectangle(inner.X + size.Width + ImageTextSpacing, inner.Y, inner.Width - size.Width - ImageTextSpacing, inner.Height);
            Rectangle area = TextMargins.Deflate(inner);

            Font baseFont = BaseFont(font);
            if (Style.TextFillStyle != null)
                foreColor = Style.TextFillStyle.Color;
            List<Run> placed = new List<Run>();
            Dictionary<FontStyle, Font> fonts = new Dictionary<FontStyle, Font>();
            float x = area.X, y = area.Y, line = baseFont.GetHeight(g);
            try
            {
                using (StringFormat format = Format)
                    foreach (Run run in Parse(foreColor))
                    {
                        Font f = FontOf(fonts, baseFont, run.Style);
                        if (run.Text == "\n")
                        {
                            x = area.X;
                            y += line;
                            line = baseFont.GetHeight(g);
                            continue;
                        }
                        foreach (Match word in Words.Matches(run.Text))
                        {
                            SizeF s = g.MeasureString(word.Value, f, PointF.Empty, format);
                            if (x > area.X && x + s.Width > area.Right)
                            {
                                x = area.X;
                                y += line;
                                line = baseFont.GetHeight(g);
                                if (word.Value.Trim().Length == 0)
                                    continue;
                            }
                            placed.Add(new Run { Text = word.Value, Style = run.Style, Color = run.Color, Url = run.Url, Bounds = new RectangleF(x, y, s.Width, s.Height) });
                            x += s.Width;
                            line = Math.Max(line, s.Height);
                        }
                    }
            }
            finally
            {
                foreach (Font f in fonts.Values)
                    f.Dispose();
            }
            height = x > area.X ? y + line - area.Y : y - area.Y;

            float shift = 0;
            if ((TextAlign & (ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight)) != 0)
                shift = (area.Height - height) / 2;
            else if ((TextAlign & (ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight)) != 0)
                shift = area.Height - height;
            foreach (Run r in placed)
                r.Bounds.Offset(0, Math.Max(0, shift));
            return placed;
        }

        /// <summary>
        /// Splits the markup into runs of text; a line break is a run of "\n".
        /// </summary>
        private List<Run> Parse(Color foreColor)
        {
            List<Run> runs = new List<Run>();
            Stack<Color> colors = new Stack<Color>();
            colors.Push(foreColor);
            int bold = 0, at = 0;
            string url = null;
            foreach (Match m in Markup.Matches(text + "\n"))
            {
                string piece = WebUtility.HtmlDecode(text.Substring(at, Math.Min(m.Index, text.Length) - at));
                if (piece.Length > 0)
                {
                    FontStyle style = bold > 0 ? FontStyle.Bold : FontStyle.Regular;
                    Color color = url != null && colors.Count == 1 ? Color.Blue : colors.Peek();
                    runs.Add(new Run { Text = piece, Style = style, Color = color, Url = url });
                }
                at = Math.Min(m.Index + m.Length, text.Length);
                if (m.Index >= text.Length)
                    break;

                bool close = m.Groups[1].Length > 0;
                string tag = m.Groups[2].Value.ToLowerInvariant();
                if (m.Value[0] != '<' || (tag == "br" && !close))
                    runs.Add(new Run { Text = "\n" });
                else if (tag == "b")
                    bold = Math.Max(0, bold + (close ? -1 : 1));
                else if (tag == "a")
                    url = close ? null : Attribute(m.Groups[3].Value);
                else if (tag == "font" && close && colors.Count > 1)
                    colors.Pop();
                else if (tag == "font" && !close)
                    colors.Push(ParseColor(Attribute(m.Groups[3].Value), colors.Peek()));
            }
            return runs;
        }

        private static string Attribute(string attributes)
        {
            Match m = Value.Match(attributes);
            if (!m.Success)
                return string.Empty;
            return WebUtility.HtmlDecode(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value);
        }

        private static Color ParseColor(string value, Color fallback)
        {
            try
            {
                Color c = ColorTranslator.FromHtml(value);
                return c.IsEmpty ? fallback : c;
            }
            catch (Exception)
            {
                return fallback;
            }
        }
    }
}
