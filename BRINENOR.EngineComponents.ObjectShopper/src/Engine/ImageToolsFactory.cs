/*
 * Returns the image tools for the host type: PowerPoint or Word. Any other object throws
 * ArgumentException.
 */
using System;
using BRINENOR.EngineComponents.ObjectShopper.Engine.ImageTools;
namespace BRINENOR.EngineComponents.ObjectShopper.Engine
{
    public static class ImageToolsFactory
    {
        public static IImageTools CreateFactory(object application)
        {
            if (application is Microsoft.Office.Interop.PowerPoint.Application)
            {
                return new PowerPointImageTools(application as Microsoft.Office.Interop.PowerPoint.Application);
            }
            if (application is Microsoft.Office.Interop.Word.Application)
            {
                return new WordImageTools(application as Microsoft.Office.Interop.Word.Application);
            }
            throw new ArgumentException("Argument is not an Office application", "application");
        }
    }
}
