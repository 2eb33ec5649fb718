// Stand-in for DevExpress's ProgressBarControl: a Windows Forms progress bar whose range lives in Properties.
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ProgressBarControl : ProgressBar
    {
        private readonly RepositoryItemProgressBar properties;

        public ProgressBarControl()
        {
            properties = new RepositoryItemProgressBar(this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemProgressBar Properties
        {
            get { return properties; }
        }

        /// <summary>The bar's value, kept inside Properties.Minimum..Maximum.</summary>
        public int Position
        {
            get { return Value; }
            set { Value = value < Minimum ? Minimum : value > Maximum ? Maximum : value; }
        }

        public object EditValue
        {
            get { return Position; }
            set { Position = System.Convert.ToInt32(value); }
        }
    }
}
