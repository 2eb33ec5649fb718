using System;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Ribbon;
using Excel = Microsoft.Office.Interop.Excel;

namespace VALSAFEN.ExcelRegnskabAddIn
{
    /// <summary>
    /// The add-in's start, as VSTO generates it: Excel hands over its Application, and the add-in
    /// gives Excel its ribbon, whose two buttons start the jobs.
    /// </summary>
    public sealed partial class ThisAddIn : AddInBase
    {
        internal Excel.Application Application;

        public ThisAddIn(Factory factory, IServiceProvider serviceProvider)
            : base(factory, serviceProvider, "AddIn", "ThisAddIn")
        {
            Globals.Factory = Factory;
        }

        protected override void Initialize()
        {
            base.Initialize();
            Application = GetHostItem<Excel.Application>(typeof(Excel.Application), "Application");
            Globals.ThisAddIn = this;
        }

        protected override IRibbonExtension[] CreateRibbonObjects()
        {
            return new IRibbonExtension[] { new RegnskabRibbon() };
        }
    }
}
