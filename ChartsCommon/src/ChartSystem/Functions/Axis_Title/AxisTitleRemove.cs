using System;
using ChartsCommon.Classes;
using Microsoft.Office.Core;

namespace ChartsCommon.ChartSystem.Functions.Axis_Title
{
    /// <summary>
    /// Эта функция удаляет/скрывает заголовок оси графика.
    /// </summary>
    public class AxisTitleRemove : ICFunction
    {
        readonly CHState _state;//ссылка на объект состояния чарта

        public AxisTitleRemove(CHState state)
        {
            _state = state;
        }

        public void InvokeFun()
        {
            //считываем нужные нам параметры
            var prm = _state.Cmd.Attribute("val") == null ? null : _state.Cmd.Attribute("val").Value;
            if (prm == null) return;
            // The value must contain a comma, otherwise sp[1] throws.
            var sp = prm.Split(',');//параметры должны быть в таком виде [primary;secondary],[x;y]
            //находим ось по нужным параметрам [xlPrimary;xlSecondary],[xlCategory;xlValue]
            var axisGrp = sp[0].Equals("primary", StringComparison.OrdinalIgnoreCase)
                              ? XlAxisGroup.xlPrimary
                              : XlAxisGroup.xlSecondary;
            // Any first part other than "primary" selects the secondary group, and any second part
            // other than "x" selects the value axis.
            var axisType = sp[1].Equals("x", StringComparison.OrdinalIgnoreCase) ? XlAxisType.xlCategory : XlAxisType.xlValue;
            //находим ось графика
            dynamic axis = null;
            // Any lookup failure counts as a missing axis, so nothing is marked or recorded.
            try
            {
                axis = _state.ActiveChart.Chart.Axes(axisType, axisGrp);
            }
            catch
            {
            }
            if (axis == null) return; //если ось не найдена - нечего менять
            axis.HasTitle = false;
            //в зависимости от выполненной операции обновляем элементы командного дерева и историю
            _state.Cmd.SetAttributeValue("DlSv", 1);
            // History slot per axis: 2 primary category, 3 primary value, 4 secondary category, 5
            // secondary value.
            if (axisGrp == XlAxisGroup.xlPrimary && axisType == XlAxisType.xlCategory)              _state.AddCommandToHistory(2, _state.Cmd);
            else if (axisGrp == XlAxisGroup.xlPrimary)                                              _state.AddCommandToHistory(3, _state.Cmd);
            else if (axisType == XlAxisType.xlCategory)                                             _state.AddCommandToHistory(4, _state.Cmd);
            else                                                                                    _state.AddCommandToHistory(5, _state.Cmd);
        }
    }
    
}
