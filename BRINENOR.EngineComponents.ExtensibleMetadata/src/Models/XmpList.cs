/*
 * Presents an XmpArray as a list and an enumerable by passing each call straight to the array
 * given at construction. The list keeps that array, not a copy, so edits and enumeration act on
 * the caller's array. ToString joins the entries with "; ".
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using SE.Halligang.CsXmpToolkit.Schemas;

namespace BRINENOR.EngineComponents.ExtensibleMetadata.Models
{
    public class XmpList<T> : IEnumerable<T>
    {
        /// <summary>
        /// Every member reads or changes this array, so changes made through this list show up
        /// wherever the same array is held.
        /// </summary>
        private XmpArray<T> iteratorValues;

        public XmpList(XmpArray<T> values)
        {
            this.iteratorValues = values;
        }

        public void Add(T item)
        {
            this.iteratorValues.Add(item);
        }

        public void Clear()
        {
            this.iteratorValues.Clear();
        }

        public bool Contains(T item)
        {
            return this.iteratorValues.Contains(item);
        }

        public int IndexOf(T item)
        {
            return this.iteratorValues.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            this.iteratorValues.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            this.iteratorValues.RemoveAt(index);
        }

        #region IEnumerable<T> 

        public IEnumerator<T> GetEnumerator()
        {
            return this.iteratorValues.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.iteratorValues.GetEnumerator();
        }

        #endregion

        public override string ToString()
        {
            // An empty list returns here, because the trim below would otherwise remove from a
            // negative index.
            if (this.iteratorValues.Count == 0)
                return String.Empty;

            StringBuilder stringBuilder = new StringBuilder();
            foreach (T entry in this.iteratorValues)
            {
                stringBuilder.Append(entry.ToString());
                stringBuilder.Append("; ");
            }
            // Drops the trailing "; "; for entries "a" and "b" the builder holds "a; b; " (length
            // 6) and becomes "a; b".
            stringBuilder.Remove(stringBuilder.Length - 2, 2);
            return stringBuilder.ToString();
        }
    }
}
