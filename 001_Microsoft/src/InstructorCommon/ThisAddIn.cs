using System;
using InstructorCommon.PowerPointExt;

namespace InstructorCommon
{
    /// <summary>
    /// The add-in's start, for Word and PowerPoint alike: hands Entry the hosting application and the task panes,
    /// and hands VBA the communicator (Application.COMAddIns(...).Object).
    /// </summary>
    public sealed class ThisAddIn : Microsoft.Office.Tools.AddInBase
    {
        public ThisAddIn(Microsoft.Office.Tools.Factory factory, IServiceProvider serviceProvider)
            : base(factory, serviceProvider, "AddIn", "ThisAddIn")
        {
            Startup += ThisAddIn_Startup;
            Shutdown += ThisAddIn_Shutdown;
        }

        private void ThisAddIn_Startup(object sender, EventArgs e)
        {
            if (HostApplication is Microsoft.Office.Interop.PowerPoint.Application powerPoint)
            {
                Entry.K.PpApplication = powerPoint;
                PresentationExtension.AttachCloseFinal(powerPoint);
            }
            else
                Entry.K.WApplication = (Microsoft.Office.Interop.Word.Application)HostApplication;
            Entry.K.CustomTaskPanes = CustomTaskPanes;
            Entry.K.Startup();
        }

        private void ThisAddIn_Shutdown(object sender, EventArgs e)
        {
            Entry.K.Shutdown();
        }

        protected override object RequestComAddInAutomationService()
        {
            return Entry.K.GetComCommunicator();
        }
    }
}
