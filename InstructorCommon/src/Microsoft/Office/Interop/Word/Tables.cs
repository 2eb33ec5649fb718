/*
 * Declares the Word Tables collection with Count, enumeration and a DispId 0 indexer.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("0002094D-0000-0000-C000-000000000046"), TypeIdentifier]
    public partial interface Tables : IEnumerable
    {
        [DispId(2)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] get; }

        /// <summary>
        /// Indexes start at 1, so valid values run from 1 to Count.
        /// </summary>
        [DispId(0)]
        Table this[[In] int Index] { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
