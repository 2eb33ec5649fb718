// Stand-in for Office's Word interop interface Options: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("0C9749F3-839F-4920-9F5E-BD4FDB2A4896")]
    public partial interface Options
    {
        bool CheckGrammarAsYouType { get; set; }
        bool CheckGrammarWithSpelling { get; set; }
        bool CheckSpellingAsYouType { get; set; }
    }
}
