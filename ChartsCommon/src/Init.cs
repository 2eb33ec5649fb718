/*
 * Holds the Office host objects and the CommonLib facade for a single add-in instance. The
 * constructor fills only the application and factory fields that match the given host type,
 * creates the facade with a CcAddin wrapped around itself, and then publishes itself through the
 * static Get. GetRibbon must be called before CallDirector is used, because that is where
 * CallDirector is created. If facade creation fails, the error text is returned in place of the
 * ribbon XML.
 */
using System;
using System.IO;
using CommonLib;
using CommonLib.Interfaces;

namespace ChartsCommon
{
    public class Init
    {
        public CommonFacade Facade;
        /// <summary>
        /// Holds the exception message when facade creation fails; it stays null on success.
        /// </summary>
        private string EMG_BAIL = null;
        public Microsoft.Office.Interop.Word.Application WApplication;
        public Microsoft.Office.Tools.Word.ApplicationFactory WFactory;
        public Microsoft.Office.Interop.PowerPoint.Application PApplication;
        public Microsoft.Office.Tools.Factory PFactory;
        public Microsoft.Office.Interop.Excel.Application EApplication;
        public Microsoft.Office.Tools.Excel.ApplicationFactory EFactory;

        public static Init Get { get; private set; }
        public Microsoft.Office.Core.IRibbonUI Ribbon { get; set; }
        public ChartsCommon.Classes.CallDirector CallDirector { get; private set; }
        public ChartsCommon.Enum.AppDefinition AppType { get; private set; }
        public Func<int> GetWinIntPtr { get; private set; }

        public Init(ChartsCommon.Enum.AppDefinition appType, object application, object factory, Func<int> getWinIntPtr)
        {
            AppType = appType;
            GetWinIntPtr = getWinIntPtr;

            // The dynamic casts convert at runtime, so passing an object that does not match the
            // stated host type throws here. Fields for the other hosts stay null.
            if (appType == ChartsCommon.Enum.AppDefinition.Word)
            {
                WApplication = (dynamic)application;
                WFactory = (dynamic)factory;
            }
            else if (appType == ChartsCommon.Enum.AppDefinition.PowerPoint)
            {
                PApplication = (dynamic)application;
                PFactory = (dynamic)factory;
            }
            else if (appType == ChartsCommon.Enum.AppDefinition.Excel)
            {
                EApplication = (dynamic)application;
                EFactory = (dynamic)factory;
            }

            // Any exception is caught, so construction always completes and Facade may be left
            // null.
            try
            {
                Facade = CommonFacade.GetFacade(new CcAddin(this), null);
            }
            catch (Exception e)
            {
                EMG_BAIL = e.Message;
            }
            // Get is assigned only after the facade exists, so code that runs inside GetFacade
            // still sees the previous value, which is null on the first construction.
            Get = this;
        }

        public string GetRibbon()
        {
            // Returning early also leaves CallDirector unset.
            if (EMG_BAIL != null) return EMG_BAIL;
            CallDirector = new Classes.CallDirector(this);
            return File.ReadAllText(Facade.GetRibbonPath());
        }
    }
}
