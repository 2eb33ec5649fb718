// Stand-in for Office's Word interop interface Options: the members the add-ins call.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("57A21A41-E4E7-4776-AFA9-5981C7AC952F")]
    public partial interface Options
    {
        bool CheckGrammarAsYouType { get; set; }
        bool CheckSpellingAsYouType { get; set; }
        bool CheckGrammarWithSpelling { get; set; }
    }
}
