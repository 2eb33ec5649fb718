/*
 * Holds an ordered set of string mappers behind the ICollection interface and applies them to
 * registry values as a pipeline. The collection members only forward to an inner List, so mappers
 * run in the order they were added. ParseValue reads the value once and rewrites it only when it
 * is a non-null String or ExpandString value.
 */
using System;
using System.Collections.Generic;

using Microsoft.Win32;

using BRINENOR.Updater.CommonLibrary.Profile;

namespace BRINENOR.Updater.CommonLibrary.RegistryManager.RegMapper
{
    internal class RegValueParsers : ICollection<IRegValueMapper>
    {
        private ICollection<IRegValueMapper> _innerRegValueParserCollection;

        public RegValueParsers()
        {
            _innerRegValueParserCollection = new List<IRegValueMapper>();
        }

        public void Add(IRegValueMapper item)
        {
            _innerRegValueParserCollection.Add(item);
        }

        public void Clear()
        {
            _innerRegValueParserCollection.Clear();
        }

        public bool Contains(IRegValueMapper item)
        {
            return _innerRegValueParserCollection.Contains(item);
        }

        public void CopyTo(IRegValueMapper[] array, int arrayIndex)
        {
            _innerRegValueParserCollection.CopyTo(array, arrayIndex);
        }

        public Int32 Count
        {
            get { return _innerRegValueParserCollection.Count; }
        }

        public bool IsReadOnly
        {
            get { return _innerRegValueParserCollection.IsReadOnly; }
        }

        public bool Remove(IRegValueMapper item)
        {
            return _innerRegValueParserCollection.Remove(item);
        }

        public IEnumerator<IRegValueMapper> GetEnumerator()
        {
            return _innerRegValueParserCollection.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _innerRegValueParserCollection.GetEnumerator();
        }

        public object ParseValue(RegistryValue regValue)
        {
            var returnValue = regValue.GetValue();

            // Only String and ExpandString kinds are mapped. DWord, binary and other kinds return
            // exactly what GetValue produced.
            if (regValue.Kind == RegistryValueKind.String || regValue.Kind == RegistryValueKind.ExpandString)
            {
                if (returnValue != null)
                {
                    var strValueBeingParsed = returnValue.ToString();
                    foreach (var mapper in _innerRegValueParserCollection)
                    {
                        // Each mapper's output feeds the next one, so an empty collection returns
                        // just the value's string form.
                        strValueBeingParsed = mapper.Parse(strValueBeingParsed);
                    }
                    return strValueBeingParsed;
                }
            }
            // This is reached for non-string kinds and for a null value, which is returned as
            // null.
            return returnValue;
        }
    }
}
