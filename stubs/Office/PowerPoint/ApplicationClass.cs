// Stand-in for PowerPoint's application: its open presentations, the active one, its windows and events.
// A VBA macro called through Run is not here: the call is recorded in Runs and null comes back.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ApplicationClass : Application
    {
        internal readonly List<PresentationClass> Open = new List<PresentationClass>();
        internal PresentationClass Active;

        public ApplicationClass()
        {
            Presentations = new PresentationsClass(this);
            ((CommandBarsClass)CommandBars).OnExecute = Execute;
        }

        /// <summary>What Copy put on the clipboard: a SlideRangeClass or a ShapeRangeClass.</summary>
        internal object Clipboard;

        public CommandBars CommandBars { get; } = new CommandBarsClass();
        public ProtectedViewWindows ProtectedViewWindows { get; } = new ProtectedViewWindowsClass();

        /// <summary>The built-in paste commands paste the clipboard after the slide shown, or onto it; the picture
        /// commands act on the selected pictures.</summary>
        private void Execute(string idMso)
        {
            if (Active == null) return;
            if (idMso.StartsWith("Picture"))
                foreach (var picture in Active.Window.SelectionState.Shapes.Where(s => s.PictureFile != null)) picture.PictureCommand(idMso);
            if (idMso != "Paste" && idMso != "PasteSourceFormatting" && idMso != "PasteDestinationTheme") return;
            var current = ((ViewClass)Active.Window.View).Current;
            if (Clipboard is SlideRangeClass) Active.Slides.Paste(current == null ? 1 : current.SlideIndex + 1).Select();
            else if (Clipboard is ShapeRangeClass && current != null) current.Shapes.Paste();
        }

        /// <summary>The macro calls made through Run, with their arguments, in order.</summary>
        public List<KeyValuePair<string, object[]>> Runs { get; } = new List<KeyValuePair<string, object[]>>();

        public string Name => "Microsoft PowerPoint";
        public string Version => "16.0";
        public int HWND => 0;
        public MsoTriState Visible { get; set; } = MsoTriState.msoTrue;
        public Presentations Presentations { get; }

        public Presentation ActivePresentation =>
            Active ?? throw new System.Runtime.InteropServices.COMException("No presentation is open.");

        public DocumentWindow ActiveWindow => (Active ?? (PresentationClass)ActivePresentation).Window;

        public DocumentWindows Windows => new DocumentWindowsClass(Open.Select(p => p.Window).ToList());

        public object Run(string MacroName, ref object[] safeArrayOfParams)
        {
            lock (Runs) Runs.Add(new KeyValuePair<string, object[]>(MacroName, safeArrayOfParams));
            return null;
        }

        public void Quit()
        {
            foreach (var presentation in Open.ToArray()) presentation.Close();
        }

        public event EApplication_PresentationCloseFinalEventHandler PresentationCloseFinal;
        public event EApplication_PresentationOpenEventHandler PresentationOpen;
        public event EApplication_AfterNewPresentationEventHandler AfterNewPresentation;
        public event EApplication_WindowSelectionChangeEventHandler WindowSelectionChange;

        /// <summary>A presentation opened without a window leaves the active one as it is.</summary>
        internal void Opened(PresentationClass presentation, bool isNew, bool withWindow = true)
        {
            Open.Add(presentation);
            if (withWindow || Active == null) Active = presentation;
            if (isNew) AfterNewPresentation?.Invoke(presentation);
            else PresentationOpen?.Invoke(presentation);
        }

        internal void Closed(PresentationClass presentation)
        {
            Open.Remove(presentation);
            if (Active == presentation) Active = Open.LastOrDefault();
            PresentationCloseFinal?.Invoke(presentation);
        }

        internal void SelectionChanged(Selection selection) => WindowSelectionChange?.Invoke(selection);
    }
}
