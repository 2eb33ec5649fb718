/*
 * Loads the XML parts of an unpacked Office Open XML package from a folder into memory, edits them
 * through named commands, and writes them back to their files. Parse reads [Content_Types].xml and
 * the package relationships to find the chart, theme override, shared strings and main parts, and
 * can also read a config.xml of settings. Each command receives a source chart (Link) and a target
 * chart (the instance). The static Execute sets Link for one call, and ExecuteExtended passes an
 * argument through the _argument field. Nothing reaches disk until Save is called.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.Remoting.Messaging;
using System.Xml;
using System.Xml.Serialization;
using OpenXMLChart.Helpers;
using System.Xml.Linq;
using System.Xml.XPath;
using System.IO;

namespace OpenXMLChart
{
    public class OXChart
    {
        /// <summary>
        /// Filled by Parse from config.xml pieces of the form key=value; only the text between the
        /// first and second '=' becomes the value, so "a=b=c" stores a → b.
        /// </summary>
        private Dictionary<String, String> _valuePairs = new Dictionary<String, String>();
        public Dictionary<String, String> ValuePairs
        {
            get { return _valuePairs; }
            set { _valuePairs = value; }
        }

        /// <summary>
        /// Pieces of config.xml with no '='; being a set, a repeated piece is stored once.
        /// </summary>
        private HashSet<String> _values = new HashSet<String>();
        public HashSet<String> Values
        {
            get { return _values; }
            set { _values = value; }
        }

        /// <summary>
        /// Keyed by part type; each entry holds the full path the document was loaded from and will
        /// be saved to, so Save needs no other path information.
        /// </summary>
        private Dictionary<DocumentTypes, Tuple<String, XDocument>> _xmlDocuments = new Dictionary<DocumentTypes, Tuple<String, XDocument>>();
        private Dictionary<DocumentTypes, Tuple<String, XDocument>> XmlDocuments
        {
            get { return _xmlDocuments; }
            set { _xmlDocuments = value; }
        }

        /// <summary>
        /// Source chart handed to commands as their first argument; the instance Execute passes it
        /// as is, even when null.
        /// </summary>
        private OXChart _link = null;
        public OXChart Link
        {
            get { return _link; }
            set { _link = value; }
        }

        /// <summary>
        /// Private, so instances come only from Parse.
        /// </summary>
        private OXChart()
        {}

        private static XDocument LoadDocument(String path)
        {
            // DTDs are rejected and no resolver is set, so a part containing a DOCTYPE makes
            // loading throw.
            XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            using (XmlReader reader = XmlReader.Create(path, settings))
            {
                return XDocument.Load(reader);
            }
        }

        /// <summary>
        /// path is the package folder; part names from the content types start with '/' and are
        /// appended directly, then normalized by GetFullPath. Throws FileNotFoundException if the
        /// content types file, a part it selects, or (when configxml is true) config.xml is
        /// missing.
        /// </summary>
        public static OXChart Parse(String path, Boolean configxml)
        {
            String str = Path.GetFullPath(path + @"\[Content_Types].xml");
            if(File.Exists(str))
            {
                XDocument temp = LoadDocument(str);
                // Matching by local-name ignores the package namespace; only the first Override
                // with each content type is used, so a package with several charts loads just one
                // of them.
                XElement chartElement = temp.XPathSelectElement("//*[local-name() = 'Override'][@ContentType='application/vnd.openxmlformats-officedocument.drawingml.chart+xml']");
                XElement themeElement = temp.XPathSelectElement("//*[local-name() = 'Override'][@ContentType='application/vnd.openxmlformats-officedocument.themeOverride+xml']");
                OXChart toReturn = new OXChart();

                // Adds each part under its type; because of Dictionary.Add a type can be loaded
                // only once per chart.
                DocumentLoader helper = delegate(String s1, DocumentTypes dt)
                    {
                        if(File.Exists(s1))
                        {
                            XDocument temp2 = LoadDocument(s1);
                            toReturn._xmlDocuments.Add(dt, new Tuple<String, XDocument>(s1, temp2));
                        }
                        else
                        {
                            throw new FileNotFoundException("File from content_type not found at path: " + s1);
                        }
                    };
                if (chartElement != null && chartElement.Attribute("PartName") != null)
                    helper(Path.GetFullPath(path + chartElement.Attribute("PartName").Value), DocumentTypes.Chart);

                if (themeElement != null && themeElement.Attribute("PartName") != null)
                    helper(Path.GetFullPath(path + themeElement.Attribute("PartName").Value), DocumentTypes.ThemeOverride);

                XElement sharedElement = temp.XPathSelectElement("//*[local-name() = 'Override'][@ContentType='application/vnd.openxmlformats-officedocument.spreadsheetml.sharedStrings+xml']");
                if (sharedElement != null && sharedElement.Attribute("PartName") != null)
                    helper(Path.GetFullPath(path + sharedElement.Attribute("PartName").Value), DocumentTypes.SharedString);

                // The main part shares the loaded document when it is already loaded under another
                // type, so Save writes one version of it.
                String rels = Path.GetFullPath(path + @"/_rels/.rels");
                // Only the first Relationship in .rels is taken as the main part, whatever its
                // relationship type.
                XElement mainElement = File.Exists(rels) ? LoadDocument(rels).XPathSelectElement("//*[local-name() = 'Relationship']") : null;
                if (mainElement != null && mainElement.Attribute("Target") != null)
                {
                    // A leading '/' is trimmed from Target and one '/' added, so the join yields a
                    // single separator either way.
                    String mainPath = Path.GetFullPath(path + "/" + mainElement.Attribute("Target").Value.TrimStart('/'));
                    // Compares normalized full paths; e.g. if the main target is the chart part,
                    // DocumentXML and Chart hold the same tuple and edits through either type show
                    // in both.
                    var loaded = toReturn._xmlDocuments.Values.FirstOrDefault(t => t.Item1 == mainPath);
                    if (loaded != null) toReturn._xmlDocuments.Add(DocumentTypes.DocumentXML, loaded);
                    else helper(mainPath, DocumentTypes.DocumentXML);
                }

                if(configxml)
                {
                    String configcontents = Path.Combine(path, "config.xml");
                    if (File.Exists(configcontents))
                    {
                        String content = File.ReadAllText(configcontents);
                        // Example: "mode=dark;verbose;size=10" gives ValuePairs mode → dark and
                        // size → 10, and Values {verbose}. A key repeated with '=' makes
                        // Dictionary.Add throw ArgumentException.
                        foreach (String s in content.Split(';'))
                        {
                            if(s.Contains('='))
                            {
                                String[] vals = s.Split('=');
                                if(vals.Count() > 1)
                                    toReturn._valuePairs.Add(vals[0], vals[1]);
                                else if(vals.Any())
                                    toReturn._values.Add(vals[0]);
                            }
                            else
                            {
                                toReturn._values.Add(s);
                            }
                        }
                    }
                    else
                    {
                        throw new FileNotFoundException("Looked for config.xml, but not found at path: " + configcontents);
                    }
                }
                return toReturn;
            }
            throw new FileNotFoundException("No [Content_Types].xml found at path: " + str);
        }

        public static void Execute(String command, OXChart from, OXChart to)
        {
            // The previous Link is put back on both success and failure, so the target's own link
            // is unchanged after the call.
            OXChart oldLink = to.Link;
            to.Link = from;
            try
            {
                to.Execute(command);
            }
            catch (Exception)
            {
                to.Link = oldLink;
                throw;
            }
            to.Link = oldLink;
        }

        /// <summary>
        /// Name lookup ignores case, so "Series_Color_Fill" finds the same command. Each command
        /// takes (from, to).
        /// </summary>
        private static readonly Dictionary<String, ChartCommand> _methods = new Dictionary<String, ChartCommand>(StringComparer.OrdinalIgnoreCase)
        {
            { "series_color_fill", Series_Color_Fill },
            { "copy_from_EX", Copy_From_EX },
            { "set_value_EX", Set_Value_EX }
        };

        private delegate void ChartCommand(OXChart chart1, OXChart chart2);
        private delegate void DocumentLoader(String s1, DocumentTypes dt);

        /// <summary>
        /// Calls the command with Link as source and this chart as target; an unknown name throws
        /// KeyNotFoundException before anything changes.
        /// </summary>
        public void Execute(String command)
        {
            if(_methods.ContainsKey(command))
            {
                _methods[command](Link, this);
            }
            else
            {
                throw new KeyNotFoundException("Could not find a command for OXChart by the name: " + command);
            }
        }

        /// <summary>
        /// Set only for the duration of ExecuteExtended; the _EX commands read their parameters
        /// from it on the target chart.
        /// </summary>
        private Object _argument = null;

        /// <summary>
        /// For _EX commands, argument must be indexable: Set_Value_EX reads [type, xpath, attribute
        /// name, value], Copy_From_EX reads [type, xpath]. It is cleared afterwards whether the
        /// command succeeds or throws, so a later plain Execute of an _EX command sees null.
        /// </summary>
        public void ExecuteExtended(String command, Object argument)
        {
            _argument = argument;

            try
            {
                Execute(command);
            }
            catch
            {
                _argument = null;
                throw;
            }

            _argument = null;
        }

        /// <summary>
        /// Returns false if any chart in the plot area reports type "bubbleChart"; throws
        /// KeyNotFoundException through GetPlotArea when no chart part was loaded.
        /// </summary>
        public Boolean IsSupported()
        {
            IChart[] temp = GetPlotArea().GetCharts();
            var bubbleCharts = from charts in temp
                where charts.ChartType().Equals("bubbleChart")
                select charts;
            if (bubbleCharts.Any())
                return false;
            return true;
        }

        /// <summary>
        /// Writes each loaded document back over the file it came from; files Parse did not load
        /// stay as they are on disk.
        /// </summary>
        public void Save()
        {
            foreach(Tuple<String, XDocument> pair in _xmlDocuments.Values)
            {
                pair.Item2.Save(pair.Item1);
            }
        }

        private PlotArea GetPlotArea()
        {
            if (!_xmlDocuments.ContainsKey(DocumentTypes.Chart))
                throw new KeyNotFoundException("OXChart had no chart document file to GetPlotArea from");
            // The path matches plotArea under chart under chartSpace by local names, so any
            // namespace prefix in the part matches.
            XElement plotArea = _xmlDocuments[DocumentTypes.Chart].Item2.XPathSelectElement("//*[local-name() = 'chartSpace']/*[local-name() = 'chart']/*[local-name() = 'plotArea']");
            return new PlotArea(plotArea);
        }

        /// <summary>
        /// Works only on the target chart; from is never read, so no Link is needed.
        /// </summary>
        private static void Set_Value_EX(OXChart from, OXChart to)
        {
            dynamic arguments = to._argument;
            DocumentTypes path = (DocumentTypes)arguments[0];
            String xpathToValue = (String)arguments[1];
            String attributeToGet = (String)arguments[2];
            Object value = arguments[3];
            XDocument temp = to.XmlDocuments[path].Item2;
            XmlReader reader = temp.CreateReader();
            // The prefixes c, a and r can be used in the caller's XPath, e.g. "//c:ser/c:idx" with
            // attribute "val".
            XmlNamespaceManager manager = new XmlNamespaceManager(reader.NameTable);
            manager.AddNamespace("c", "http://schemas.openxmlformats.org/drawingml/2006/chart");
            manager.AddNamespace("a", "http://schemas.openxmlformats.org/drawingml/2006/main");
            manager.AddNamespace("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
            IEnumerable<XElement> temp2 = temp.XPathSelectElements(xpathToValue, manager);
            // Results are collected before any attribute changes; matched elements lacking the
            // attribute are skipped silently.
            IList<XElement> allElements = temp2 as IList<XElement> ?? temp2.ToList();
            foreach (XElement element in allElements)
            {
                if (element.Attribute(attributeToGet) != null)
                    element.Attribute(attributeToGet).SetValue(value);
            }
        }

        /// <summary>
        /// Replaces the target's matches of an XPath with the source's matches of the same XPath,
        /// paired by position.
        /// </summary>
        private static void Copy_From_EX(OXChart from, OXChart to)
        {
            dynamic arguments = to._argument;
            // Both charts must have loaded the given type, otherwise the dictionary indexer throws
            // KeyNotFoundException.
            Tuple<String, XDocument> toDoc = to.XmlDocuments[(DocumentTypes)arguments[0]];
            Tuple<String, XDocument> fromDoc = from.XmlDocuments[(DocumentTypes)arguments[0]];

            XmlReader reader = fromDoc.Item2.CreateReader();
            // Same prefixes as Set_Value_EX, used for the queries on both documents.
            XmlNamespaceManager manager = new XmlNamespaceManager(reader.NameTable);
            manager.AddNamespace("c", "http://schemas.openxmlformats.org/drawingml/2006/chart");
            manager.AddNamespace("a", "http://schemas.openxmlformats.org/drawingml/2006/main");
            manager.AddNamespace("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
            IEnumerable<XElement> to2 = toDoc.Item2.XPathSelectElements((String)arguments[1], manager);
            IEnumerable<XElement> from2 = fromDoc.Item2.XPathSelectElements((String)arguments[1], manager);
            int count;
            // Both result sets become arrays before replacing, since replacing nodes while a lazy
            // XPath query is still being enumerated would change what it yields.
            XElement[] toArray = to2 as XElement[] ?? to2.ToArray();
            XElement[] fromArray = from2 as XElement[] ?? from2.ToArray();
            // Stops at the shorter list: with 3 target matches and 2 source matches, only the
            // first two target elements are replaced and the third stays.
            for(count = 0; count < toArray.Count() && count < fromArray.Count(); count++)
            {
                // The source element still has a parent, so LINQ to XML inserts a copy and the
                // source document keeps its element.
                toArray[count].ReplaceWith(fromArray[count]);
            }
        }

        /// <summary>
        /// Series from every chart in each plot area are flattened in chart order and paired by
        /// index; e.g. 2 source series and 3 target series recolor only the first two target
        /// series.
        /// </summary>
        private static void Series_Color_Fill(OXChart from, OXChart to)
        {
            ISerie[] fromSeries = from.GetPlotArea().GetCharts().SelectMany(chart => chart.GetSeries()).ToArray();
            IChart[] toCharts = to.GetPlotArea().GetCharts();
            ISerie[] toSeries = toCharts.SelectMany(chart => chart.GetSeries()).ToArray();
            int count = 0;
            for (; count < fromSeries.Count() && count < toSeries.Count(); count++)
            {
                toSeries[count].SetPrimaryColor(fromSeries[count].GetPrimaryColor());
            }

            // ColorFix runs on every target chart after all colors are set, including charts none
            // of whose series were recolored.
            foreach (IChart chart in toCharts)
            {
                chart.ColorFix();
            }
        }
    }
}
