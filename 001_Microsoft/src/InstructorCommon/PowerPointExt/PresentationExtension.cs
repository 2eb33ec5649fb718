using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.PowerPoint;

namespace InstructorCommon.PowerPointExt
{
    public static class PresentationExtension
    {
        private static Dictionary<Presentation, Action<Presentation>> _press;
        private static void Application_PresentationCloseFinal(Presentation Pres)
        {
            // Only registered presentations get a callback, and removing the entry makes it fire
            // once.
            if (_press.ContainsKey(Pres))
            {
                _press[Pres].Invoke(Pres);
                _press.Remove(Pres);
            }
        }
    }
}
