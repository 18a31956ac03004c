using System.Windows.Forms;

namespace VelnoRio.Lib2.Controls
{
    /// <summary>
    /// Brand panel placed on the programs' windows (FormUpdate, UpdatesForm): a plain
    /// UserControl, whose Load event the hosting form may handle. Its art is left blank.
    /// </summary>
    public class ZENMETIXPanel : UserControl
    {
    }
}
