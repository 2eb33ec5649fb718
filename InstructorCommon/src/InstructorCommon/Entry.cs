/*
 * Entry is a single shared object that holds the hosting Office application, either Word or
 * PowerPoint, and keeps one Memory for each open document or presentation. AddMemory files a
 * Memory under the active document and arranges for it to be removed when it is disposed or the
 * document closes. GetActiveMemory and HasActiveMemory look it up by the same key. VbaCallArray,
 * VbaCallValue and LoadCall each run a macro on a new thread, one at a time through a shared
 * semaphore. For PowerPoint, PresentationExtension.AttachCloseFinal must have run before
 * AddMemory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using EO.WebBrowser;
using InstructorCommon.PowerPointExt;

namespace InstructorCommon
{
    public class Entry
    {
        private static Entry _entry;

        private Entry()
        {
            EO.WebBrowser.Runtime.AddLicense(
                "YOUR_EO_WEBBROWSER_LICENSE_KEY");
        }

        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public static Entry Instance => _entry ?? (_entry = new Entry());

        public Microsoft.Office.Interop.Word.Application WApplication { get; set; }
        public Microsoft.Office.Interop.PowerPoint.Application PpApplication { get; set; }

        /// <summary>
        /// True whenever no PowerPoint application is set, even if WApplication is also null.
        /// </summary>
        public bool IsWord => PpApplication == null;

        public int DebugPort
        {
            get => Runtime.RemoteDebugPort;
            set => Runtime.RemoteDebugPort = value;
        }

        public Dictionary<Microsoft.Office.Interop.Word.Document, Memory> WordMemories =
            new Dictionary<Microsoft.Office.Interop.Word.Document, Memory>();

        public Dictionary<Microsoft.Office.Interop.PowerPoint.Presentation, Memory> PowerPointMemories =
            new Dictionary<Microsoft.Office.Interop.PowerPoint.Presentation, Memory>();

        public Microsoft.Office.Tools.CustomTaskPaneCollection CustomTaskPanes { get; set; }


        public void Startup()
        {
        }

        public void Shutdown()
        {
            // Iterates over a copy, since disposing a memory can remove its entry through the
            // OnDisposeAction set in AddMemory.
            foreach (var memory in WordMemories.ToList())
                memory.Value.Dispose();
            foreach (var memory in PowerPointMemories.ToList())
                memory.Value.Dispose();
        }

        public Memory GetActiveMemory()
        {
            // The indexer throws KeyNotFoundException when the active document has no memory, so
            // check HasActiveMemory first.
            return IsWord
                ? WordMemories[WApplication.ActiveDocument]
                : PowerPointMemories[PpApplication.ActivePresentation];
        }

        public bool HasActiveMemory()
        {
            return IsWord
                ? WordMemories.ContainsKey(WApplication.ActiveDocument)
                : PowerPointMemories.ContainsKey(PpApplication.ActivePresentation);
        }

        /// <summary>
        /// Keeps the memory under the active document or presentation until it is disposed or that document closes.
        /// </summary>
        public void AddMemory(Memory memory)
        {
            if (IsWord)
            {
                var document = WApplication.ActiveDocument;
                // A second memory for the same document replaces the first without disposing it.
                WordMemories[document] = memory;
                memory.OnDisposeAction = () =>
                {
                    // The identity check stops a replaced, older memory from removing the newer
                    // one when it is disposed.
                    if (WordMemories.TryGetValue(document, out var kept) && kept == memory) WordMemories.Remove(document);
                };
                ((Microsoft.Office.Interop.Word.DocumentEvents_Event)document).Close += memory.Dispose;
            }
            else
            {
                var presentation = PpApplication.ActivePresentation;
                PowerPointMemories[presentation] = memory;
                memory.OnDisposeAction = () =>
                {
                    if (PowerPointMemories.TryGetValue(presentation, out var kept) && kept == memory) PowerPointMemories.Remove(presentation);
                };
                // OnCloseFinal throws InvalidOperationException if AttachCloseFinal has not run,
                // and by then the memory is already stored.
                presentation.OnCloseFinal(closed => memory.Dispose());
            }
        }

        private ComCommunicator _comCommunicator;

        public ComCommunicator GetComCommunicator()
        {
            return _comCommunicator ?? (_comCommunicator = new ComCommunicator());
        }

        public void VbaCallArray(string functioname, object[,] args)
        {
            Synchronize(() =>
            {
                if (IsWord)
                    WApplication.Run(functioname, args);
                else
                    PpApplication.Run(functioname, new object[] {args});
            });
        }


        public void VbaCallValue(string callbackFunctionName, object[] args)
        {
            Synchronize(() =>
            {
                if (IsWord)
                {
                    // Padding with five Type.Missing keeps indexes 0 to 4 valid. For example, two
                    // arguments give a, b, Missing, Missing, Missing. Arguments past the fifth are
                    // dropped.
                    var runArgs = args.Concat(Enumerable.Repeat(Type.Missing, 5)).ToArray();
                    WApplication.Run(callbackFunctionName, runArgs[0], runArgs[1], runArgs[2], runArgs[3], runArgs[4]);
                }
                else
                    PpApplication.Run(callbackFunctionName, args);
            });
        }


        public void LoadCall(string urlString)
        {
            Synchronize(() =>
            {
                try
                {
                    if (IsWord)
                        WApplication.Run("EngineCommand", urlString);
                    else
                        PpApplication.Run("EngineCommand", new object[] {urlString});
                }
                catch (Exception e)
                {
                    // Macro failures are only logged; the caller has already returned.
                    Print.OutputDebugException(e);
                }
            });
        }

        /// <summary>
        /// A count of one lets only one macro call run at a time, though waiting threads need not
        /// start in call order.
        /// </summary>
        private readonly Semaphore Sem = new Semaphore(1, 1);

        private void Synchronize(Action run)
        {
            // The caller returns at once. The thread is never joined, and every exception inside
            // it is swallowed.
            var thread = new Thread(() =>
            {
                try
                {
                    Sem.WaitOne();
                    run();
                }
                catch
                {
                    // ignored
                }
                finally
                {
                    Sem.Release();
                }
            });
            thread.Start();
        }
    }
}
