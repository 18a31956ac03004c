using System;
using System.Drawing;
using System.Windows.Forms;
using VelnoRio.Lib2.WinForm.Updater;

// A product's main window: it checks for updates when shown (if the schedule says so) and on its
// button, and installs a downloaded upgrade when it closes. Its key and version are in UpdateDemo.exe.config.
static class Program
{
    [STAThread]
    static void Main()
    {
        var form = new Form { Text = "Update demo", ClientSize = new Size(360, 120) };
        var updater = new UpdateControllerUI(form);
        var info = new VelnoRio.Lib2.ProductInfo.ProductInfo();
        var label = new Label { Text = info.ProductKey + " " + info.Version, Location = new Point(20, 20), AutoSize = true };
        var check = new Button { Text = "Check for updates", Location = new Point(20, 60), Width = 160 };
        check.Click += (s, e) => updater.CheckForUpdate();
        form.Controls.AddRange(new Control[] { label, check });
        form.Shown += (s, e) => updater.CheckForUpdate(true);
        Application.Run(form);
    }
}
