/*
 * Wraps a dynamic COM collection with a 1-based indexer and exposes it as 0-based
 * `PropertyBagItem` objects, each created once and cached.
 */
using System;
using Microsoft.CSharp.RuntimeBinder;

namespace InstructorCommon.StrongVba.PropertyBagCollection
{
    public class PropertyBag
    {
        private readonly dynamic _arg;
        private readonly PropertyBagItem[] _existingItems;

        public PropertyBag(dynamic arg)
        {
            _arg = arg;
            // `Count` is read only once here, so the array size and `ForEach` range stay fixed
            // even if the collection changes later.
            _existingItems = new PropertyBagItem[Count()];
        }

        public int Count()
        {
            return _arg.Count;
        }

        public PropertyBagItem GetItem(int index)
        {
            if (_existingItems[index] == null)
                _existingItems[index] = new PropertyBagItem(_arg[index + 1]);

            return _existingItems[index];
        }

        public void ForEach(Action<PropertyBagItem> func)
        {
            for (var i = 0; i < _existingItems.Length; i++)
            {
                func(GetItem(i));
            }
        }
    }
}
