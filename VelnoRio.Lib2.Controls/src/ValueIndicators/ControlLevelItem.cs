using System.Drawing;
using VelnoRio.Lib2.Math;

namespace VelnoRio.Lib2.Controls.ValueIndicators
{
    /// <summary>
    /// Un livello di IControlWithLevel: un valore che cade in RangeVal mostra il testo Text,
    /// oppure l'immagine ImageFile se presente (vedi LabelRangeValue).
    /// </summary>
    public class ControlLevelItem
    {
        public string Text { get; set; }
        public Image ImageFile { get; set; }
        public Range RangeVal { get; set; }
    }
}
