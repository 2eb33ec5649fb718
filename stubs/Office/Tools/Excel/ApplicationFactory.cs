// Stand-in for VSTO's factory of an Excel add-in (the runtime type of the same name).
namespace Microsoft.Office.Tools.Excel
{
    public class ApplicationFactory : Factory
    {
    }
}
