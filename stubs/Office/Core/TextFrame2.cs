// Stand-in for Office's core interface TextFrame2: the members the add-ins call.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    [ComImport, Guid("D2A16E75-241F-4F1E-A336-B42FA39BE41A")]
    public partial interface TextFrame2
    {
        MsoTriState HasText { get; }
        TextRange2 TextRange { get; }
        void DeleteText();
    }
}
