using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Tools;
using BRINENOR.Addins.PresentationEngine;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace Tests.PresentationEngine
{
    /// <summary>
    /// 002 as PowerPoint runs it: the add-in started on the PowerPoint stand-in, its ribbon taken
    /// from CreateRibbonExtensibilityObject and its callbacks called as Office calls them. The
    /// message boxes and dialogs a job shows are read and answered.
    /// </summary>
    internal sealed class AddInSession : IDisposable
    {
        public AddInSession()
        {
            Folder = Path.Combine(Path.GetTempPath(), "pe-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            // PowerPoint calls the add-in on its window thread, where asynchronous work reports back.
            // A form made during the session must not put Mono's Windows Forms context in its place.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            previousContext = System.Threading.SynchronizationContext.Current;
            previousApplication = BRINENOR.EngineComponents.Configurations.Models.Settings.Instance.Application;
            previousVersion = BRINENOR.EngineComponents.Configurations.Models.Settings.Instance.OfficeVersion;
            System.Threading.SynchronizationContext.SetSynchronizationContext(windowThread);
            BRINENOR.EngineComponents.Configurations.Models.Settings.Instance.ArePresentationOpenCloseEventAttached = false;
            App = new PowerPoint.Application();
            Presentation = App.Presentations.Add();
            Presentation.Slides.Add(1, PowerPoint.PpSlideLayout.ppLayoutTitle);
            AddIn = new ThisAddIn(new Factory(), null) { HostApplication = App };
            AddIn.Start();
            Ribbon = (Ribbon)AddIn.GetRibbonExtensibility();
            Ribbon.GetCustomUI("Microsoft.PowerPoint.Presentation");
        }

        private List<string> shown;
        private readonly WindowThreadContext windowThread = new WindowThreadContext();
        private readonly System.Threading.SynchronizationContext previousContext;
        private readonly object previousApplication;
        private readonly BRINENOR.EngineComponents.Configurations.Enums.OfficeVersion previousVersion;

        public string Folder { get; }
        public PowerPoint.Application App { get; }
        public PowerPoint.Presentation Presentation { get; }
        public ThisAddIn AddIn { get; }
        public Ribbon Ribbon { get; }

        public IRibbonControl Control(string id, string tag = null) => new RibbonControl(id, tag, App.ActiveWindow);

        /// <summary>A presentation saved in the session's folder: one slide per text, each a text box.</summary>
        public string SavePresentation(string name, params string[] texts)
        {
            var presentation = App.Presentations.Add();
            for (int i = 0; i < texts.Length; i++)
                presentation.Slides.Add(i + 1, PowerPoint.PpSlideLayout.ppLayoutText)
                    .Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 10, 10, 300, 40).TextFrame.TextRange.Text = texts[i];
            var path = Path.Combine(Folder, name);
            presentation.SaveAs(path);
            presentation.Close();
            Presentation.Windows[1].Activate();
            return path;
        }

        /// <summary>
        /// Runs a job; each message box it shows is recorded and answered (Yes/OK), each other
        /// dialog is handed to the answer given.
        /// </summary>
        public List<string> Run(Action job, Action<Form> answerDialog = null)
        {
            var messages = shown = new List<string>();
            using (var timer = new Timer { Interval = 20 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
                    {
                        var text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        if (text != null)
                        {
                            messages.Add((string)text.GetValue(form));
                            if (form.AcceptButton != null) form.AcceptButton.PerformClick(); else form.Close();
                        }
                        else if (answerDialog != null && form.Modal)
                        {
                            answerDialog(form);
                        }
                    }
                };
                timer.Start();
                job();
            }
            return messages;
        }

        /// <summary>
        /// Lets the add-in's timers and asynchronous work run, in a modal loop as PowerPoint's window
        /// runs one, until a message box came, the given state is reached or the time is up.
        /// </summary>
        public List<string> Wait(int milliseconds, Func<bool> until = null)
        {
            var end = DateTime.Now.AddMilliseconds(milliseconds);
            return Run(() =>
            {
                using (var waiting = new Form { ShowInTaskbar = false, Opacity = 0 })
                using (var poll = new Timer { Interval = 50 })
                {
                    poll.Tick += (s, e) =>
                    {
                        windowThread.RunPosted();
                        if (DateTime.Now > end || shown.Count > 0 || until?.Invoke() == true) waiting.Close();
                    };
                    poll.Start();
                    waiting.ShowDialog();
                }
            });
        }

        public void Dispose()
        {
            AddIn.Stop();
            foreach (var presentation in App.Presentations.Cast<PowerPoint.Presentation>().ToList()) presentation.Close();
            System.Threading.SynchronizationContext.SetSynchronizationContext(previousContext);
            WindowsFormsSynchronizationContext.AutoInstall = true;
            BRINENOR.EngineComponents.Configurations.Models.Settings.Instance.Application = previousApplication;
            BRINENOR.EngineComponents.Configurations.Models.Settings.Instance.OfficeVersion = previousVersion;
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }

        /// <summary>
        /// The window thread's synchronization context: what other threads post runs on it when it
        /// waits. (Mono's Windows Forms context posts to the first thread that made one.)
        /// </summary>
        private sealed class WindowThreadContext : System.Threading.SynchronizationContext
        {
            private readonly System.Collections.Concurrent.ConcurrentQueue<Tuple<System.Threading.SendOrPostCallback, object>> posted =
                new System.Collections.Concurrent.ConcurrentQueue<Tuple<System.Threading.SendOrPostCallback, object>>();

            public override void Post(System.Threading.SendOrPostCallback callback, object state) => posted.Enqueue(Tuple.Create(callback, state));

            public void RunPosted()
            {
                while (posted.TryDequeue(out var item)) item.Item1(item.Item2);
            }
        }

        private sealed class RibbonControl : IRibbonControl
        {
            public RibbonControl(string id, string tag, object context)
            {
                Id = id;
                Tag = tag;
                Context = context;
            }

            public string Id { get; }
            public object Context { get; }
            public string Tag { get; }
        }
    }
}
