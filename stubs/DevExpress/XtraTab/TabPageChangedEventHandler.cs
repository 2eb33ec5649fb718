// Stand-in for DevExpress's TabPageChangedEventHandler.
namespace DevExpress.XtraTab
{
    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);
}
