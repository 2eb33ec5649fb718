// Stand-in for Office's Word interop: the application's DocumentOpen event.
namespace Microsoft.Office.Interop.Word
{
    public delegate void ApplicationEvents4_DocumentOpenEventHandler(Document Doc);
}
