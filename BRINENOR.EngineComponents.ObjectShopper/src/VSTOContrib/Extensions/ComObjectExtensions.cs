using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace BRINENOR.EngineComponents.VSTOContrib.Extensions
{
    /// <summary>
    /// Releases the COM references that Office objects hold: WithComCleanup wraps one object for a
    /// using block, ComLinq walks a collection and releases each item once the loop moves past it.
    /// </summary>
    public static class ComObjectExtensions
    {
        public static ComObjectWrapper<T> WithComCleanup<T>(this T resource) where T : class
        {
            return new ComObjectWrapper<T>(resource);
        }

        public static IEnumerable<T> ComLinq<T>(this IEnumerable collection) where T : class
        {
            foreach (T item in collection)
            {
                try
                {
                    yield return item;
                }
                finally
                {
                    Release(item);
                }
            }
        }

        /// <summary>The items of an Office collection whose type the caller leaves to the runtime.</summary>
        public static IEnumerable<dynamic> ComLinq(this IEnumerable collection)
        {
            return collection.ComLinq<object>();
        }

        /// <summary>Releases the COM reference of an Office object that the caller is done with.</summary>
        public static void ReleaseComObject(this object resource)
        {
            Release(resource);
        }

        internal static void Release(object resource)
        {
            if (resource != null && Marshal.IsComObject(resource))
            {
                Marshal.ReleaseComObject(resource);
            }
        }
    }
}
