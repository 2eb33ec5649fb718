/*
 * Reads a label position from the current command's "val" attribute and maps it to an Office
 * data-label position. It applies that position to the series of the active chart, then records
 * the command in the state's history.
 */
using System;
using ChartsCommon.Classes;
using Microsoft.Office.Core;
using Microsoft.VisualBasic;

namespace ChartsCommon.ChartSystem.Functions.DataLabels
{
    public class DataLabelsPos : ICFunction
    {
        private readonly CHState _state;
        public DataLabelsPos(CHState state)
        {
            _state = state;
        }

        public void InvokeFun()
        {
            // When the command has no "val" attribute, the method returns before touching the
            // chart or the history.
            var valueInt = _state.Cmd.Attribute("val") == null ? null : _state.Cmd.Attribute("val").Value;
            if(valueInt == null) return;
            XlDataLabelPosition val;
            // Matching ignores case, so "Center" and "CENTER" both give the center position; any
            // other text falls through to inside base.
            switch (valueInt.ToLower())
            {
                case "center":
                    val = XlDataLabelPosition.xlLabelPositionCenter;
                    break;
                case "inside":
                    val = XlDataLabelPosition.xlLabelPositionInsideEnd;
                    break;
                case "outside":
                    val = XlDataLabelPosition.xlLabelPositionOutsideEnd;
                    break;
                default:
                    val = XlDataLabelPosition.xlLabelPositionInsideBase;
                    break;
            }
            dynamic chart = _state.ActiveChart.Chart;
            dynamic series = chart.SeriesCollection();
            var getAll = _state.Cmd.Attribute("IsRe") != null && _state.Cmd.Attribute("IsRe").Value == "1";
            foreach (var ser in series)
            {
                // When "IsRe" equals "1", only series that already show data labels are updated.
                // Otherwise every series has its labels switched on before the position is set.
                if (!(getAll && !ser.HasDataLabels))
                {
                    ser.HasDataLabels = true;
                    // A failure while setting the position is swallowed, so the remaining series
                    // are still processed.
                    try
                    {
                        ser.DataLabels().Position = val;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            _state.AddCommandToHistory(99, _state.Cmd);
        }
    }
}
