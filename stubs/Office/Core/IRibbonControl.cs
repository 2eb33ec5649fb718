// Stand-in for the control Office hands to a ribbon callback.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    [ComVisible(true)]
    public interface IRibbonControl
    {
        string Id { get; }
        object Context { get; }
        string Tag { get; }
    }
}
