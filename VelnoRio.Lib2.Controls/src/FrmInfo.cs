/*
 * Builds a fixed-size about box in code: labels show the running application's product name and
 * version plus the description passed in, and a single OK button closes it. It centers on its
 * parent, so it is placed over the owner when shown with ShowDialog(owner).
 */
using System.Drawing;
using System.Windows.Forms;

namespace VelnoRio.Lib2.Controls
{
    /// <summary>
    /// About box: the running program's name and version, with the description it is given.
    /// </summary>
    public class FrmInfo : Form
    {
        private Label lName;
        private Label lVersion;
        private Label lDescription;
        private Button bOk;

        public FrmInfo(string description)
        {
            this.lName = new Label();
            this.lVersion = new Label();
            this.lDescription = new Label();
            this.bOk = new Button();
            this.SuspendLayout();
            this.lName.Font = new Font(this.Font.FontFamily, 12F, FontStyle.Bold);
            this.lName.SetBounds(12, 12, 336, 24);
            this.lName.Text = Application.ProductName;
            this.lVersion.SetBounds(12, 40, 336, 20);
            this.lVersion.Text = Application.ProductVersion;
            // The description label is 88 pixels tall and not auto-sized, so text wraps within its
            // 336-pixel width and anything longer is clipped, not scrolled.
            this.lDescription.SetBounds(12, 68, 336, 88);
            this.lDescription.Text = description;
            this.bOk.SetBounds(273, 164, 75, 24);
            this.bOk.DialogResult = DialogResult.OK;
            this.bOk.Text = "OK";
            // With bOk as both AcceptButton and CancelButton, Enter and Esc close the dialog
            // alike, and because its DialogResult is OK, ShowDialog returns OK either way.
            this.AcceptButton = this.bOk;
            this.CancelButton = this.bOk;
            this.ClientSize = new Size(360, 200);
            this.Controls.AddRange(new Control[] { this.lName, this.lVersion, this.lDescription, this.bOk });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = Application.ProductName;
            this.ResumeLayout(false);
        }
    }
}
