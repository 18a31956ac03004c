/*
 * Lists the unit choices points, pixels, centimetres, inches and millimetres.
 */
using System.Windows.Forms;

namespace VelnoRio.Lib2.Controls
{
    public enum enumScaleMode
    {
        smPoints,
        smPixels,
        smCentimetres,
        smInches,
        smMillimetres
    }
}
