/*
 * Runs the proxy Settings dialog modally twice against one settings object, cancelling and then
 * accepting the same edits. It also reads settings with no settings file present. Modal.Run shows
 * the dialog and acts on it from this thread while it is open.
 */
using System;
using System.IO;
using System.Windows.Forms;
using VelnoRio.SupportCenter.Communication;
using Xunit;

namespace VelnoRio.Tests
{
    // VelnoRio.SupportCenter.Communication's proxy settings: the shared Settings dialog and the first start without a settings file.
    [Collection("Licence center")]
    public class ProxySettingsTests
    {
        // The dialog as the update center opens it: it shows the settings given; OK copies the edits into them, Cancel does not.
        [Fact]
        public void SettingsFormOkAssignsCancelKeeps()
        {
            var cs = new CommunicationSettings { UseProxy = true, ProxyAddress = "10.0.0.1", ProxyPort = 3128, ProxyUser = "u" };
            foreach (bool ok in new[] { false, true })
            {
                using (var sf = new SettingsForm(cs))
                    Modal.Run(() => Assert.Equal(ok ? DialogResult.OK : DialogResult.Cancel, sf.ShowDialog()), f =>
                    {
                        Assert.Equal("10.0.0.1", Modal.Find<TextBox>(f, "tbAddress").Text);
                        Assert.Equal(3128, Modal.Find<NumericUpDown>(f, "nudPort").Value);
                        Modal.Find<TextBox>(f, "tbAddress").Text = "proxy.local";
                        Modal.Find<NumericUpDown>(f, "nudPort").Value = 8080;
                        Modal.Find<Button>(f, ok ? "bOk" : "bEsc").PerformClick();
                    });
                Assert.Equal(ok ? "proxy.local:8080" : "10.0.0.1:3128", cs.ProxyAddress + ":" + cs.ProxyPort);
            }
            // The user name is never edited, so it survives both passes. The proxy address is
            // rebuilt from the accepted host and port as an http URI.
            Assert.Equal("u", cs.ProxyUser);
            Assert.Equal(new Uri("http://proxy.local:8080/"), cs.WebServiceProxy.Address);
        }

        [Fact]
        public void FirstStartWithoutSettingsFileKeepsDefaults()
        {
            Modal.Preserving(PathHelper.Path.CommunicationSettingsFile, () =>
            {
                // Read must succeed without a file, leaving no error, no proxy and 2 days to wait.
                File.Delete(PathHelper.Path.CommunicationSettingsFile);
                var cs = new CommunicationSettings();
                Assert.True(cs.Read());
                Assert.Null(cs.Error);
                Assert.Null(cs.WebServiceProxy);
                Assert.Equal(2, cs.DaysToWait);
            });
        }
    }
}
