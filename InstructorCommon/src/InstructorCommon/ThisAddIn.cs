/*
 * Starts the add-in inside PowerPoint or Word. On startup it hands Entry the host application and
 * the task pane collection, then starts Entry. On shutdown it stops Entry, and COM clients get
 * whatever object Entry returns as the communicator.
 */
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
            // Each as cast leaves null for the application that is not hosting, so at most one of
            // the two properties is set.
            Entry.Instance.PpApplication = HostApplication as Microsoft.Office.Interop.PowerPoint.Application;
            Entry.Instance.WApplication = HostApplication as Microsoft.Office.Interop.Word.Application;
            // PowerPoint also gets the close hook from PresentationExtension. Any host other than
            // the two aborts startup before Entry is started.
            if (Entry.Instance.PpApplication != null)
                PresentationExtension.AttachCloseFinal(Entry.Instance.PpApplication);
            else if (Entry.Instance.WApplication == null)
                throw new NotSupportedException("The pane runs in Word or PowerPoint.");
            // The panes are handed over before Entry.Startup runs, so they are already set when it
            // starts.
            Entry.Instance.CustomTaskPanes = CustomTaskPanes;
            Entry.Instance.Startup();
        }

        private void ThisAddIn_Shutdown(object sender, EventArgs e)
        {
            Entry.Instance.Shutdown();
        }

        protected override object RequestComAddInAutomationService()
        {
            return Entry.Instance.GetComCommunicator();
        }
    }
}
