/*
 * Base class for image actions that run Office's built-in picture commands through
 * CommandBars.ExecuteMso on the CommandBars given to the constructor. Each command call logs
 * failures instead of throwing. FitImage and FillImage first set the fit or fill crop mode, then
 * run the crop command. ToggleCrop picks a command from the crop and freeform flags, and only when
 * an Office version is available.
 */
using System;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Models;
namespace BRINENOR.EngineComponents.ObjectShopper.Engine.ImageTools
{
    internal abstract class ImageCommand
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        const string PictureCrop = "PictureCrop";
        const string PictureFitCrop = "PictureFitCrop";
        const string PictureFillCrop = "PictureFillCrop";
        const string PicturesCompress = "PicturesCompress";

        /// <summary>
        /// Set once in the constructor; every ExecuteMso call goes to these command bars.
        /// </summary>
        Microsoft.Office.Core.CommandBars commandBars;

        public ImageCommand(Microsoft.Office.Core.CommandBars officeCommandBars)
        {
            commandBars = officeCommandBars;
        }

        internal virtual void CompressImage()
        {
            try
            {
                commandBars.ExecuteMso(PicturesCompress);
            }
            catch (Exception ex)
            {
                ex.LogExceptionTrace(logger);
            }
        }

        internal virtual void CropImage()
        {
            try
            {
                commandBars.ExecuteMso(PictureCrop);
            }
            catch (Exception ex)
            {
                ex.LogExceptionTrace(logger);
            }
        }

        internal virtual void CropFit()
        {
            try
            {
                commandBars.ExecuteMso(PictureFitCrop);
            }
            catch (Exception ex)
            {
                ex.LogExceptionTrace(logger);
            }
        }

        internal virtual void CropFill()
        {
            try
            {
                commandBars.ExecuteMso(PictureFillCrop);
            }
            catch (Exception ex)
            {
                ex.LogExceptionTrace(logger);
            }
        }

        public virtual void FitImage()
        {
            CropFit();
            CropImage();
        }

        public virtual void FillImage()
        {
            CropFill();
            CropImage();
        }

        public virtual void ToggleCrop(bool crop, bool fillFreeForm)
        {
            // With crop on, freeforms get the fill crop and other shapes the plain crop. With crop
            // off, only freeforms are touched, using FillImage.
            if (!CheckOfficeVersion())
                return;
            if (crop)
            {
                if (fillFreeForm)
                    CropFill();
                else
                    CropImage();
            }
            else
            {
                if (fillFreeForm)
                    FillImage();
            }            
        }

        public virtual bool CheckOfficeVersion()
        {
            // Read from the shared Settings; NotAvailable turns off ToggleCrop here and the
            // ExecuteAction gate in subclasses.
            return (Settings.Instance.OfficeVersion != OfficeVersion.NotAvailable);
        }
    }
}
