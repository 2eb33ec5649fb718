/*
 * Reads a public property by name from each given object in order and returns the first non-null
 * value cast to TResult. Null objects, objects without the property and null values are skipped,
 * and default(TResult) is returned when nothing matches.
 */
using System.Reflection;

namespace BRINENOR.EngineComponents.Configurations.Extensions {
	public static class PropertyExtensions {
		public static TResult GetValueFromHierarchy<TResult>(this string propertyName, params object[] hierarchyObjects) {
			PropertyInfo propInfo = null;
            foreach (var item in hierarchyObjects)
            {
                if (item == null)
                {
                    continue;
                }

                propInfo = item.GetType().GetProperty(propertyName);
                if (propInfo == null)
                {
                    continue;
                }

                var descriptionValue = propInfo.GetValue(item, null);
                if (descriptionValue == null)
                {
                    continue;
                }

                // The search stops at the first non-null value. If that value is not a TResult,
                // the cast throws instead of moving on to later objects.
                return (TResult)descriptionValue;
            }

            return default(TResult);
		}
	}
}
