/*
 * Declares the Word Shape interface with only Anchor, the Range a floating shape is attached to.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("000209A0-0000-0000-C000-000000000046"), TypeIdentifier]
    public partial interface Shape
    {
        [DispId(501)]
        Range Anchor { [MethodImpl(MethodImplOptions.InternalCall), DispId(501)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
