/*
 * Extension methods that forward to the PowerPoint interop calls for adding, opening, inserting,
 * saving and closing, with default arguments filled in. Two of them first raise flags on the
 * shared Settings instance. Inserting from a file logs any exception and absorbs it instead of
 * passing it on.
 */
using System;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.CommonLibrary.Logging;

namespace BRINENOR.EngineComponents.ObjectShopper.Engine.Wrappers
{
    public static class SDPresentation
    {
        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        public static Presentation SDAdd(this Presentations presentations, MsoTriState withWindow = Microsoft.Office.Core.MsoTriState.msoTrue)
        {
            return presentations.Add(withWindow);
        }
        public static Slide SDAddSlide(this Slides slides, int index, CustomLayout customLayout)
        {
            return slides.AddSlide(index, customLayout);
        }
        public static void SDClose(this Presentation presentation)
        {
            // The flag is set before Close runs, so it is already true for anything Close
            // triggers; this method does not set it back.
            Settings.Instance.IsCloseByCode = true;
            presentation.Close();
        }


        public static int SDInsertFromFile(this Slides slides, string fileName, int index, int slideStart = 1, int slideEnd = -1)
        {
            int count;
            try
            {
                count = slides.InsertFromFile(fileName, index, slideStart, slideEnd);
            }
            catch (Exception ex)
            {
                // Any exception is logged and turned into a count of 0.
                logger.LogExceptionTrace(ex);
                count = 0;
            }
            return count;
        }
        public static Presentation SDOpen(this Presentations presentations,
                                            string fileName,
                                            MsoTriState readOnly = Microsoft.Office.Core.MsoTriState.msoFalse,
                                            MsoTriState untitled = Microsoft.Office.Core.MsoTriState.msoFalse,
                                            MsoTriState withWindow = Microsoft.Office.Core.MsoTriState.msoTrue)
        {
            // As with SDClose, the flag is raised before the interop call and is not cleared here.
            Settings.Instance.IsOpenByCode = true;
            return presentations.Open(fileName, readOnly, untitled, withWindow);
        }

        public static void SDSaveAs(
                    this Presentation presentation,
                    string fileName,
                    PpSaveAsFileType fileFormat = PpSaveAsFileType.ppSaveAsDefault,
                    MsoTriState embedTrueTypeFonts = MsoTriState.msoTriStateMixed)
        {
            // Font embedding defaults to msoTriStateMixed and is passed through unchanged.
            presentation.SaveAs(fileName, fileFormat, embedTrueTypeFonts);
        }
    }
}
