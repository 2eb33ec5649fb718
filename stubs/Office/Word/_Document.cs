// Stand-in for Office's Word interop interface _Document: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("B81942B4-ADDF-4CDD-95BF-DA1DE3FBCB11")]
    public partial interface _Document
    {
        string Name { get; }
        string FullName { get; }
        string Path { get; }
        Application Application { get; }
        Range Content { get; }
        PageSetup PageSetup { get; }
        Fields Fields { get; }
        InlineShapes InlineShapes { get; }
        Shapes Shapes { get; }
        Tables Tables { get; }
        ContentControls ContentControls { get; }
        dynamic CustomDocumentProperties { get; }
        Window ActiveWindow { get; }
        bool Saved { get; set; }
        Range Range([Optional] ref object Start, [Optional] ref object End);
        void Save();
        /// <summary>
        /// Word's SaveAs2 takes many more optional parameters after FileFormat, such as Password
        /// and Encoding; this stub declares only these two.
        /// </summary>
        void SaveAs2([Optional] ref object FileName, [Optional] ref object FileFormat);
        void Close([Optional] ref object SaveChanges, [Optional] ref object OriginalFormat, [Optional] ref object RouteDocument);
        void Activate();
    }
}
