/*
 * Declares the parameterless delegate for a Word document's close event.
 */
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [TypeIdentifier("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.DocumentEvents_CloseEventHandler")]
    public delegate void DocumentEvents_CloseEventHandler();
}
