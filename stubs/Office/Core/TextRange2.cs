// Stand-in for Office's core interface TextRange2: the members the add-ins call.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    [ComImport, Guid("1DB1BF60-7C54-4541-A22E-96E1D26D5CF2")]
    public partial interface TextRange2
    {
        string Text { get; set; }
    }
}
