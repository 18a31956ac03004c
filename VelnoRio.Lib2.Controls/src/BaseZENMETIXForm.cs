using System.Drawing;
using System.Windows.Forms;

namespace VelnoRio.Lib2.Controls
{
    /// <summary>
    /// Base dialog of the programs' forms: an information strip on top (infoLabel1), the data
    /// panel in the middle (pData) and the buttons panel at the bottom (pBottom), all inside
    /// pContainer. Derived forms fill pData and pBottom in their own InitializeComponent.
    /// </summary>
    public class BaseZENMETIXForm : Form
    {
        protected Panel pContainer;
        protected Panel pData;
        protected Panel pTop;
        protected Panel pBottom;
        protected InfoLabel infoLabel1;

        public BaseZENMETIXForm()
        {
            this.pContainer = new Panel();
            this.pData = new Panel();
            this.pTop = new Panel();
            this.pBottom = new Panel();
            this.infoLabel1 = new InfoLabel();
            this.SuspendLayout();
            this.infoLabel1.Dock = DockStyle.Fill;
            this.infoLabel1.Name = "infoLabel1";
            this.pTop.BackColor = Color.White;
            this.pTop.Controls.Add(this.infoLabel1);
            this.pTop.Dock = DockStyle.Top;
            this.pTop.Height = 56;
            this.pTop.Name = "pTop";
            this.pBottom.Dock = DockStyle.Bottom;
            this.pBottom.Height = 44;
            this.pBottom.Name = "pBottom";
            this.pData.Dock = DockStyle.Fill;
            this.pData.Name = "pData";
            this.pContainer.Controls.Add(this.pData);
            this.pContainer.Controls.Add(this.pBottom);
            this.pContainer.Controls.Add(this.pTop);
            this.pContainer.Dock = DockStyle.Fill;
            this.pContainer.Name = "pContainer";
            this.ClientSize = new Size(440, 320);
            this.Controls.Add(this.pContainer);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Label of the information strip: InfomationText is the text it shows.
    /// </summary>
    public class InfoLabel : Label
    {
        public InfoLabel()
        {
            this.Padding = new Padding(8);
            this.TextAlign = ContentAlignment.MiddleLeft;
        }

        public string InfomationText
        {
            get { return this.Text; }
            set { this.Text = value; }
        }
    }
}
