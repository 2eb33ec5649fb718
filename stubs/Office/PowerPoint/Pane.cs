// Stand-in for Office's PowerPoint interop interface Pane: the members the add-ins call.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("BE81458E-ED16-4D4F-B352-5363CB2DF859")]
    public partial interface Pane
    {
        void Activate();
    }
}
