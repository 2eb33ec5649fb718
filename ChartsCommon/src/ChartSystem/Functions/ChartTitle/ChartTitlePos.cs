using System;
using ChartsCommon.Classes;
using Microsoft.Office.Core;

namespace ChartsCommon.ChartSystem.Functions.ChartTitle
{
    // Устанавливает позицию заголовка диаграммы
    public class ChartTitlePos : ICFunction
    {
        private CHState _state;

        // Конструктор
        public ChartTitlePos(CHState state)
        {
            _state = state;
        }

        // Основная процедура
        public void InvokeFun()
        {
            var val = _state.Cmd.Attribute("val") == null ? null : _state.Cmd.Attribute("val").Value;
            if (val == null) return;

            var vals = val.Split(',');

            // Отобразить название диаграммы
            dynamic ch = _state.ActiveChart.Chart;
            // On a replayed command (IsRe is "1"), a chart without a title is left alone rather
            // than given one.
            if ((_state.Cmd.Attribute("IsRe") != null && _state.Cmd.Attribute("IsRe").Value == "1") && !ch.HasTitle) return;

            ch.HasTitle = true;
            ch.ChartTitle.IncludeInLayout = true;
            // The automatic position is set first so the chart lays the title out and gives it a
            // width; the Left values below then move it sideways.
            ch.ChartTitle.Position = XlChartElementPosition.xlChartElementPositionAutomatic; 
            switch (vals[0])
            {
                case "plot":
                    // The value must hold two comma-separated parts.
                    switch (vals[1])
                    {
                        // Расположить по горизонтали относительно области построения слева
                        case "left": ch.ChartTitle.Left = ch.PlotArea.Left; break;
                        // Расположить по горизонтали относительно области построения, по ее правому краю
                        case "right": ch.ChartTitle.Left = ch.PlotArea.Left + ch.PlotArea.Width - ch.ChartTitle.Width; break;
                        // Остальные варианты, относительно центра области построения
                        default: ch.ChartTitle.Left = ch.PlotArea.Left + ch.PlotArea.Width / 2 - ch.ChartTitle.Width / 2; break;
                    }
                    break;
                default:
                    switch (vals[1])
                    {
                        // Расположить по горизонтали относительно области диаграммы, по левому краю
                        case "left": ch.ChartTitle.Left = 0; break;
                        // Расположить по горизонтали относительно области диаграммы, по правому краю
                        case "right": ch.ChartTitle.Left = ch.ChartArea.Width - ch.ChartTitle.Width; break;
                        // Any other value keeps the automatic position.
                        default: break;
                    }
                    break;
            }
            
            _state.AddCommandToHistory(0, _state.Cmd);
        }
    }
}
