using System.Globalization;
using System.Xml.Linq;
using ChartsCommon.ChartSystem.Chart;
using ChartsCommon.Converter;
using ChartsCommon.Enum;
using ChartsCommon.RentaVan;

namespace ChartsCommon.Classes
{
    /// <summary>
    /// The state of one launch: the command being run, the chart it works on and the history that
    /// PostLaunch writes into the chart's alt text.
    /// </summary>
    public class CHState
    {
        public CHState(CcCaseHandling ccCaseHandling)
        {
            CcCaseHandling = ccCaseHandling;
        }

        public CcCaseHandling CcCaseHandling { get; private set; }
        public XElement Cmd { get; set; }
        public ExistingChart ActiveChart { get; set; }
        public RefreshType IsRefresh { get; set; }
        public string Infotag { get; set; }
        public string Previous { get; set; }
        public string Next { get; set; }
        public string TempFolderPath { get; set; }
        public ChartInfo ChartInfo { get; set; }

        /// <summary>
        /// Stores a copy of the command under its slot, marked IsRe="1" so that a replay only
        /// updates what the chart still shows. A later command for the same slot replaces it.
        /// </summary>
        public void AddCommandToHistory(int key, XElement cmd)
        {
            if (ChartInfo == null) return;
            var entry = new XElement(cmd);
            entry.SetAttributeValue("IsRe", 1);
            ChartInfo.FunctionHistory[key] = entry;
        }

        /// <summary>
        /// For stepwise commands: a new step adds to the recorded one (two steps of 2 record 4), a
        /// replayed step is recorded as it is.
        /// </summary>
        public void AddCommandToHistory(int key, XElement cmd, float increment)
        {
            XElement recorded;
            float before;
            if (cmd.Attribute("IsRe") == null && ChartInfo != null && ChartInfo.FunctionHistory.TryGetValue(key, out recorded)
                && recorded.Attribute("increment") != null && FloatConverter.TryParse(recorded.Attribute("increment").Value, out before))
                increment += before;
            var entry = new XElement(cmd);
            entry.SetAttributeValue("increment", increment.ToString(CultureInfo.InvariantCulture));
            AddCommandToHistory(key, entry);
        }
    }
}
