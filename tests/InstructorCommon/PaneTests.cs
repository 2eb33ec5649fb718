/*
 * Drives the add-in as a VBA macro would. Start opens a new presentation or document in a shared
 * Office application, builds ThisAddIn for that host and returns the automation object as
 * IComCommunicator. _addIn always holds the add-in from the latest Start, and ActiveView reaches
 * the web view of that add-in's newest task pane. Macro callbacks are checked through the
 * application's Runs list. WaitForRuns polls it because a run may be recorded after the triggering
 * call returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using EO.WebBrowser;
using EO.WebBrowser.WinForm;
using InstructorCommon;
using Microsoft.Office.Tools;
using Xunit;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;

namespace Tests.InstructorCommon
{
    /// <summary>The pane's Windows Forms controls are made apart from other tests' (Mono's toolkit starts up once).</summary>
    [CollectionDefinition("InstructorCommon", DisableParallelization = true)]
    public class InstructorCommonCollection
    {
    }

    /// <summary>001's pane jobs as a macro drives them: the add-in started as Office starts it, then calls on the
    /// object it hands VBA. One Office application per kind, as in a real process.</summary>
    [Collection("InstructorCommon")]
    public class PaneTests
    {
        /// <summary>
        /// These application objects are shared by every test in the class. Documents, panes and
        /// Runs entries pile up across tests, so each test counts Runs before it acts and compares
        /// against that count.
        /// </summary>
        private static readonly PowerPoint.ApplicationClass PowerPointApp = new PowerPoint.ApplicationClass();
        private static readonly Word.ApplicationClass WordApp = new Word.ApplicationClass();
        /// <summary>
        /// Page has the ids the tests look up: the title heading, the part2 anchor, the answer
        /// input and the result div. Other holds only next, so a test can tell which page is
        /// loaded.
        /// </summary>
        private static readonly string Page = WritePage("pane.html", "<html><body><h1 id='title'>Lesson 1</h1><a id='part2'></a>"
            + "<input id='answer' type='text' value=''><div id='result'></div></body></html>");
        private static readonly string Other = WritePage("other.html", "<html><body><p id='next'>Lesson 2</p></body></html>");

        /// <summary>
        /// Writes into the temp folder under a fixed name, overwriting any earlier copy, and
        /// returns the full path, which the tests pass as the pane URL.
        /// </summary>
        private static string WritePage(string name, string html)
        {
            var path = Path.Combine(Path.GetTempPath(), "pane-tests-" + name);
            File.WriteAllText(path, html);
            return path;
        }

        private ThisAddIn _addIn;

        /// <summary>Starts the add-in in the application with a new document open; returns what VBA gets.</summary>
        private IComCommunicator Start(object application)
        {
            // Any host that is not a PowerPoint application is cast to Word, so another kind of
            // object throws InvalidCastException here.
            if (application is PowerPoint.Application powerPoint) powerPoint.Presentations.Add();
            else ((Word.Application)application).Documents.Add();
            // Each Start replaces _addIn, so ActiveView and CustomTaskPanes refer only to the
            // add-in of the most recent Start.
            _addIn = new ThisAddIn(new Factory(), null) { HostApplication = application };
            _addIn.Start();
            return (IComCommunicator)_addIn.GetAutomationObject();
        }

        /// <summary>
        /// Expects the newest pane's first child control to be a WebControl. With no pane, Last
        /// throws.
        /// </summary>
        private WebView ActiveView => ((WebControl)_addIn.CustomTaskPanes.Last().Control.Controls[0]).WebView;

        private static List<KeyValuePair<string, object[]>> WaitForRuns(List<KeyValuePair<string, object[]>> runs, int count)
        {
            // Waits at most 100 × 20 ms, about 2 seconds. If the count is never reached, it
            // returns what is there, and the caller's Last or Equal assertions fail.
            for (var i = 0; i < 100 && runs.Count < count; i++) Thread.Sleep(20);
            // Copies the list under the lock, so the caller reads a snapshot that later runs
            // cannot change.
            lock (runs) return runs.ToList();
        }

        [Fact]
        public void ShowPane_puts_the_page_in_a_visible_task_pane_of_the_active_presentation()
        {
            var vba = Start(PowerPointApp);
            Assert.False(vba.HasPane());

            vba.ShowPane(Page, "Lesson", 300);

            Assert.True(vba.HasPane());
            var pane = _addIn.CustomTaskPanes.Last();
            Assert.Equal(("Lesson", 300, true), (pane.Title, pane.Width, pane.Visible));
            Assert.Equal(Page, ActiveView.Url);
            // After ShowPane, the active memory is the same object as the entry keyed by the
            // active presentation.
            Assert.Same(Entry.Instance.GetActiveMemory(), Entry.Instance.PowerPointMemories[PowerPointApp.ActivePresentation]);
        }

        [Fact]
        public void ShowPane_again_replaces_the_pane_and_RemovePane_takes_it_away()
        {
            var vba = Start(PowerPointApp);
            vba.ShowPane(Page, "Lesson", 300);
            var first = _addIn.CustomTaskPanes.Last();

            vba.ShowPane(Other, "Lesson", 300);
            Assert.True(first.IsDisposed);
            Assert.Single(_addIn.CustomTaskPanes);

            vba.RemovePane();
            Assert.False(vba.HasPane());
            Assert.Empty(_addIn.CustomTaskPanes);
        }

        [Fact]
        public void HasElementById_looks_in_the_loaded_page()
        {
            var vba = Start(PowerPointApp);
            vba.ShowPane(Page, "Lesson", 300);

            Assert.True(vba.HasElementById("title"));
            Assert.False(vba.HasElementById("missing"));
        }

        [Fact]
        public void RewriteInnerHtml_rewrites_the_element_and_a_missing_one_throws_unless_suppressed()
        {
            var vba = Start(PowerPointApp);
            vba.ShowPane(Page, "Lesson", 300);

            vba.RewriteInnerHtml("result", "<b>Well done</b>", false);
            Assert.Equal("<b>Well done</b>", ActiveView.GetDOMWindow().document.getElementById("result").innerHTML);

            // With the suppress flag false, an unknown id throws KeyNotFoundException. With it
            // true, the same call returns quietly.
            Assert.Throws<KeyNotFoundException>(() => vba.RewriteInnerHtml("missing", "x", false));
            vba.RewriteInnerHtml("missing", "x", true);
        }

        [Fact]
        public void Goto_jumps_to_an_existing_anchor_only()
        {
            var vba = Start(PowerPointApp);
            vba.ShowPane(Page, "Lesson", 300);

            Assert.True(vba.Goto("part2"));
            // Goto jumps by running a script that sets the location hash. An id not in the page
            // makes it return false.
            Assert.Equal("window.location.hash = '#part2';", ActiveView.Scripts.Last());
            Assert.False(vba.Goto("nowhere"));
        }

        [Fact]
        public void NavigateTo_loads_the_other_page()
        {
            var vba = Start(PowerPointApp);
            vba.ShowPane(Page, "Lesson", 300);

            vba.NavigateTo(Other);

            Assert.True(vba.HasElementById("next"));
            Assert.False(vba.HasElementById("title"));
        }

        [Fact]
        public void A_vba_link_is_cancelled_and_handed_to_the_EngineCommand_macro()
        {
            var vba = Start(WordApp);
            vba.ShowPane(Page, "Lesson", 300);
            var before = WordApp.Runs.Count;

            vba.NavigateTo("vba://NextSlide 2");

            Assert.Equal(Page, ActiveView.Url);
            var run = WaitForRuns(WordApp.Runs, before + 1).Last();
            Assert.Equal("EngineCommand", run.Key);
            Assert.Equal(new object[] { "NextSlide 2" }, run.Value);
        }

        [Fact]
        public void SubscribeValueChange_calls_the_macro_back_with_the_element_and_its_new_value()
        {
            var vba = Start(PowerPointApp);
            vba.ShowPane(Page, "Lesson", 300);
            var before = PowerPointApp.Runs.Count;

            vba.SubscribeValueChange("OnAnswer", "answer");
            // Subscribing registers a JS extension function whose name starts with ValueChanged
            // followed by the element id. It then injects a script that calls that function with
            // the element's type and value.
            var function = ActiveView.JSExtensionFunctions.Single(f => f.StartsWith("ValueChangedanswer"));
            Assert.Contains(function + "([this.type, this.value])", ActiveView.Scripts.Last());

            // Calling the function as the page would makes the macro get the element id ahead of
            // the type and value it was passed.
            ActiveView.InvokeJSExtension(function, new JSArray("text", "42"));

            var run = WaitForRuns(PowerPointApp.Runs, before + 1).Last();
            Assert.Equal("OnAnswer", run.Key);
            Assert.Equal(new object[] { "answer", "text", "42" }, run.Value);
        }

        [Fact]
        public void In_Word_the_value_change_macro_gets_the_element_and_its_value_as_separate_arguments()
        {
            var vba = Start(WordApp);
            vba.ShowPane(Page, "Lesson", 300);
            var before = WordApp.Runs.Count;

            vba.SubscribeValueChange("OnAnswer", "answer");
            var function = ActiveView.JSExtensionFunctions.Single(f => f.StartsWith("ValueChangedanswer"));
            ActiveView.InvokeJSExtension(function, new JSArray("text", "42"));

            var run = WaitForRuns(WordApp.Runs, before + 1).Last();
            Assert.Equal("OnAnswer", run.Key);
            Assert.Equal(new object[] { "answer", "text", "42" }, run.Value);
        }

        [Fact]
        public void Closing_a_presentation_or_document_takes_its_pane_memory_away()
        {
            var vba = Start(PowerPointApp);
            vba.ShowPane(Page, "Lesson", 300);
            var presentation = PowerPointApp.ActivePresentation;

            presentation.Close();
            Assert.False(Entry.Instance.PowerPointMemories.ContainsKey(presentation));

            vba = Start(WordApp);
            vba.ShowPane(Page, "Lesson", 300);
            var document = WordApp.ActiveDocument;
            object missing = Type.Missing;

            // Word's Close takes its arguments by reference, so Type.Missing is passed for each to
            // leave the defaults.
            document.Close(ref missing, ref missing, ref missing);
            Assert.False(Entry.Instance.WordMemories.ContainsKey(document));
        }

        [Fact]
        public void Each_document_keeps_a_pane_of_its_own()
        {
            var vba = Start(WordApp);
            vba.ShowPane(Page, "First", 200);
            var first = WordApp.ActiveDocument;
            // A second Start adds another document to the same Word application under a new
            // add-in, and that document starts with no pane.
            vba = Start(WordApp);
            Assert.False(vba.HasPane());

            vba.ShowPane(Other, "Second", 200);

            Assert.NotSame(Entry.Instance.WordMemories[first], Entry.Instance.GetActiveMemory());
            // Activating the first document makes its memory active again, so HasElementById sees
            // Page's title even though the last pane shown was Other.
            first.Activate();
            Assert.True(vba.HasElementById("title"));
        }
    }
}
