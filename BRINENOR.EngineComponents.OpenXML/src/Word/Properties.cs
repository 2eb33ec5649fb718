/*
 * Reads and writes document properties of Word packages given by file path. Most public methods
 * are string extensions. They skip any path not ending in "x", open the package read-only and pass
 * it to a WordprocessingDocument overload. They log and swallow any exception, so callers get an
 * empty string, a partial list or null instead of an error. Core and custom properties are both
 * read by loading the package part into an XmlDocument and selecting one element by XPath.
 * SetXMLCustomProperty is the one writer: it opens the package read-write, replaces a property of
 * the same name and renumbers all property ids.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace BRINENOR.EngineComponents.OpenXML.Word
{
    public static class Properties
    {
        #region Fields

        /// <summary>
        /// Shared NLog logger; every catch block in this class sends its exception here instead of
        /// rethrowing it.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        #endregion Fields

        #region Properties

        /// <summary>
        /// Joins keywords and description with one space, keywords first, using the same
        /// core-then-custom lookups as the single-property methods. Both values stay empty if the
        /// path is skipped or opening fails.
        /// </summary>
        public static string GetXMLPropertyKeywordsAndDescription(this string document)
        {
            string description = string.Empty;
            string keywords = string.Empty;

            try
            {
                // open word file
                if (!document.EndsWith("x", StringComparison.OrdinalIgnoreCase))
                {
                    // The test is a plain suffix check: "report.doc" returns here, while any other
                    // name ending in x, Word or not, is left to Open, whose failure is logged
                    // below.
                    return string.Empty;
                }

                // Read-only open; the using block disposes the package before the two strings are
                // combined.
                using (WordprocessingDocument wordDoc = WordprocessingDocument.Open(document, false))
                {
                    description = GetXMLPropertyDescription(wordDoc);
                    keywords = GetXMLPropertyKeywords(wordDoc);
                }
            }
            catch (Exception errorDetail)
            {
                logger.LogExceptionTrace(errorDetail);
            }

            // With both values empty the join is a single space, which the next line turns into
            // string.Empty; otherwise Trim drops the padding, so keywords "a b" with an empty
            // description give "a b".
            string output = keywords + " " + description;
            return string.IsNullOrWhiteSpace(output) ? string.Empty : output.Trim();
        }

        /// <summary>
        /// Description only, through the private overload; a skipped path or any exception yields
        /// string.Empty.
        /// </summary>
        public static string GetXMLPropertyDescription(this string document)
        {
            try
            {
                // open word file
                if (!document.EndsWith("x", StringComparison.OrdinalIgnoreCase))
                {
                    return string.Empty;
                }

                using (WordprocessingDocument wordDoc = WordprocessingDocument.Open(document, false))
                {
                    return GetXMLPropertyDescription(wordDoc);
                }
            }
            catch (Exception errorDetail)
            {
                logger.LogExceptionTrace(errorDetail);
            }

            return string.Empty;
        }

        /// <summary>
        /// Core dc:description wins; the custom property named Description is read only when the
        /// core value is missing or empty. Neither lookup catches, so errors reach the public
        /// caller's handler.
        /// </summary>
        private static string GetXMLPropertyDescription(WordprocessingDocument wordDoc)
        {
            // check core properties first
            string description = GetXMLCoreProperty(wordDoc, "dc:description");
            if (!string.IsNullOrEmpty(description))
            {
                return description;
            }

            // check custom properties
            return GetXMLCustomProperty(wordDoc, "Description");
        }

        /// <summary>
        /// Keywords only, with the same suffix check and error handling as the description reader.
        /// </summary>
        public static string GetXMLPropertyKeywords(this string document)
        {
            try
            {
                if (!document.EndsWith("x", StringComparison.OrdinalIgnoreCase))
                {
                    return string.Empty;
                }

                using (WordprocessingDocument wordDoc = WordprocessingDocument.Open(document, false))
                {
                    return GetXMLPropertyKeywords(wordDoc);
                }
            }
            catch (Exception errorDetail)
            {
                logger.LogExceptionTrace(errorDetail);
            }

            return string.Empty;
        }

        /// <summary>
        /// Same order as the description lookup: core cp:keywords first, then the custom property
        /// named Keywords.
        /// </summary>
        private static string GetXMLPropertyKeywords(WordprocessingDocument wordDoc)
        {
            // check core properties first
            string keywords = GetXMLCoreProperty(wordDoc, "cp:keywords");
            if (!string.IsNullOrEmpty(keywords))
            {
                return keywords;
            }

            // check custom properties
            return GetXMLCustomProperty(wordDoc, "Keywords");
        }

        /// <summary>
        /// Returns the custom properties whose names parse as GUIDs, each with its string text as
        /// Value. A skipped path, or a package without a custom part, gives an empty list.
        /// </summary>
        public static List<CustomProperty> GetXMLControlsCustomProperties(this string document)
        {
            List<CustomProperty> output = new List<CustomProperty>();
            try
            {
                // open word file
                if (!document.EndsWith("x", StringComparison.OrdinalIgnoreCase))
                {
                    return output;
                }

                using (WordprocessingDocument wordDoc = WordprocessingDocument.Open(document, false))
                {
                    System.Xml.NameTable nt = new System.Xml.NameTable();
                    XmlNamespaceManager nsManager = new XmlNamespaceManager(nt);

                    // add custom property namespaces
                    nsManager.AddNamespace("d", "http://schemas.openxmlformats.org/officeDocument/2006/custom-properties");
                    nsManager.AddNamespace("vt", "http://schemas.openxmlformats.org/officeDocument/2006/docPropsVTypes");

                    var cp = wordDoc.CustomFilePropertiesPart;
                    if (cp != null)
                    {
                        foreach (var x in cp.Properties.Elements<DocumentFormat.OpenXml.CustomProperties.CustomDocumentProperty>())
                        {
                            Guid guidOutput;
                            // Only GUID-shaped names are kept; every other custom property is
                            // ignored.
                            if (Guid.TryParse(x.Name, out guidOutput))
                            {
                                // Value comes from the property's VTLPWSTR child, so the value is
                                // expected to be stored as a string. Any exception here ends the
                                // loop, and the entries gathered so far are still returned after
                                // the catch.
                                output.Add(new CustomProperty() { Name = x.Name, Value = x.VTLPWSTR.Text });
                            }
                        }
                    }
                }
            }
            catch (Exception errorDetail)
            {
                logger.LogExceptionTrace(errorDetail);
            }

            return output;
        }

        /// <summary>
        /// Selects one core-properties element with the XPath //cp:coreProperties/{propertyName}.
        /// propertyName must carry one of the three prefixes registered below; for example
        /// "dc:description" becomes //cp:coreProperties/dc:description. Returns the element's
        /// InnerText, or string.Empty when the core part or the element is absent. Nothing is
        /// caught here, so a bad prefix or an unreadable part throws to the caller.
        /// </summary>
        private static string GetXMLCoreProperty(WordprocessingDocument wordDoc, string propertyName)
        {
            System.Xml.NameTable nt = new System.Xml.NameTable();
            XmlNamespaceManager nsManager = new XmlNamespaceManager(nt);

            // add core property namespaces
            nsManager.AddNamespace("cp", "http://schemas.openxmlformats.org/package/2006/metadata/core-properties");
            nsManager.AddNamespace("dc", "http://purl.org/dc/elements/1.1/");
            nsManager.AddNamespace("dcterms", "http://purl.org/dc/terms/");

            var cp = wordDoc.CoreFilePropertiesPart;
            if (cp != null)
            {
                XmlDocument xdoc = new XmlDocument();
                // With no resolver the load does not fetch external DTDs or entities referenced by
                // the XML.
                xdoc.XmlResolver = null;
                xdoc.Load(cp.GetStream());
                string xpath = string.Format("//cp:coreProperties/{0}", propertyName);
                XmlNode node = xdoc.SelectSingleNode(xpath, nsManager);
                if (node != null)
                {
                    return node.InnerText;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Public entry for any core property by prefixed name, with the same suffix check and
        /// logging as the other string extensions.
        /// </summary>
        public static string GetXMLCoreProperty(this string document, string propertyName)
        {
            try
            {
                if (!document.EndsWith("x", StringComparison.OrdinalIgnoreCase))
                {
                    return string.Empty;
                }

                using (WordprocessingDocument wordDoc = WordprocessingDocument.Open(document, false))
                {
                    return GetXMLCoreProperty(wordDoc, propertyName);
                }
            }
            catch (Exception errorDetail)
            {
                logger.LogExceptionTrace(errorDetail);
            }

            return string.Empty;
        }

        /// <summary>
        /// Public and without its own try, so callers passing an open document must handle
        /// exceptions themselves. Finds the d:property under the root d:Properties by its name
        /// attribute and returns the text of its first child, the vt value element. For example, a
        /// property holding &lt;vt:lpwstr&gt;abc&lt;/vt:lpwstr&gt; yields "abc". A missing part or
        /// property gives string.Empty.
        /// </summary>
        public static string GetXMLCustomProperty(WordprocessingDocument wordDoc, string propertyName)
        {
            System.Xml.NameTable nt = new System.Xml.NameTable();
            XmlNamespaceManager nsManager = new XmlNamespaceManager(nt);

            // add custom property namespaces
            nsManager.AddNamespace("d", "http://schemas.openxmlformats.org/officeDocument/2006/custom-properties");
            nsManager.AddNamespace("vt", "http://schemas.openxmlformats.org/officeDocument/2006/docPropsVTypes");

            var cp = wordDoc.CustomFilePropertiesPart;
            if (cp == null)
            {
                return string.Empty;
            }

            XmlDocument xdoc = new XmlDocument();
            xdoc.XmlResolver = null;
            xdoc.Load(cp.GetStream());
            // propertyName is placed inside a single-quoted XPath literal, so it must not contain
            // an apostrophe; the match is exact and case-sensitive.
            string xpath = string.Format("d:Properties/d:property[@name='{0}']", propertyName);
            XmlNode node = xdoc.SelectSingleNode(xpath, nsManager);
            if (node == null)
            {
                return string.Empty;
            }

            // A node without children has an empty InnerText, so the else branch also returns
            // string.Empty.
            if (node.HasChildNodes)
            {
                var child = node.ChildNodes[0];
                if (child != null)
                {
                    return child.InnerText;
                }
            }
            else
            {
                return node.InnerText;
            }

            return string.Empty;
        }

        /// <summary>
        /// String-path wrapper over the overload above. It tests the suffix positively rather than
        /// returning early, but a skipped path or an exception still gives string.Empty.
        /// </summary>
        public static string GetXMLCustomProperty(this string document, string propertyName)
        {
            try
            {
                // open word file
                if (document.EndsWith("x", StringComparison.OrdinalIgnoreCase))
                {
                    using (WordprocessingDocument wordDoc = WordprocessingDocument.Open(document, false))
                    {
                        return GetXMLCustomProperty(wordDoc, propertyName);
                    }
                }
            }
            catch (Exception errorDetail)
            {
                logger.LogExceptionTrace(errorDetail);
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the package thumbnail loaded as a System.Drawing Metafile. The result is null
        /// when the path is skipped, there is no thumbnail part, or loading fails, for instance
        /// when GDI+ cannot read the image as a metafile.
        /// </summary>
        public static Image GetXMLThumbnail(this string document)
        {
            try
            {
                // open word file
                if (document.EndsWith("x", StringComparison.OrdinalIgnoreCase))
                {
                    using (WordprocessingDocument wordDoc = WordprocessingDocument.Open(document, false))
                    {
                        var thumbnailPart = wordDoc.ThumbnailPart;
                        if (thumbnailPart != null)
                        {
                            Stream strm = thumbnailPart.GetStream(FileMode.Open, FileAccess.Read);
                            return new Metafile(strm);
                        }
                    }
                }
            }
            catch (Exception errorDetail)
            {
                logger.LogExceptionTrace(errorDetail);
            }

            return null;
        }

        /// <summary>
        /// Writes one custom property into the file, replacing any property with the same name. The
        /// value's runtime type must match propertyType exactly (DateTime, Int32, double or
        /// Boolean); only Text accepts any object, through ToString. A mismatch, a null value, or a
        /// failure while opening or saving is logged rather than thrown.
        /// </summary>
        public static void SetXMLCustomProperty(this string fileName, string propertyName, Object propertyValue, PropertyTypes propertyType)
        {
            try
            {
                DocumentFormat.OpenXml.CustomProperties.CustomDocumentProperty property = new DocumentFormat.OpenXml.CustomProperties.CustomDocumentProperty();
                bool processed = false;

                switch (propertyType)
                {
                    case PropertyTypes.DateTime:
                        // Written in the sortable pattern with a literal Z appended
                        // (yyyy-MM-ddTHH:mm:ssZ). The value is not converted to UTC first, so its
                        // Kind is ignored.
                        if (propertyValue is DateTime)
                        {
                            property.VTFileTime = new DocumentFormat.OpenXml.VariantTypes.VTFileTime(string.Format(
                            "{0:s}Z", Convert.ToDateTime(propertyValue)));
                            processed = true;
                        }

                        break;

                    case PropertyTypes.NumberInteger:
                        // Only a boxed Int32 passes; a long or short holding the same number fails
                        // the type test.
                        if (propertyValue is Int32)
                        {
                            property.VTInt32 = new DocumentFormat.OpenXml.VariantTypes.VTInt32(propertyValue.ToString());
                            processed = true;
                        }

                        break;

                    case PropertyTypes.NumberDouble:
                        if (propertyValue is double)
                        {
                            // Invariant culture keeps the decimal point, so 1.5 is stored as "1.5"
                            // even where the current culture uses a comma. A boxed float does not
                            // count as double.
                            property.VTFloat = new DocumentFormat.OpenXml.VariantTypes.VTFloat(((double)propertyValue).ToString(System.Globalization.CultureInfo.InvariantCulture));
                            processed = true;
                        }

                        break;

                    case PropertyTypes.Text:
                        // Any non-null value is stored through ToString; a null value throws here
                        // and is logged.
                        property.VTLPWSTR = new DocumentFormat.OpenXml.VariantTypes.VTLPWSTR(propertyValue.ToString());
                        processed = true;

                        break;

                    case PropertyTypes.YesNo:
                        if (propertyValue is Boolean)
                        {
                            // Boolean.ToString gives "True" or "False", which is lowered to "true"
                            // or "false" before storing.
                            property.VTBool = new DocumentFormat.OpenXml.VariantTypes.VTBool(Convert.ToBoolean(propertyValue).ToString().ToLower());
                            processed = true;
                        }

                        break;

                    default:
                        break;
                }

                // Reached when the value's type did not match or propertyType is none of the five
                // handled values. The throw goes straight to the catch, so the file is never
                // opened.
                if (!processed)
                {
                    throw new InvalidDataException("propertyValue");
                }

                // Fixed format id written on every property this method creates.
                property.FormatId = "{D5CDD505-2E9C-101B-9397-08002B2CF9AE}";
                property.Name = propertyName;

                // open word document and set property
                using (WordprocessingDocument document = WordprocessingDocument.Open(fileName, true))
                {
                    // Opened read-write without the suffix check the readers use. A package
                    // without a custom properties part gets a new one with an empty Properties
                    // root.
                    var customProps = document.CustomFilePropertiesPart;
                    if (customProps == null)
                    {
                        customProps = document.AddCustomFilePropertiesPart();
                        customProps.Properties = new DocumentFormat.OpenXml.CustomProperties.Properties();
                    }

                    var props = customProps.Properties;
                    if (props != null)
                    {
                        // if custom property already exists, delete it before adding/modifying
                        var p = props.Where(x => ((DocumentFormat.OpenXml.CustomProperties.CustomDocumentProperty)x).Name.Value == propertyName).FirstOrDefault();
                        // Only the first property with the same name is removed, compared exactly
                        // and case-sensitively. Each child is cast to CustomDocumentProperty, so
                        // the root is expected to hold only those.
                        if (p != null)
                        {
                            p.Remove();
                        }

                        // The new property goes after all existing ones.
                        props.AppendChild(property);

                        // ensure property ids are unique
                        var pid = 2;
                        // Renumbers every property in document order starting at 2, so three
                        // properties end up with ids 2, 3 and 4 whatever their previous ids were.
                        foreach (DocumentFormat.OpenXml.CustomProperties.CustomDocumentProperty custDocProps in props)
                        {
                            custDocProps.PropertyId = pid++;
                        }

                        // Saves the custom properties part's XML; the package is closed when the
                        // using block ends.
                        props.Save();
                    }
                }
            }
            catch (Exception errorDetail)
            {
                logger.LogExceptionTrace(errorDetail);
            }
        }

        #endregion Properties
    }
}
