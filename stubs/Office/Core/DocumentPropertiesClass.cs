// Stand-in for a document's custom properties: named values of a type, kept in the order they were added.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Core
{
    public class DocumentPropertiesClass : DocumentProperties
    {
        internal readonly List<DocumentPropertyClass> List = new List<DocumentPropertyClass>();

        public int Count => List.Count;

        public DocumentProperty this[object Index] => Index is string name
            ? List.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)) ?? throw new ArgumentException("No property is named " + name)
            : List[Convert.ToInt32(Index) - 1];

        /// <summary>
        /// LinkToContent and LinkSource are ignored here, so the property always holds Value,
        /// unlike Office, where a linked property takes its value from its source.
        /// </summary>
        public DocumentProperty Add(string Name, bool LinkToContent, object Type = null, object Value = null, object LinkSource = null)
        {
            if (List.Any(p => string.Equals(p.Name, Name, StringComparison.OrdinalIgnoreCase)))
                throw new ArgumentException("A property is already named " + Name);
            var property = new DocumentPropertyClass(this)
            {
                Name = Name, Value = Value, Type = Type == null ? MsoDocProperties.msoPropertyTypeString : (MsoDocProperties)Convert.ToInt32(Type)
            };
            List.Add(property);
            return property;
        }

        public IEnumerator GetEnumerator() => List.ToList().GetEnumerator();
    }
}
