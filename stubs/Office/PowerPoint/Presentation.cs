// Stand-in for Office's PowerPoint interop interface Presentation: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("CE713BF7-C415-4B78-B177-4437C3FD972D")]
    public partial interface Presentation
    {
        string Name { get; }
        string FullName { get; }
        string Path { get; }
        Application Application { get; }
        Slides Slides { get; }
        Tags Tags { get; }
        dynamic CustomDocumentProperties { get; }
        DocumentWindows Windows { get; }
        PageSetup PageSetup { get; }
        MsoTriState Saved { get; set; }
        MsoTriState ReadOnly { get; }
        void Save();
        void SaveAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed);
        void SaveCopyAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed);
        void Close();
        DocumentWindow NewWindow();
        Designs Designs { get; }
        Master SlideMaster { get; }
        Master TitleMaster { get; }
        MsoTriState HasTitleMaster { get; }
        bool Final { get; set; }
    }
}
