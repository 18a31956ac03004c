// Stand-in for the Nevron UI library, written from the project's calls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Nevron.UI;

namespace Nevron.UI.WinForm.Controls
{
    public enum PaletteInheritance
    {
        SameType
    }

    public enum TaskDialogDisplayPosition
    {
        ScreenCenter
    }

    /// <summary>
    /// The check box under a task dialog's content; it is not drawn.
    /// </summary>
    public class NTaskDialogVerification
    {
        public NPadding GlyphMargins { get; set; }

        public NPadding Padding { get; set; }

        public bool Visible { get; set; } = true;
    }

    /// <summary>
    /// A modal dialog, centred on the screen, that shows Title, Content (image and markup text) and
    /// an OK button. The styling switches are stored and not used.
    /// </summary>
    public class NTaskDialog : Component
    {
        public NImageAndTextItem Content { get; } = new NImageAndTextItem();

        public TaskDialogDisplayPosition DisplayPosition { get; set; }

        public bool DropShadow { get; set; }

        public bool EnableSkinning { get; set; }

        public NImageAndTextItem Footer { get; } = new NImageAndTextItem();

        public NPalette Palette { get; } = new NPalette();

        public PaletteInheritance PaletteInheritance { get; set; }

        public int PreferredWidth { get; set; } = 400;

        public string Title { get; set; } = string.Empty;

        public bool UseCustomFrame { get; set; }

        public bool UsePaletteRenderer { get; set; }

        public NTaskDialogVerification Verification { get; } = new NTaskDialogVerification();

        public DialogResult Show()
        {
            using (Form form = new Form())
            {
                form.Text = Title;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MaximizeBox = false;
                form.MinimizeBox = false;
                form.ShowInTaskbar = false;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.BackColor = Palette.BackColor;

                NRichTextLabel label = new NRichTextLabel(Content) { Dock = DockStyle.Fill, BackColor = form.BackColor };
                label.FillInfo.Draw = false;
                label.ShadowInfo.Draw = false;
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
                NPadding p = Footer.Padding;
                Panel footer = new Panel { Dock = DockStyle.Bottom, Padding = new Padding(p.Left, p.Top, p.Right, p.Bottom) };
                footer.Height = ok.Height + p.Top + p.Bottom;
                footer.Controls.Add(ok);
                form.Controls.Add(label);
                form.Controls.Add(footer);
                form.AcceptButton = ok;

                int height;
                using (Graphics g = form.CreateGraphics())
                    height = Content.PreferredHeight(g, PreferredWidth, form.Font);
                form.ClientSize = new Size(PreferredWidth, height + footer.Height);
                return form.ShowDialog();
            }
        }
    }
}
