using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Models;
using System;
using System.Linq;

namespace BRINENOR.EngineComponents.ObjectShopper.Engine.PowerPointExt
{
    public static class ApplicationExtensions
    {
        /// <summary>
        /// Maximizes every window of the active presentation and zooms each pane to fit. A pane
        /// that fails is logged and skipped, so the remaining panes are still handled. The first
        /// zoom is not guarded and can throw.
        /// </summary>
        public static void MaximizeViews(this Application application)
        {
            foreach (DocumentWindow window in application.ActivePresentation.Windows)
            {
                window.WindowState = PpWindowState.ppWindowMaximized;
            }
            application.ActiveWindow.View.ZoomToFit = MsoTriState.msoTrue;
            foreach (Pane pane in application.ActiveWindow.Panes)
            {
                pane.Activate();
                try
                {
                    application.ActiveWindow.View.ZoomToFit = MsoTriState.msoTrue;
                }
                catch (Exception ex)
                { logger.LogExceptionTrace(ex); }
            }
        }
        /// <summary>
        /// Opens a minimized second window on the presentation and closes it again. Any failure is
        /// logged and not passed to the caller.
        /// </summary>
        public static void RefreshSlides(this Application application)
        {
            try
            {
                var window = application.ActivePresentation.NewWindow();
                window.WindowState = PpWindowState.ppWindowMinimized;
                window.Close();

                // Windows and zoom are only restored for the 32-bit Office 2010 setting.
                if (Settings.Instance.OfficeVersion == OfficeVersion.Office2010_32Bit)
                {
                    MaximizeViews(application);
                }
            }
            catch (Exception ex)
            { logger.LogExceptionTrace(ex); }
        }
        /// <summary>
        /// Two problems when using the refresh of sslides!
        /// refresh() works only with select() ranges only explicit selection or Ctrl+A ! so it is important to select the selected slides in the slidePanel!
        /// <b>BUT</b><br/>
        /// refresh() do NOT work well with SlideRanges because ppt do NOT work with the SlideRange and since ppt 2013 the refresh only work immideantly !
        /// so we have to reslect explicitly !
        /// </summary>
        public static void ReselectSlides(this Application application)
        {
            // The range has to be captured before Unselect clears it. When no slide range is
            // selected, the selection simply stays cleared.
            var selectedSlides = application.GetSelectedSlideRange();
            application.ActiveWindow.Selection.Unselect();
            if (selectedSlides != null) selectedSlides.Select();
        }
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
    }
}
