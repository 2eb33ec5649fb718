// Stand-in's reader and writer of a package's custom document properties (through DocumentFormat.OpenXml),
// shared by the .pptx and .docx files.
using System;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using CP = DocumentFormat.OpenXml.CustomProperties;
using VT = DocumentFormat.OpenXml.VariantTypes;

namespace Microsoft.Office.Core
{
    internal static class CustomPropertiesFile
    {
        internal static void Read(CustomFilePropertiesPart part, DocumentPropertiesClass properties)
        {
            foreach (var property in part?.Properties?.Elements<CP.CustomDocumentProperty>() ?? Enumerable.Empty<CP.CustomDocumentProperty>())
            {
                var value = property.FirstChild;
                // Variant types other than bool, 32-bit int and double, such as dates, are read as
                // strings here, whereas Office gives a date property the date type.
                object v = value is VT.VTBool b ? (object)(b.Text == "true" || b.Text == "1") : value is VT.VTInt32 i ? int.Parse(i.Text)
                    : value is VT.VTDouble d ? (object)double.Parse(d.Text, System.Globalization.CultureInfo.InvariantCulture) : value?.InnerText;
                properties.Add(property.Name, false, v is bool ? MsoDocProperties.msoPropertyTypeBoolean : v is int ? MsoDocProperties.msoPropertyTypeNumber
                    : v is double ? MsoDocProperties.msoPropertyTypeFloat : MsoDocProperties.msoPropertyTypeString, v);
            }
        }

        /// <summary>add makes the package's custom properties part; nothing is written when there are none.</summary>
        internal static void Write(DocumentPropertiesClass properties, Func<CustomFilePropertiesPart> add)
        {
            if (properties.Count == 0) return;
            var part = add();
            part.Properties = new CP.Properties();
            var id = 2;
            foreach (DocumentPropertyClass property in properties)
            {
                OpenXmlElement value = property.Value is bool b ? new VT.VTBool(b ? "true" : "false")
                    : property.Value is int i ? new VT.VTInt32(i.ToString())
                    : property.Value is double d ? (OpenXmlElement)new VT.VTDouble(d.ToString(System.Globalization.CultureInfo.InvariantCulture))
                    : new VT.VTLPWSTR(Convert.ToString(property.Value));
                part.Properties.Append(new CP.CustomDocumentProperty(value) { FormatId = "{D5CDD505-2E9C-101B-9397-08002B2CF9AE}", PropertyId = id++, Name = property.Name });
            }
        }
    }
}
