// Stand-in for Office's Word interop: the application's NewDocument event.
namespace Microsoft.Office.Interop.Word
{
    public delegate void ApplicationEvents4_NewDocumentEventHandler(Document Doc);
}
