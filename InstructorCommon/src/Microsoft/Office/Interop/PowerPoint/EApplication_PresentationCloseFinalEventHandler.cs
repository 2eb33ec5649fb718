/*
 * Declares the delegate for PowerPoint's final-close event, which receives the closing
 * presentation marshaled as a COM interface.
 */
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
    [TypeIdentifier("91493440-5a91-11cf-8700-00aa0060263b", "Microsoft.Office.Interop.PowerPoint.EApplication_PresentationCloseFinalEventHandler")]
    public delegate void EApplication_PresentationCloseFinalEventHandler([In, MarshalAs(UnmanagedType.Interface)] Presentation Pres);
}
