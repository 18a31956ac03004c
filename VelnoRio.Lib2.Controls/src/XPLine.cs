/*
 * Draws a two-pixel etched line across the full width at the vertical middle of the control; it
 * takes no focus.
 */
using System.Drawing;
using System.Windows.Forms;

namespace VelnoRio.Lib2.Controls
{
    /// <summary>
    /// Etched separator line drawn along the middle of the control.
    /// </summary>
    public class XPLine : Control
    {
        public XPLine()
        {
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.Selectable, false);
        }

        protected override Size DefaultSize
        {
            get { return new Size(100, 2); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Example: height 10 gives y = 4, so the line fills rows 4 and 5.
            int y = (ClientRectangle.Height - 2) / 2;
            ControlPaint.DrawBorder3D(e.Graphics, new Rectangle(0, y, ClientRectangle.Width, 2), Border3DStyle.Etched, Border3DSide.Top);
        }
    }
}
