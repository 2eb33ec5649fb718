// Stand-in for DevExpress's RepositoryItemCheckEdit: the caption and check-mark placement of a CheckEdit.
using System.Drawing;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private readonly CheckEdit owner;
        private HorzAlignment glyphAlignment;

        public RepositoryItemCheckEdit(CheckEdit owner)
        {
            this.owner = owner;
        }

        public string Caption
        {
            get { return owner.Text; }
            set { owner.Text = value; }
        }

        public bool FullFocusRect { get; set; }

        public HorzAlignment GlyphAlignment
        {
            get { return glyphAlignment; }
            set
            {
                glyphAlignment = value;
                // Center and Default both put the box on the left here, while DevExpress centres
                // the glyph for Center.
                owner.CheckAlign = value == HorzAlignment.Far ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
            }
        }
    }
}
