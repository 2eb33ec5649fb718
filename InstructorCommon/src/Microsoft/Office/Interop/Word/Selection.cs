/*
 * Declares the Word Selection interface. It exposes the selected text, the kind of selection, and
 * the tables, range, inline shapes and floating shapes that the selection holds.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("00020975-0000-0000-C000-000000000046"), DefaultMember("Text"), TypeIdentifier]
    public partial interface Selection
    {
        [DispId(0)]
        string Text { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// Reports the selection kind as a WdSelectionType. For example, wdSelectionInlineShape or
        /// wdSelectionShape points to the InlineShapes or ShapeRange collection.
        /// </summary>
        [DispId(6)]
        WdSelectionType Type { [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] get; }

        [DispId(50)]
        Tables Tables { [MethodImpl(MethodImplOptions.InternalCall), DispId(50)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(400)]
        Range Range { [MethodImpl(MethodImplOptions.InternalCall), DispId(400)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(411)]
        InlineShapes InlineShapes { [MethodImpl(MethodImplOptions.InternalCall), DispId(411)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// These are floating shapes, and each Shape's Anchor gives the Range it is attached to.
        /// </summary>
        [DispId(1004)]
        ShapeRange ShapeRange { [MethodImpl(MethodImplOptions.InternalCall), DispId(1004)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
