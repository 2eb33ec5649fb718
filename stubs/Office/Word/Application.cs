// Stand-in for Office's Word interop interface Application: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("4763C771-2F6D-496B-977C-4287CC0C3735"), CoClass(typeof(ApplicationClass))]
    public partial interface Application : ApplicationEvents4_Event
    {
        string Name { get; }
        string Version { get; }
        Documents Documents { get; }
        Document ActiveDocument { get; }
        Window ActiveWindow { get; }
        Selection Selection { get; }
        bool ScreenUpdating { get; set; }
        bool Visible { get; set; }
        CommandBars CommandBars { get; }
        UndoRecord UndoRecord { get; }
        Options Options { get; }
        object Run(string MacroName, [Optional] ref object varg1, [Optional] ref object varg2, [Optional] ref object varg3, [Optional] ref object varg4, [Optional] ref object varg5);
        void Quit([Optional] ref object SaveChanges);
        ProtectedViewWindows ProtectedViewWindows { get; }
    }
}
