// Stand-in for the Nevron UI library, written from the project's calls.
using System.Drawing;

namespace Nevron.GraphicsCore
{
    public enum FontStyleEx
    {
        Regular = 0
    }

    /// <summary>
    /// A size in pixels.
    /// </summary>
    public struct NSize
    {
        public NSize(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; set; }

        public double Height { get; set; }

        internal Size ToSize()
        {
            return new Size((int)Width, (int)Height);
        }
    }

    public struct NArgbColor
    {
        public NArgbColor(byte a, byte r, byte g, byte b)
        {
            Color = Color.FromArgb(a, r, g, b);
        }

        internal Color Color { get; }
    }

    /// <summary>
    /// A plain colour fill.
    /// </summary>
    public class NColorFillStyle
    {
        public NColorFillStyle(NArgbColor color)
        {
            Color = color.Color;
        }

        internal Color Color { get; }
    }
}
