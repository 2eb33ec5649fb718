// Stand-in for VSTO's factory of a Word add-in (the runtime type of the same name).
namespace Microsoft.Office.Tools.Word
{
    public class ApplicationFactory : Factory
    {
    }
}
