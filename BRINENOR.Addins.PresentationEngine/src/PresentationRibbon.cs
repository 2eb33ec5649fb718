/*
 * Load and Close handlers wired up by the ribbon designer; both are empty, so these events change
 * nothing.
 */
using System;

namespace BRINENOR.Addins.PresentationEngine
{
    public partial class PresentationRibbon
     {
        private void PresentationRibbon_Load(object sender, Microsoft.Office.Tools.Ribbon.RibbonUIEventArgs e)
        {

        }

        private void PresentationRibbon_Close(object sender, EventArgs e)
        {

        }
     }
}
