/*
 * Declares the PowerPoint application interface with the active presentation, the application name
 * and macro execution. DefaultMember Name matches DispId 0.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("91493442-5A91-11CF-8700-00AA0060263B"), DefaultMember("Name"), TypeIdentifier]
    public partial interface _Application
    {
        [DispId(2005)]
        Presentation ActivePresentation { [MethodImpl(MethodImplOptions.InternalCall), DispId(2005)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(0)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// Calls a macro by name. The argument array goes by reference as a SAFEARRAY of VARIANTs,
        /// and the macro's result comes back as a VARIANT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2022)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Run([In, MarshalAs(UnmanagedType.BStr)] string MacroName, [In] ref object[] safeArrayOfParams);
    }
}
