/*
 * Declares the Word ShapeRange collection with a count, enumeration and an indexer.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("000209B5-0000-0000-C000-000000000046"), TypeIdentifier]
    public partial interface ShapeRange : IEnumerable
    {
        [DispId(2)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] get; }

        /// <summary>
        /// The index is passed as a VARIANT, so it is typed as object. A number such as 1 selects
        /// the first shape.
        /// </summary>
        [DispId(0)]
        Shape this[[In, MarshalAs(UnmanagedType.Struct)] object Index] { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
