// Stand-in for DevExpress's MaskProperties: the input mask of a TextEdit. A RegEx mask lets only text that the
// expression matches whole (or an empty box) be typed.
using System.Text.RegularExpressions;

namespace DevExpress.XtraEditors.Mask
{
    public class MaskProperties
    {
        public MaskType MaskType { get; set; }
        public string EditMask { get; set; }
        public bool BeepOnError { get; set; }
        public bool UseMaskAsDisplayFormat { get; set; }

        internal bool Accepts(string text)
        {
            return MaskType != MaskType.RegEx || string.IsNullOrEmpty(EditMask) || text.Length == 0
                || Regex.IsMatch(text, "^(?:" + EditMask + ")$");
        }
    }
}
