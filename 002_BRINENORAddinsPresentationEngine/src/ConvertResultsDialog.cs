using System.Windows.Forms;
using BRINENOR.EngineComponents.Configurations.Application.Languages;
using BRINENOR.EngineComponents.Configurations.Enums;

namespace BRINENOR.Addins.PresentationEngine
{
    /// <summary>
    /// The results of a meta-tag conversion; closing it gives the add-in its events back
    /// (Ribbon.convertResultDialog_FormClosed).
    /// </summary>
    public class ConvertResultsDialog : Form
    {
        public ConvertResultsDialog()
        {
            Text = Language.CurrentLanguage(ShopperType.PresentationEngine, "CMConvertResults_Title");
        }
    }
}
