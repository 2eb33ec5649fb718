/*
 * Declares the Word Range interface with its text and start position. DefaultMember Text matches
 * DispId 0, so a late-bound default read returns the text.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("0002095E-0000-0000-C000-000000000046"), DefaultMember("Text"), TypeIdentifier]
    public partial interface Range
    {
        [DispId(0)]
        string Text { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// Start is a character position in the document, and it can be written as well as read.
        /// </summary>
        [DispId(3)]
        int Start { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [param: In] set; }
    }
}
