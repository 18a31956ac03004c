/*
 * Paints a panel's background as a linear gradient between two colors in the chosen direction, in
 * place of the normal background fill. Each property setter invalidates so a change shows at once,
 * and the panel falls back to its plain BackColor when the gradient is off.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace VelnoRio.Lib2.Controls
{
    /// <summary>
    /// Panel whose background is a linear gradient from StartColor to EndColor; with UseGradient
    /// false it paints its plain BackColor.
    /// </summary>
    public class XPGradientPanel : Panel
    {
        private Color startColor = SystemColors.Control;
        private Color endColor = SystemColors.Window;
        private LinearGradientMode gradient = LinearGradientMode.Vertical;
        private bool useGradient = true;

        public XPGradientPanel()
        {
            // ResizeRedraw is needed because the gradient spans the whole client area: without it
            // a resize repaints only the newly exposed strip and leaves the old gradient
            // stretched.
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        [Category("Appearance")]
        public Color StartColor
        {
            get { return startColor; }
            set { startColor = value; Invalidate(); }
        }

        [Category("Appearance")]
        public Color EndColor
        {
            get { return endColor; }
            set { endColor = value; Invalidate(); }
        }

        [Category("Appearance"), DefaultValue(LinearGradientMode.Vertical)]
        public LinearGradientMode Gradient
        {
            get { return gradient; }
            set { gradient = value; Invalidate(); }
        }

        [Category("Appearance")]
        public bool UseGradient
        {
            get { return useGradient; }
            set { useGradient = value; Invalidate(); }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // A zero-width or zero-height area goes to the default fill, since LinearGradientBrush
            // throws on an empty rectangle.
            if (!useGradient || ClientRectangle.Width == 0 || ClientRectangle.Height == 0)
            {
                base.OnPaintBackground(e);
                return;
            }
            using (LinearGradientBrush b = new LinearGradientBrush(ClientRectangle, startColor, endColor, gradient))
                e.Graphics.FillRectangle(b, ClientRectangle);
        }
    }
}
