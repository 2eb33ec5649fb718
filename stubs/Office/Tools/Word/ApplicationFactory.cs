// Stand-in for VSTO's factory of a Word add-in (Globals.Factory in a Word add-in).
namespace Microsoft.Office.Tools.Word
{
    public class ApplicationFactory : Microsoft.Office.Tools.Factory
    {
    }
}
