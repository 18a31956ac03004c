// Stand-in for the Nevron UI library, written from the project's calls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Nevron.GraphicsCore;
using Nevron.UI;
using Nevron.UI.ToolStrips;

namespace Nevron.UI.WinForm.Controls
{
    public enum ColorScheme
    {
        Auto,
        Beige
    }

    public enum PopupAnimation
    {
        Slide
    }

    public enum PredefinedPopupStyle
    {
        VisualStudio
    }

    /// <summary>
    /// The colours of a pop-up or dialog.
    /// </summary>
    public class NPalette
    {
        public ColorScheme Scheme { get; set; }

        internal Color BackColor
        {
            get { return Scheme == ColorScheme.Beige ? Color.Beige : SystemColors.Window; }
        }
    }

    /// <summary>
    /// The caption strip of a pop-up: its text item and its close button.
    /// </summary>
    public class NPopupCaption
    {
        public ContentAlignment ButtonsAlign { get; set; } = ContentAlignment.TopRight;

        public NSize ButtonSize { get; set; } = new NSize(16, 16);

        public NPadding ButtonsMargins { get; set; }

        public int ButtonSpacing { get; set; }

        public CaptionStyle CaptionStyle { get; set; }

        public NImageAndTextItem Content { get; } = new NImageAndTextItem();

        public ItemStyle DefaultItemStyle { get; set; }

        public ItemLayout ItemLayout { get; set; }

        public NSize ItemSize { get; set; }

        public NPadding Padding { get; set; }
    }

    /// <summary>
    /// A notification window that slides up at the bottom right of the screen, shows Content
    /// (links raise Content.HyperLinkClick) and, with AutoHide, hides after VisibleSpan ms.
    /// </summary>
    public class NPopupNotify : Component
    {
        private PopupWindow window;

        public int AnimationSteps { get; set; } = 20;

        public PopupAnimation Animation { get; set; }

        public bool AutoHide { get; set; } = true;

        public int VisibleSpan { get; set; } = 5000;

        public NPopupCaption Caption { get; } = new NPopupCaption();

        public FillInfo CaptionFillInfo { get; } = new FillInfo();

        public NImageAndTextItem Content { get; } = new NImageAndTextItem();

        public Font Font { get; set; } = Control.DefaultFont;

        public byte Opacity { get; set; } = 255;

        public bool OptionsButton { get; set; }

        public NPalette Palette { get; } = new NPalette();

        public PredefinedPopupStyle PredefinedStyle { get; set; }

        public Color ShapeTransparentColor { get; set; }

        public bool IsDisplayed
        {
            get { return window != null && window.Visible; }
        }

        /// <summary>
        /// Raised once the pop-up has slid into place.
        /// </summary>
        public event EventHandler Displayed;

        public void Show()
        {
            if (window == null)
                window = new PopupWindow(this);
            window.Open();
        }

        public void Hide()
        {
            if (window != null)
                window.HidePopup();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && window != null)
                window.Dispose();
            base.Dispose(disposing);
        }

        private class PopupWindow : Form
        {
            private const int Width0 = 320;
            private readonly NPopupNotify owner;
            private readonly NRichTextLabel label;
            private readonly Timer slide = new Timer { Interval = 15 };
            private readonly Timer hide = new Timer();
            private int top;

            public PopupWindow(NPopupNotify owner)
            {
                this.owner = owner;
                FormBorderStyle = FormBorderStyle.None;
                ShowInTaskbar = false;
                TopMost = true;
                StartPosition = FormStartPosition.Manual;
                label = new NRichTextLabel(owner.Content) { Dock = DockStyle.Fill };
                label.FillInfo.Draw = false;
                label.ShadowInfo.Draw = false;
                Controls.Add(label);
                slide.Tick += Slide;
                hide.Tick += (s, e) => owner.Hide();
            }

            protected override bool ShowWithoutActivation
            {
                get { return true; }
            }

            private int CaptionHeight
            {
                get { return owner.Caption.ButtonSize.ToSize().Height + owner.Caption.Padding.Top + owner.Caption.Padding.Bottom; }
            }

            private Rectangle CloseButton
            {
                get
                {
                    Size s = owner.Caption.ButtonSize.ToSize();
                    return new Rectangle(ClientSize.Width - s.Width - owner.Caption.ButtonsMargins.Right - 2, owner.Caption.Padding.Top, s.Width, s.Height);
                }
            }

            public void Open()
            {
                slide.Stop();
                hide.Stop();
                Font = label.Font = owner.Font;
                BackColor = label.BackColor = owner.Palette.BackColor;
                Opacity = owner.Opacity / 255.0;
                Padding = new Padding(1, CaptionHeight, 1, 1);
                int height;
                using (Graphics g = CreateGraphics())
                    height = Math.Max(owner.Content.PreferredHeight(g, Width0 - 2, Font), 60);
                Rectangle area = Screen.PrimaryScreen.WorkingArea;
                Bounds = new Rectangle(area.Right - Width0 - 4, area.Bottom, Width0, CaptionHeight + height + 1);
                top = area.Bottom - Height - 4;
                if (!Visible)
                    Show();
                slide.Start();
            }

            public void HidePopup()
            {
                slide.Stop();
                hide.Stop();
                Hide();
            }

            private void Slide(object sender, EventArgs e)
            {
                Top = Math.Max(top, Top - Math.Max(1, Height / Math.Max(1, owner.AnimationSteps)));
                if (Top > top)
                    return;
                slide.Stop();
                owner.Displayed?.Invoke(owner, EventArgs.Empty);
                if (owner.AutoHide && owner.VisibleSpan > 0)
                {
                    hide.Interval = owner.VisibleSpan;
                    hide.Start();
                }
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                Rectangle caption = new Rectangle(1, 1, ClientSize.Width - 2, CaptionHeight - 1);
                if (owner.CaptionFillInfo.Draw)
                    using (Brush b = owner.CaptionFillInfo.CreateBrush(caption))
                        e.Graphics.FillRectangle(b, caption);
                owner.Caption.Content.Paint(e.Graphics, caption, Font, ForeColor);
                Rectangle x = CloseButton;
                x.Inflate(-4, -4);
                e.Graphics.DrawLine(SystemPens.ControlText, x.Left, x.Top, x.Right, x.Bottom);
                e.Graphics.DrawLine(SystemPens.ControlText, x.Left, x.Bottom, x.Right, x.Top);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
            }

            protected override void OnMouseClick(MouseEventArgs e)
            {
                base.OnMouseClick(e);
                if (CloseButton.Contains(e.Location))
                    owner.Hide();
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    slide.Dispose();
                    hide.Dispose();
                }
                base.Dispose(disposing);
            }
        }
    }
}
