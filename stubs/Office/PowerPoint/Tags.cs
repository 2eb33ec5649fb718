// Stand-in for Office's PowerPoint interop interface Tags: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("7CF28441-C0DF-41F5-82B1-1ADBE87D8447")]
    public partial interface Tags
    {
        int Count { get; }
        string this[string Name] { get; }
        string Name(int Index);
        string Value(int Index);
        void Add(string Name, string Value);
        void Delete(string Name);
    }
}
