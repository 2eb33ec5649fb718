using System;
using System.Collections;
using System.Collections.Generic;

namespace BRINENOR.EngineComponents.ObjectShopper.Engine.Wrappers
{
    /// <summary>
    /// Wraps a COM collection in a typed enumerable that skips null entries
    /// instead of throwing when they are cast.
    /// </summary>
    public static class InteropExtensions
    {
        /// <summary>
        /// Lazy: the COM collection is read only while the result is enumerated, and each
        /// GetEnumerator call starts a new pass.
        /// </summary>
        public static IEnumerable<T> ToEnumerable<T>(this IEnumerable comCollection) where T : class
        {
            return new SDEnumerable<T>(comCollection);
        }
    }
    /// <summary>
    /// An enumerable wrapper around a return COM collection that needs
    /// to be type casted. Hides all Current values of type null
    /// (rather than throwing an exception) and enumerates the 
    /// values after the nulls.
    /// </summary>
    public class SDEnumerable<T> : IEnumerable<T>
    {
        IEnumerable source;
        public SDEnumerable(IEnumerable source)
        {
            this.source = source;
        }

        /// <summary>
        /// Hides null entries and enumerates underlying 
        /// values of the source collection.
        /// </summary> 
        public IEnumerator<T> GetEnumerator()
        {
            return new SDEnumerator<T>(source.GetEnumerator());
        }
        /// <summary>
        /// Explicit IEnumerable return implementation.
        /// </summary> 
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
    /// <summary>
    /// Enumerator class used by the wrapping IEnumerable class.
    /// </summary>
    class SDEnumerator<T> : IEnumerator<T>
    {
        IEnumerator source;
        public SDEnumerator(IEnumerator source)
        {
            this.source = source;
        }

        /// <summary>
        /// Returns the Current T-cast object.
        /// </summary>
        public T Current { get; private set;}
        /// <summary>
        /// The Current object cast to object.
        /// </summary>
        object System.Collections.IEnumerator.Current
        {
            get { return Current; }
        }
        /// <summary>
        /// Implements the IEnumerator.MoveNext() method to seek the next value 
        /// while hiding null values and returning only the typed expected values 
        /// from the source IEnumerator implementation.
        /// </summary> 
        public bool MoveNext()
        {
            if (source != null)
            {
                // Cleared first so Current reads default once the sequence ends.
                Current = default(T);
                // Null entries are skipped by recursion, so each consecutive null adds one stack
                // frame.
                if (!source.MoveNext()) { return false; }
                else if (source.Current == null) { return MoveNext(); }
                else
                {
                    // Only nulls are hidden; a non-null entry that is not a T throws
                    // InvalidCastException here.
                    Current = (T)source.Current;
                    return true;
                }
            }
            else { return false; }
        }
        /// <summary>
        /// Implements the IEnumerator.Reset() method.
        /// </summary>
        public void Reset()
        {
            if (source != null) { source.Reset(); }
            Current = default(T);
        }
        /// <summary>
        /// IDisposable implementation.
        /// </summary>
        public void Dispose()
        {
            // After Dispose, source is null, so MoveNext returns false and Reset only clears
            // Current.
            IDisposable disposable = source as IDisposable;
            if (disposable != null) { disposable.Dispose(); }
            source = null;
        }
    }
}
