/*
 * Declares the Word InlineShape interface with only Range, the document span the inline shape
 * occupies.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("000209A8-0000-0000-C000-000000000046"), TypeIdentifier]
    public partial interface InlineShape
    {
        [DispId(2)]
        Range Range { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
