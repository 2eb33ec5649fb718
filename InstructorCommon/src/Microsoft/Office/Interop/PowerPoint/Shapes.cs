/*
 * Declares the PowerPoint Shapes collection as enumerable, so foreach can walk a slide's shapes.
 */
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("91493475-5A91-11CF-8700-00AA0060263B"), TypeIdentifier]
    public partial interface Shapes : IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard COM NewEnum member. The custom marshaler wraps the
        /// IEnumVARIANT it returns as a .NET IEnumerator.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }
}
