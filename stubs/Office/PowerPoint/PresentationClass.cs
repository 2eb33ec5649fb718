// Stand-in for a PowerPoint presentation in memory: slides (ids from 256 up, indexes following inserts and
// deletes), tags, custom properties (Mark as Final among them), a window; saved to .pptx through PptxFile.
using System.IO;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class PresentationClass : Presentation
    {
        internal readonly ApplicationClass App;
        internal int NextSlideId = 256;

        internal PresentationClass(ApplicationClass application, string name)
        {
            App = application;
            Name = name;
            FullName = name;
            Slides = new SlidesClass(this);
            Window = new DocumentWindowClass(this);
            DesignList.Add(new DesignClass(this, "Office Theme"));
        }

        internal readonly System.Collections.Generic.List<DesignClass> DesignList = new System.Collections.Generic.List<DesignClass>();

        public Designs Designs => new DesignsClass(this);
        public Master SlideMaster => DesignList[0].SlideMaster;
        /// <summary>
        /// Always msoFalse here; in PowerPoint it turns msoTrue once a title master is added.
        /// </summary>
        public MsoTriState HasTitleMaster => MsoTriState.msoFalse;
        public Master TitleMaster => throw new System.Runtime.InteropServices.COMException("The presentation has no title master.");

        public string Name { get; private set; }
        public string FullName { get; internal set; }
        public string Path => System.IO.Path.GetDirectoryName(FullName) ?? "";
        public Application Application => App;
        public Slides Slides { get; }
        public Tags Tags { get; } = new TagsClass();
        public dynamic CustomDocumentProperties { get; } = new DocumentPropertiesClass();
        internal DocumentWindowClass Window { get; }
        /// <summary>
        /// Lists only the first window, so windows from NewWindow are left out here, unlike
        /// PowerPoint's Windows.
        /// </summary>
        public DocumentWindows Windows => new DocumentWindowsClass(new System.Collections.Generic.List<DocumentWindowClass> { Window });
        public PageSetup PageSetup { get; } = new PageSetupClass();
        public MsoTriState Saved { get; set; } = MsoTriState.msoFalse;
        public MsoTriState ReadOnly { get; internal set; }
        /// <summary>Mark as Final, kept as PowerPoint keeps it: the custom property _MarkAsFinal, true while marked.</summary>
        public bool Final
        {
            get => ((DocumentPropertiesClass)CustomDocumentProperties).List.Any(p => p.Name == "_MarkAsFinal" && true.Equals(p.Value));
            set
            {
                var properties = (DocumentPropertiesClass)CustomDocumentProperties;
                properties.List.RemoveAll(p => p.Name == "_MarkAsFinal");
                if (value) properties.Add("_MarkAsFinal", false, MsoDocProperties.msoPropertyTypeBoolean, true);
            }
        }
        public bool IsClosed { get; private set; }

        public void Save() => SaveAs(FullName);

        /// <summary>
        /// FileFormat and EmbedTrueTypeFonts are ignored: the file is always written as .pptx
        /// through PptxFile, whatever format PowerPoint would write.
        /// </summary>
        public void SaveAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed)
        {
            SaveCopyAs(FileName, FileFormat, EmbedTrueTypeFonts);
            FullName = System.IO.Path.GetFullPath(FileName);
            Name = System.IO.Path.GetFileName(FullName);
            Saved = MsoTriState.msoTrue;
        }

        public void SaveCopyAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed)
        {
            PptxFile.Write(System.IO.Path.GetFullPath(FileName), this);
        }

        public void Close()
        {
            if (IsClosed) return;
            IsClosed = true;
            App.Closed(this);
        }

        /// <summary>A second window on the presentation; closing it leaves the presentation open.</summary>
        public DocumentWindow NewWindow() => new DocumentWindowClass(this);

        public override string ToString() => Name;
    }
}
