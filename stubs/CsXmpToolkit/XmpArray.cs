// Stand-in for the C# XMP toolkit (closed here): an XMP array property (a bag), read and changed through XmpCore.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using XmpCore.Options;

namespace SE.Halligang.CsXmpToolkit.Schemas
{
    public class XmpArray<T> : IEnumerable<T>
    {
        readonly Xmp xmp;
        readonly string schemaNs, name;

        internal XmpArray(Xmp xmp, string schemaNs, string name)
        {
            this.xmp = xmp;
            this.schemaNs = schemaNs;
            this.name = name;
        }

        public int Count => xmp.Meta.CountArrayItems(schemaNs, name);

        public void Add(T item)
        {
            xmp.Meta.AppendArrayItem(schemaNs, name, new PropertyOptions { IsArray = true }, Convert.ToString(item), null);
            xmp.Changed();
        }

        public void Insert(int index, T item)
        {
            if (index == Count) { Add(item); return; }
            xmp.Meta.InsertArrayItem(schemaNs, name, index + 1, Convert.ToString(item));
            xmp.Changed();
        }

        public void RemoveAt(int index)
        {
            xmp.Meta.DeleteArrayItem(schemaNs, name, index + 1);
            xmp.Changed();
        }

        public void Clear()
        {
            xmp.Meta.DeleteProperty(schemaNs, name);
            xmp.Changed();
        }

        public bool Contains(T item) => IndexOf(item) >= 0;

        public int IndexOf(T item) => this.ToList().IndexOf(item);

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 1; i <= Count; i++)
                yield return (T)Convert.ChangeType(xmp.Meta.GetArrayItem(schemaNs, name, i).Value, typeof(T));
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
