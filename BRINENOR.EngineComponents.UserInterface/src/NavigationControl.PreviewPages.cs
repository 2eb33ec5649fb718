/*
 * Lazily enumerates the preview icon controls hosted on the navigator tab control's pages,
 * excluding the navigator page itself.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraTab;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.PPExtensions;
using BRINENOR.EngineComponents.ObjectShopper.Forms;

namespace BRINENOR.EngineComponents.UserInterface
{
    public partial class NavigationControl : UserControl
    {
        private IEnumerable<PreviewIconsUserControl> GetAllPreviewPages()
        {
            foreach (XtraTabPage page in this.navigatorTabControl.TabPages)
            {
                // Pages are compared by Name, so any page whose name equals the navigator page's
                // is also skipped.
                if (page.Name.Equals(this.navigatorPage.Name)) continue;

                // Pages for which this lookup returns null yield nothing.
                PreviewIconsUserControl control = page.Controls.FirstOrDefault<PreviewIconsUserControl>();

                if (control != null)
                {
                    yield return control;
                }

            }
        }

    }
}
