// Stand-in for Office's Word interop: the application's DocumentBeforeClose event.
namespace Microsoft.Office.Interop.Word
{
    public delegate void ApplicationEvents4_DocumentBeforeCloseEventHandler(Document Doc, ref bool Cancel);
}
