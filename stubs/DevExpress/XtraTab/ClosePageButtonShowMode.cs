// Stand-in for DevExpress's ClosePageButtonShowMode: where a tab control offers to close its pages.
namespace DevExpress.XtraTab
{
    public enum ClosePageButtonShowMode
    {
        Default,
        InActiveTabPageHeader,
        InAllTabPageHeaders
    }
}
