/*
 * Runs one session of chart commands against the active chart. PreLaunch builds a fresh CHState
 * with temp folder paths, the wrapped active chart and its ChartInfo parsed from the alt text.
 * HandleCase is then called for each command: it loads the command into State and dispatches on
 * its case attribute through FunctionMap. PostLaunch releases the chart and deletes the temp
 * folder. It then writes ChartInfo back to the alt text and replays the recorded function history,
 * running again whenever a replayed function asks for a Big refresh. The calls must come in the
 * order PreLaunch, HandleCase, PostLaunch, because PostLaunch sets State to null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using ChartsCommon.ChartSystem.Chart;
using ChartsCommon.ChartSystem.Functions.Axis_Title;
using ChartsCommon.ChartSystem.Functions.ChartTitle;
using ChartsCommon.ChartSystem.Functions.DataLabels;
using ChartsCommon.ChartSystem.Functions.Font;
using ChartsCommon.ChartSystem.Functions.Legend;
using ChartsCommon.ChartSystem.Functions.Template;
using ChartsCommon.ChartSystem.Helpers;
using ChartsCommon.Classes;
using ChartsCommon.Enum;
using CommonLib;
using CommonLib.Interfaces;
using Microsoft.CSharp;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Excel;
using Microsoft.Office.Tools.Word;

namespace ChartsCommon.RentaVan
{
    public class CcCaseHandling : ICaseHandling
    {
        public readonly Init Init;
        public CHState State { get; private set; }
        /// <summary>
        /// Case names are matched ignoring case. Every call builds a new function object bound to
        /// the current State. The create, apply and create_apply cases all map to the same type.
        /// </summary>
        public Dictionary<string, Func<CHState, ChartsCommon.ChartSystem.Functions.ICFunction>> FunctionMap = new Dictionary<string, Func<CHState, ChartsCommon.ChartSystem.Functions.ICFunction>>(StringComparer.OrdinalIgnoreCase)
        {
            {"chart_title_pos", state => new ChartTitlePos(state)},
            {"chart_title_remove", state => new ChartTitleRemove(state)},
            {"legend_pos", state => new LegendPos(state)},
            {"legend_remove", state => new LegendRemove(state)},
            {"datalabels_pos", state => new DataLabelsPos(state)},
            {"datalabels_remove", state => new DataLabelsRemove(state)},
            {"axis_title_pos", state => new AxisTitlePos(state)},
            {"axis_title_remove", state => new AxisTitleRemove(state)},
            {"font_size_all", state => new FontSize(state, FontItem.All)},
            {"save", state => new Save(state)},
            {"create", state => new CreateOrApply(state)},
            {"apply", state => new CreateOrApply(state)},
            {"create_apply", state => new CreateOrApply(state)},
            {"copy_fill", state => new CopyFill(state)},
            {"copy_from", state => new CopyFrom(state)},
            {"value", state => new SetValue(state)},
            {"reapply", state => new Reapply(state)}
        };

        public CcCaseHandling(Init init)
        {
            this.Init = init;
        }

        public void PreLaunch(XElement elem, string use)
        {
            State = new CHState(this);
            // The folder is unpack directory/temp name, with "work" and "temp" subfolders for the
            // chart.
            var tempFolderPath = Path.Combine(Entry.GetUnpackDirectory, Entry.GetTempName);
            var workPath = Path.Combine(tempFolderPath, "work");
            var tempPath = Path.Combine(tempFolderPath, "temp");
            State.TempFolderPath = tempFolderPath;
            State.ActiveChart = new ExistingChart(new ActiveChart(this).Get(), workPath, tempPath);
            State.IsRefresh = RefreshType.None;
            // ChartInfo is set only when there is an active chart; if parsing gives null, an empty
            // ChartInfo is used.
            if (State.ActiveChart.Chart != null)
            {
                var xml = State.ActiveChart.AltText;
                var info = ChartInfo.ParseString(xml);
                State.ChartInfo = info;
                if(State.ChartInfo == null) State.ChartInfo = new ChartInfo();
            }
        }

        public void HandleCase(XElement cmd, string infotag, ref string prev, string next)
        {
            // A copy of the command is stored, so functions can change State.Cmd without affecting
            // the caller's element.
            State.Cmd = new XElement(cmd);
            State.Infotag = infotag;
            State.Previous = prev;
            State.Next = next;

            // The command must have a case attribute; an unknown case is logged and skipped, and
            // nothing is thrown.
            string value = cmd.Attribute("case").Value;
            if (FunctionMap.ContainsKey(value))
                FunctionMap[value](State).InvokeFun(); 
            else 
                Log.Append(Log.CONF_MISTAKE, "No case found for function: '" + value + "', continued...");

            // A function can rewrite State.Previous, and that new value flows back to the caller
            // through the ref argument.
            prev = State.Previous;
        }

        public void PostLaunch()
        {
            // Releases the chart before its temp folder is removed recursively.
            State.ActiveChart.Deallocate();

            if (Directory.Exists(State.TempFolderPath)) Directory.Delete(State.TempFolderPath, true);

            if (State.ActiveChart.Chart != null)
            {
                var info = State.ChartInfo ?? new ChartInfo();
                State.ActiveChart.AltText = info.GetAsXml();

                // History entries are sorted by ascending key and replayed in that order with an
                // empty infotag, "_" as previous and "-" as next.
                var functionHistoryASList = info.FunctionHistory.ToList();
                functionHistoryASList.Sort((pair, valuePair) => pair.Key.CompareTo(valuePair.Key));
                var infotag = string.Empty;
                var temp = "_";
                // Raising None to Small marks this pass as a replay; only a function that sets Big
                // causes another pass.
                if (State.IsRefresh == RefreshType.None) State.IsRefresh = RefreshType.Small;
                foreach (var pair in functionHistoryASList)
                {
                    HandleCase(pair.Value, infotag, ref temp, "-");
                }

                if (State.IsRefresh == RefreshType.Big)
                {
                    // Reset before recursing, so the next pass starts at None and is raised to
                    // Small again. Each nested call also sets State to null when it finishes.
                    State.IsRefresh = RefreshType.None;
                    PostLaunch();
                }
            }

            State = null;
        }
    }
}
