/*
 * Fixed values for document handling: a description key, scale factors, and a switch that treats
 * documents as folders depending on the configured Office application.
 */
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Enums;

namespace BRINENOR.EngineComponents.ObjectShopper.Constants
{
    public static class DocumentConstants
    {
        public static string DescriptionId
        {
            get
            {
                return "Description";
            }
        }

        /// <summary>
        /// Reads Settings.Instance on every access. Only Excel gives true; Word and any other
        /// application give false.
        /// </summary>
        public static bool UseDocumentsAsDirectories
        {
            get
            {
                switch (Settings.Instance.OfficeApplication)
                {
                    case OfficeApplication.Word:
                        return false;
                    case OfficeApplication.Excel:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// A float factor of 2, next to the decimal factors for the Word screen (1) and for images
        /// (2).
        /// </summary>
        public static float ScaleFactor
        {
            get
            {
                return 2f;
            }
        }

        public static decimal WordScreenScaleFactor
        {
            get
            {
                return 1m;
            }
        }

        public static decimal ImageScreenScaleFactor
        {
            get
            {
                return 2m; 
            }
        }
    }
}
