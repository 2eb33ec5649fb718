/*
 * Records facts about the host Office application and the screen in the shared Settings instance.
 * These are the Office version, whether the host is PowerPoint or Word, and a window size taken
 * from one display.
 */
using System.Linq;
using System.Windows.Forms;

using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Models;

using Word = Microsoft.Office.Interop.Word;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace BRINENOR.EngineComponents.ObjectShopper.Extensions.Common
{
    public static class ApplicationExtension
    {
        //http://stackoverflow.com/questions/12656720/c-sharp-check-office-version
        public static void EstablishOfficeVersion(this object officeApplication)
        {
            string appVersion = string.Empty;

            if (officeApplication is PowerPoint.Application)
            {
                appVersion = ((PowerPoint.Application)officeApplication).Version;
            }

            if (officeApplication is Word.Application)
            {
                appVersion = ((Word.Application)officeApplication).Version;
            }

            // An object that is neither PowerPoint nor Word leaves appVersion empty and is treated
            // as Office 2007; any version string not listed maps to NotCompatible.
            switch (appVersion)
            {
                case "":
                case "12.0":
                    Settings.Instance.OfficeVersion = OfficeVersion.Office2007;
                    break;
                case "14.0":
                    Settings.Instance.OfficeVersion = OfficeVersion.Office2010;
                    break;
                case "15.0":
                    Settings.Instance.OfficeVersion = OfficeVersion.Office2013;
                    break;
                default:
                    Settings.Instance.OfficeVersion = OfficeVersion.NotCompatible;
                    break;
            }
        }

        public static void EstablishOfficeApplication(this object officeApplication)
        {
            // The object is stored even when it is neither application type; OfficeApplication
            // then keeps whatever value it had before.
            Settings.Instance.Application = officeApplication;

            if (officeApplication is PowerPoint.Application)
            {
                Settings.Instance.OfficeApplication = OfficeApplication.PowerPoint;
            }

            if (officeApplication is Word.Application)
            {
                Settings.Instance.OfficeApplication = OfficeApplication.Word;
            }
        }

        public static void LoadScreenSize()
        {
            var screens = Screen.AllScreens;

            // Only the first two screens are compared, and the one with the smaller height wins,
            // or the second on a tie: heights 1080 and 1440 pick the first, while 1440 and 1440
            // pick the second.
            if (Screen.AllScreens.Length > 1)
            {
                if (screens.ElementAt(0).Bounds.Height >= screens.ElementAt(1).Bounds.Height)
                {
                    Settings.Instance.WindowWidth = screens.ElementAt(1).Bounds.Width;
                    Settings.Instance.WindowHeight = screens.ElementAt(1).Bounds.Height;
                }
                else
                {
                    Settings.Instance.WindowWidth = screens.ElementAt(0).Bounds.Width;
                    Settings.Instance.WindowHeight = screens.ElementAt(0).Bounds.Height;
                }
            }
            else
            {
                // With a single screen, the primary screen's full bounds are used.
                Settings.Instance.WindowWidth = Screen.PrimaryScreen.Bounds.Width;
                Settings.Instance.WindowHeight = Screen.PrimaryScreen.Bounds.Height;
            }
        }
    }
}
