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
            Entry.K.PpApplication = HostApplication as Microsoft.Office.Interop.PowerPoint.Application;
            Entry.K.WApplication = HostApplication as Microsoft.Office.Interop.Word.Application;
            if (Entry.K.PpApplication != null)
                PresentationExtension.AttachCloseFinal(Entry.K.PpApplication);
            else if (Entry.K.WApplication == null)
                throw new NotSupportedException("The pane runs in Word or PowerPoint.");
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
