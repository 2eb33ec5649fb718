/*
 * Builds a ribbon tab for Excel workbooks with one group of two buttons, each passing its click on
 * to a static Funcs method.
 */
using Microsoft.Office.Tools.Ribbon;
using VALSAFEN.ExcelRegnskabAddIn.Logik;

namespace VALSAFEN.ExcelRegnskabAddIn
{
    /// <summary>
    /// The add-in's designer ribbon: a tab with the two entry points, running the workbook's
    /// command list and building the capital-management workbook.
    /// </summary>
    public class RegnskabRibbon : RibbonBase
    {
        internal RibbonTab tabRegnskab;
        internal RibbonGroup grpData;
        internal RibbonButton btnRunSettingsSheet;
        internal RibbonButton btnKapitalForvaltning;

        public RegnskabRibbon()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();
        }

        /// <summary>
        /// Creates the controls from the ribbon factory and nests them while layout is suspended.
        /// Once the tab is on the ribbon, layout resumes, group first.
        /// </summary>
        private void InitializeComponent()
        {
            tabRegnskab = Factory.CreateRibbonTab();
            grpData = Factory.CreateRibbonGroup();
            btnRunSettingsSheet = Factory.CreateRibbonButton();
            btnKapitalForvaltning = Factory.CreateRibbonButton();
            tabRegnskab.SuspendLayout();
            grpData.SuspendLayout();

            tabRegnskab.Groups.Add(grpData);
            tabRegnskab.Label = "Regnskab";
            tabRegnskab.Name = "tabRegnskab";

            grpData.Items.Add(btnRunSettingsSheet);
            grpData.Items.Add(btnKapitalForvaltning);
            grpData.Label = "Data";
            grpData.Name = "grpData";

            btnRunSettingsSheet.Label = "Kør indstillinger";
            btnRunSettingsSheet.Name = "btnRunSettingsSheet";
            btnRunSettingsSheet.Click += btnRunSettingsSheet_Click;

            btnKapitalForvaltning.Label = "Kapitalforvaltning";
            btnKapitalForvaltning.Name = "btnKapitalForvaltning";
            btnKapitalForvaltning.Click += btnKapitalForvaltning_Click;

            Name = "RegnskabRibbon";
            RibbonType = "Microsoft.Excel.Workbook";
            Tabs.Add(tabRegnskab);
            grpData.ResumeLayout(false);
            tabRegnskab.ResumeLayout(false);
        }

        private void btnRunSettingsSheet_Click(object sender, RibbonControlEventArgs e)
        {
            Funcs.RunSettingsSheet();
        }

        private void btnKapitalForvaltning_Click(object sender, RibbonControlEventArgs e)
        {
            Funcs.GetDataKapitalForvaltning();
        }
    }
}
