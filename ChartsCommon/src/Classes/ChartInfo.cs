/*
 * Holds per-chart settings and a function history that round-trip through XmlSerializer: GetAsXml
 * writes the object as an XML string, and ParseString reads one back, returning null instead of
 * throwing when the text does not deserialize.
 */
using System.Xml.Serialization;
using Microsoft.Office.Core;
using System.IO;
using System.ComponentModel;
using ChartsCommon.Converter;
using ChartsCommon.Classes.Sample;
using System.Xml;
using CommonLib;
using System.Xml.Linq;
using System.Text;

namespace ChartsCommon.Classes
{
    /// <summary>
    /// A consumer of this api probably doesn't want to exarcise the deserialization, however I'll expose a ChartInfo class anyway for this reason
    /// </summary>
    public class ChartInfo
    {
        [XmlIgnore]
        public XlChartType ChartTypeEnum { get; set; }
        
        /// <summary>
        /// The chart type is stored as its integer value under the ChartType element, while the
        /// enum property itself is left out of the XML.
        /// </summary>
        [XmlElement("ChartType")]
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public int ChartTypeInt
        {
            get
            {
                return (int)ChartTypeEnum;
            }

            set
            {
                this.ChartTypeEnum = (XlChartType)value;
            }
        }
        
        public float SubtitleFontSize = -1;
        public bool TypeSet = false;
        public string UsedPath { get; set; }

        public SerializableDictionary<int, XElement> FunctionHistory = new SerializableDictionary<int, XElement>();

        /// <summary>
        /// TypeSet becomes true here; assigning ChartTypeEnum or ChartTypeInt directly leaves it
        /// unchanged, and as a public field it is serialized and restored with the rest.
        /// </summary>
        public void SetChartType(XlChartType xlChartType)
        {
            this.ChartTypeEnum = xlChartType;
            TypeSet = true;
        }

        public static ChartInfo ParseString(string s)
        {
            XmlSerializer ser = new XmlSerializer(typeof(ChartInfo));
            ChartInfo result = null;
            StringReader sr = new StringReader(s);
            try
            {
                 result = (ChartInfo)ser.Deserialize(sr);
            }
            catch
            {
                //ignored
            }
            sr.Close();
            
            return result;
        }
        
        public string GetAsXml()
        {
            StringBuilder sb = new StringBuilder();
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(ChartInfo));
            // Because the writer is a StringWriter, the XML declaration states utf-16 as its
            // encoding.
            TextWriter txtWriter = new StringWriter(sb);
            xmlSerializer.Serialize(txtWriter, this);
            txtWriter.Close();
            return sb.ToString();
        }
    }
}
