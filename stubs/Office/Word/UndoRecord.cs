// Stand-in for Office's Word interop interface UndoRecord: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("59D2D2CB-95D1-4A37-B6B5-CFB2A9A1F00F")]
    public partial interface UndoRecord
    {
        bool IsRecordingCustomRecord { get; }
        string CustomRecordName { get; }
        void StartCustomRecord(string Name = "");
        void EndCustomRecord();
        int CustomRecordLevel { get; }
    }
}
