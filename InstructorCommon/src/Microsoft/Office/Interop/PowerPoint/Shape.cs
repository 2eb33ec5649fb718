/*
 * Declares the PowerPoint Shape COM interface with Name and AlternativeText, each read and written
 * as a BSTR at a fixed dispatch ID. TypeIdentifier lets the runtime treat it as equivalent to the
 * interface with the same GUID.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("91493479-5A91-11CF-8700-00AA0060263B"), TypeIdentifier]
    public partial interface Shape
    {
        [DispId(115)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(115)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(115)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// InstructorBookmark returns this text as the bookmark name of the shape it finds.
        /// </summary>
        [DispId(131)]
        string AlternativeText { [MethodImpl(MethodImplOptions.InternalCall), DispId(131)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(131)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
    }
}
