// Stand-in for Office's ribbon extensibility interface: the add-in hands Office its ribbon XML.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    [ComVisible(true)]
    public interface IRibbonExtensibility
    {
        string GetCustomUI(string RibbonID);
    }
}
