using DocumentFormat.OpenXml.Packaging;
using BRINENOR.EngineComponents.Configurations.Enums;
using NLog;
using System;
using System.Linq;
using BRINENOR.EngineComponents.CommonLibrary.Logging;

namespace BRINENOR.EngineComponents.OpenXML.Extensions
{
    internal static class PropertiesExtensions
    {
        #region Private members

        private static Logger logger = LogManager.GetCurrentClassLogger();

        #endregion



        #region Extension methods

        /// <summary>
        /// Devuelve el valor de una propiedad personalizada del documento o null en caso contrario:
        /// </summary>
        /// <typeparam name="T">Tipo de valor de la propiedad.</typeparam>
        /// <param name="customProperties">Propiedades personalizadas del documento.</param>
        /// <param name="propertyName">Nombre de la propiedad.</param>
        /// <param name="defaultValue">Valor por defecto de la propiedad.</param>
        /// <returns>Valor de la propiedad.</returns>
        public static T GetProperty<T>(this CustomFilePropertiesPart customProperties, string propertyName, T defaultValue)
        {
            if (customProperties == null || customProperties.Properties == null)
            {
                return defaultValue;
            }

            // Names are compared exactly and case-sensitively, and the first matching entry wins
            // if the name repeats. A null propertyName throws here.
            var prop = customProperties.Properties.Elements<DocumentFormat.OpenXml.CustomProperties.CustomDocumentProperty>().FirstOrDefault(
                p => propertyName.Equals(p.Name.Value));

            if (prop == null)
            {
                return defaultValue;
            }

            // Each branch reads the value slot of the requested type. If the property was stored
            // under another type, that slot is null and .Text throws, which GetQuality relies on.
            // T of object also matches this first branch.
            if (typeof(T).IsAssignableFrom(typeof(int)))
            {
                return (T)Convert.ChangeType(prop.VTInt32.Text, typeof(T));
            }
            else if (typeof(T).IsAssignableFrom(typeof(double)))
            {
                return (T)Convert.ChangeType(prop.VTDouble.Text, typeof(T));
            }
            else if (typeof(T).IsAssignableFrom(typeof(float)))
            {
                return (T)Convert.ChangeType(prop.VTFloat.Text, typeof(T));
            }
            else if (typeof(T).IsAssignableFrom(typeof(bool)))
            {
                return (T)Convert.ChangeType(prop.VTBool.Text, typeof(T));
            }
            else if (typeof(T).IsAssignableFrom(typeof(string)))
            {
                return (T)Convert.ChangeType(prop.VTLPWSTR.Text, typeof(T));
            }

            // Any other T gets the default even when the property exists.
            return defaultValue;
        }

        /// <summary>
        /// Devuelve el valor de la propiedad personalizada "Quality" del documento.
        /// Los valores de la propiedad son:
        /// "1" - RESOLUTION,
        /// "2" - NORMAL,
        /// "3" - SPEED.
        /// </summary>
        /// <param name="customProperties">Propiedades personalizadas del documento.</param>
        /// <returns>Calidad para renderizar el documento.</returns>
        public static Quality GetQuality(this CustomFilePropertiesPart customProperties)
        {
            var quality = 0;
            // Without a parts object or property, this yields 2. A property stored as text makes
            // the int read throw, so it is read again as a string. A non-numeric string still
            // throws from Convert.ToInt32.
            try
            {
                quality = customProperties.GetProperty("Quality", 2);
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex, "Int Quality does not exist. Try parse string.");
                quality = Convert.ToInt32(customProperties.GetProperty("Quality", "2"));
            }

            // Any value outside 1 to 3 falls back to Normal.
            switch (quality)
            {
                case 1:
                    return Quality.Best;
                case 2:
                    return Quality.Normal;
                case 3:
                    return Quality.Fastest;
                default:
                    return Quality.Normal;
            }
        }

        /// <summary>
        /// Transforma unidades EMU a píxeles.
        /// </summary>
        /// <param name="emuUnits">Unidades EMU.</param>
        /// <returns>Unidades en píxeles.</returns>
        public static int EmuUnitsToPixels(this int emuUnits)
        {
            // 12700 EMU make one point, and integer division truncates, e.g. 9144000 EMU gives
            // 720.
            return emuUnits / 12700;
        }

        /// <summary>
        /// Transforma unidades twip a píxeles.
        /// </summary>
        /// <param name="twipUnits">Unidades twip.</param>
        /// <returns>Unidades en píxeles.</returns>
        public static int TwipUnitsToPixels(this uint twipUnits)
        {
            // 1440 twips make one inch, scaled to 100 per inch, e.g. 12240 gives 850. Exact halves
            // round to even, so 36 twips (2.5) gives 2 and 108 (7.5) gives 8.
            return (int)Math.Round((double)twipUnits / 1440 * 100, MidpointRounding.ToEven);
        }

        #endregion
    }
}
