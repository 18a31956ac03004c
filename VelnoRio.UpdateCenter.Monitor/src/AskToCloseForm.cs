using System;
using System.Windows.Forms;

namespace VelnoRio.UpdateCenter.Monitor
{
    /// <summary>
    /// Asks the user to confirm closing the monitor: OK closes it, Cancel keeps it running.
    /// </summary>
    public partial class AskToCloseForm : Form
    {
        public AskToCloseForm()
        {
            InitializeComponent();
        }
    }
}
