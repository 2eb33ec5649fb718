// Stand-in for DevExpress's RepositoryItem: the settings object an editor keeps in its Properties.
using System.ComponentModel;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : ISupportInitialize
    {
        private readonly AppearanceObject appearance = new AppearanceObject();
        private readonly UserLookAndFeel lookAndFeel = new UserLookAndFeel();

        public bool AllowFocused { get; set; } = true;
        public bool ReadOnly { get; set; }
        public BorderStyles BorderStyle { get; set; }
        public AppearanceObject Appearance { get { return appearance; } }
        public AppearanceObject AppearanceReadOnly { get; } = new AppearanceObject();
        public bool AutoHeight { get; set; } = true;
        public UserLookAndFeel LookAndFeel { get { return lookAndFeel; } }

        /// <summary>
        /// Both methods do nothing in this stub, whereas DevExpress uses them to hold back
        /// property-change updates until initialization ends.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }
}
