/*
 * Adapts the host-specific Init to CommonLib's IAddin interface. It reports a fixed product name,
 * the window handle and the host type taken from Init. The case handler and file helper are each
 * created on first request and the same instance is returned afterwards.
 */
using ChartsCommon.ChartSystem;
using ChartsCommon.RentaVan;
using CommonLib.Interfaces;

namespace ChartsCommon
{
    public class CcAddin : IAddin
    {
        private readonly Init _init;
        private CcFileHelper _fileHelper;
        private CcCaseHandling _caseHandling;

        public CcAddin(Init init)
        {
            _init = init;
        }
        
        public string GetProductName()
        {
            return "CorporateCharts";
        }

        public int GetWindowPointer()
        {
            return _init.GetWinIntPtr();
        }

        public int ApplicationType()
        {
            return (int)_init.AppType;
        }

        public ICaseHandling CaseHandler()
        {
            // Built once and cached, so the returned handler's State persists across calls.
            return _caseHandling ?? (_caseHandling = new CcCaseHandling(_init));
        }

        public IFileHelper FileHelper()
        {
            return _fileHelper ?? (_fileHelper = new CcFileHelper());
        }
    }
}
