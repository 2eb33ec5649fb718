// Stand-in for Office's Word interop: the application's DocumentChange event.
namespace Microsoft.Office.Interop.Word
{
    public delegate void ApplicationEvents4_DocumentChangeEventHandler();
}
