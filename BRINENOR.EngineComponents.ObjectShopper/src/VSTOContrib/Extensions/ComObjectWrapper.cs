using System;

namespace BRINENOR.EngineComponents.VSTOContrib.Extensions
{
    /// <summary>
    /// Holds an Office object for a using block and releases its COM reference when disposed.
    /// Objects that are not COM objects are left as they are.
    /// </summary>
    public sealed class ComObjectWrapper<T> : IDisposable where T : class
    {
        public ComObjectWrapper(T resource)
        {
            Resource = resource;
        }

        public T Resource { get; private set; }

        public void Dispose()
        {
            ComObjectExtensions.Release(Resource);
            Resource = null;
        }
    }
}
