/*
 * Declares the Word Table interface with only its Range. DefaultMember Range matches DispId 0, so
 * a late-bound default read of a table yields its range.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("00020951-0000-0000-C000-000000000046"), DefaultMember("Range"), TypeIdentifier]
    public partial interface Table
    {
        [DispId(0)]
        Range Range { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
