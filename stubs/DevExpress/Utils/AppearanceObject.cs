// Stand-in for DevExpress's AppearanceObject: the colours and font an editor is painted with.
using System.Drawing;

namespace DevExpress.Utils
{
    public class AppearanceObject
    {
        public Color BorderColor { get; set; }
    }
}
