using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.PowerPoint;

namespace InstructorCommon.PowerPointExt
{
    public static class PresentationExtension
    {
        private static Dictionary<Presentation, Action<Presentation>> _closeActions;

        /// <summary>
        /// Has the application report each presentation's final close here; the start calls it once.
        /// </summary>
        public static void AttachCloseFinal(Application application)
        {
            if (_closeActions != null) return;
            _closeActions = new Dictionary<Presentation, Action<Presentation>>();
            application.PresentationCloseFinal += Application_PresentationCloseFinal;
        }

        /// <summary>
        /// Runs the action once, when the presentation closes; a later registration replaces an earlier one.
        /// </summary>
        public static void OnCloseFinal(this Presentation presentation, Action<Presentation> action)
        {
            if (_closeActions == null) throw new InvalidOperationException("AttachCloseFinal has not been called.");
            _closeActions[presentation] = action;
        }

        private static void Application_PresentationCloseFinal(Presentation Pres)
        {
            // Only registered presentations get a callback, and removing the entry makes it fire
            // once.
            if (_closeActions.ContainsKey(Pres))
            {
                _closeActions[Pres].Invoke(Pres);
                _closeActions.Remove(Pres);
            }
        }
    }
}
