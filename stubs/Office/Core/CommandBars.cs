// Stand-in for Office's core interface CommandBars: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Core
{
    [ComImport, Guid("2C9BA832-5EDF-46D9-AFF6-DA3281BBCA0A")]
    public partial interface CommandBars : IEnumerable
    {
        int Count { get; }
        CommandBar this[object Index] { get; }
        void ExecuteMso(string idMso);
        bool GetEnabledMso(string idMso);
    }
}
