using System;
using Microsoft.Office.Interop.Word;
using BRINENOR.EngineComponents.CommonLibrary.Logging;

namespace BRINENOR.EngineComponents.ObjectShopper.Extensions.WordExtensions
{
    public static partial class DocumentExtension
    {
        /// <summary>
        /// The document of the last protected-view window, or null when there is none or Word
        /// can't tell (the twin of the PowerPoint one in PresentationExtension).
        /// </summary>
        private static Document GetProtectedView(Application application)
        {
            try
            {
                if (application.ProtectedViewWindows.Count > 0)
                {
                    return application.ProtectedViewWindows[application.ProtectedViewWindows.Count].Document;
                }
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex);
            }

            return null;
        }
    }
}
