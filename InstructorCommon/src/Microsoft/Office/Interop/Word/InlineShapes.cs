/*
 * Declares the Word InlineShapes collection with a count, an indexer and enumeration.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("000209A9-0000-0000-C000-000000000046"), TypeIdentifier]
    public partial interface InlineShapes : IEnumerable
    {
        [DispId(1)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; }

        /// <summary>
        /// Word collections start at index 1, so valid indexes run from 1 to Count; with three
        /// inline shapes that is 1, 2 and 3.
        /// </summary>
        [DispId(0)]
        InlineShape this[[In] int Index] { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
