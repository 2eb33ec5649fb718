/*
 * Contract a host add-in fulfils, handing out its case handler and file helper.
 */
namespace CommonLib.Interfaces
{
    public interface IAddin
    {
        string GetProductName();
        int GetWindowPointer();
        int ApplicationType();

        ICaseHandling CaseHandler();
        IFileHelper FileHelper();
    }
}
