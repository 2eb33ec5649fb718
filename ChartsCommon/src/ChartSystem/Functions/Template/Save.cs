/*
 * Saves the active chart as a reusable template folder. InvokeFun adds one dialog control for each
 * recognised command element and queues a collector action for each. Only after the user accepts
 * do the collectors run, filling the save path, data sheet, size mode and config lines.
 * UnpackCurrentToPath then cleans the chart's ChartInfo history, copies its work directory to the
 * target and writes config.xml, plus data.xml and alt.xml when they have content; SaveCurrent
 * reports the outcome.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using ChartsCommon.Classes;
using ChartsCommon.Classes.Sample;
using ChartsCommon.GUI;
using ChartsCommon.GUI.UserControls;
using ChartsCommon.ChartSystem.Helpers;
using CommonLib;
using Microsoft.Office.Core;

namespace ChartsCommon.ChartSystem.Functions.Template {
    public class Save : ICFunction {
        private readonly CHState _state;

        public Save(CHState state) {
            _state = state;
        }

        /// <summary>
        /// Returns at once when the active chart has no chart object, so no dialog is shown.
        /// </summary>
        public void InvokeFun() {
            dynamic chart = _state.ActiveChart.Chart;
            if (chart == null) return;

            // The buttons' DialogResult values decide what ShowDialog returns; only Yes leads to a
            // save.
            Button acceptButton = new Button { Text = "accept", DialogResult = DialogResult.Yes };
            Button declineButton = new Button { Text = "decline", DialogResult = DialogResult.No };

            AdvancedSaveDialog dialog = new AdvancedSaveDialog("derp title", 600, Init.Get.GetWinIntPtr, acceptButton, declineButton);

            String dataSheet = null;
            String savePath = null;
            var configFile = new List<string>();
            int typeOfSave = 1;// Keep existing charts as default

            // Collector actions run in element order after the dialog closes, so a later one
            // overwrites shared variables such as savePath.
            var functions = new List<Action>();

            foreach (XElement res in _state.Cmd.Elements()) {
                // Elements without a type attribute are skipped; type is matched after ToLower,
                // and unknown types add nothing.
                if (res.Attribute(@"type") == null) continue;
                string type = res.Attribute(@"type").Value.ToLower();
                switch (type) {
                    case "saveforapplication":
                        {
                            var appchooser = new ApplicationChooser();
                            dialog.AddControl(appchooser, false);
                            // Values are read inside the action rather than now, so they reflect
                            // what the user entered before accepting.
                            functions.Add(() => {
                                var values = appchooser.GetValueList();
                                configFile.AddRange(values);
                            });
                            break;
                        }
                    case "choosedata":
                        {
                            // A single offered choice pairs a translated label with sample table
                            // text; the string GetDataSelected later returns is written to
                            // data.xml when it is not blank.
                            var values = new List<Tuple<string, string>>
                                             {
                                                 new Tuple<string, string>
                                                     (LanguageHandling.Translate("cc_data_pie"),
                                                      ";Serie1;Serie2;Serie3\nValues;2;2;2")
                                             };
                            var datachooser = new DataChooser(values);
                            dialog.AddControl(datachooser, false);
                            functions.Add(() => dataSheet = datachooser.GetDataSelected());
                            break;
                        }
                    case "selecttarget":
                        {
                            var selecttarget = new SelectTarget();
                            dialog.AddControl(selecttarget, false);
                            functions.Add(() => {
                                savePath = selecttarget.GetPath();
                            });
                            break;
                        }
                    case "simpletarget":
                        {
                            var simpletarget = new SimpleSelectTarget();
                            dialog.AddControl(simpletarget, false);
                            functions.Add(() => {
                                // The path joins FileHandling.UserContent and the chosen name with
                                // a backslash, e.g. name "Pie" gives UserContent\Pie.
                                savePath = FileHandling.UserContent + '\\' + simpletarget.GetSaveName();
                            });
                            break;
                        }
                    case "sizechooser":
                        {
                            // Each entry is a label, a size code and a help text; codes 0 and 1
                            // are the ones the switch after the dialog turns into config lines.
                            var values = new List<Tuple<string, int, string>>
                                             {
                                                 new Tuple<string, int, string>
                                                     (LanguageHandling.Translate("cc_size_overwrite"), 0,
                                                      LanguageHandling.Translate("cc_about_size_overwrite")),
                                                 new Tuple<string, int, string>
                                                     (LanguageHandling.Translate("cc_size_keepexist"), 1,
                                                      LanguageHandling.Translate("cc_about_size_keepexist"))
                                             };
                            var sizechooser = new SizeChooser(values);
                            dialog.AddControl(sizechooser, false);
                            functions.Add(() => typeOfSave = sizechooser.GetSelection());
                            break;
                        }
                    case "customlabel":
                        {
                            // A customlabel lacking either title or labelname is skipped by
                            // continue, so no control is added for it.
                            if (res.Attribute(@"title") == null || res.Attribute(@"labelname") == null) continue;
                            var title = res.Attribute(@"title").Value;
                            var argumentName = res.Attribute(@"labelname").Value;
                            var customLabel = new CustomLabel(LanguageHandling.Translate(title));
                            dialog.AddControl(customLabel, false);
                            functions.Add(() => {
                                // Blank input adds no line; labelname "legend" with the text "Q1"
                                // adds "legend=Q1".
                                if (!String.IsNullOrWhiteSpace(customLabel.GetLabel())) configFile.Add(argumentName + '=' + customLabel.GetLabel());
                            });
                            break;
                        }
                }
            }

            try {
                // ShowDialog blocks until the user answers; any exception here or in the
                // collectors is logged, and the dialog is disposed either way.
                var result = dialog.ShowDialog();

                if (result == DialogResult.Yes) {
                    foreach (Action function in functions) {
                        function();
                    }
                    // Codes other than 0 and 1 add no size line.
                    switch (typeOfSave) {
                        case 1:
                            configFile.Add(@"size=keepexist");
                            break;
                        case 0:
                            configFile.Add(@"size=overwrite");
                            break;
                    }
                    // SaveCurrent catches its own exceptions, so the outer catch only sees dialog
                    // or collector errors.
                    SaveCurrent(savePath, configFile, dataSheet);
                }
            } catch (Exception e) {
                Log.Append(Log.EX_UNEXPECTED, @"Save failed with exception - " + e.Message);
            } finally {
                dialog.Dispose();
            }
        }

        /// <summary>
        /// Shows a translated success box when unpacking completes. Otherwise it shows a failure
        /// box and logs a handled entry with the path and stack trace; it does not rethrow.
        /// </summary>
        public void SaveCurrent(string savePath, List<string> configFile, String dataSheet) {
            try {
                UnpackCurrentToPath(savePath, configFile, dataSheet);
                MessageBox.Show(LanguageHandling.Translate(@"cc_dialog_text_savesucces"),
                                LanguageHandling.Translate(@"cc_dialog_title_savesucces"), MessageBoxButtons.OK);
            } catch (Exception e) {
                MessageBox.Show(LanguageHandling.Translate(@"cc_dialog_text_savefailed"),
                                LanguageHandling.Translate(@"cc_dialog_title_savefailed"), MessageBoxButtons.OK);
                Log.Append(Log.EX_HANDLED,
                           @"Saving chart template failed with message: " + e.Message + "\n Path was: " + savePath +
                           "\nStack trace: " + e.StackTrace);
            }
        }

        /// <summary>
        /// Builds the template folder at path. The alt text ChartInfo is cleaned, the folder is
        /// replaced by a copy of the work directory, and the chart's size is appended to the config
        /// lines before they are written.
        /// </summary>
        internal void UnpackCurrentToPath(string path, List<string> configFile, String dataSheet) {
            dynamic chart = _state.ActiveChart.Chart;
            string xml = _state.ActiveChart.AltText;
            var cinfo = ChartInfo.ParseString(xml);
            // An existing ChartInfo loses history keys -1 and -2, entries marked DlSv=1 and its
            // UsedPath; when the alt text yields no ChartInfo a new one is used.
            if (cinfo != null) {
                if (cinfo.FunctionHistory.ContainsKey(-1)) {
                    cinfo.FunctionHistory.Remove(-1);
                }
                if (cinfo.FunctionHistory.ContainsKey(-2)) {
                    cinfo.FunctionHistory.Remove(-2);
                }
                this.RemoveRemovals(cinfo.FunctionHistory);
                
                cinfo.UsedPath = string.Empty;
            } else {
                cinfo = new ChartInfo();
            }
            // ChartType comes back through dynamic, so it is cast to int before being converted to
            // the XlChartType enum.
            var chartType = (int)chart.ChartType;
            cinfo.SetChartType((XlChartType)chartType);
            xml = cinfo.GetAsXml();

            // An existing folder at path is deleted with all its contents, so the copy is not
            // mixed with older files.
            if (Directory.Exists(path)) Directory.Delete(path, true);
            _state.ActiveChart.Allocate();
            FileCopy.Copy(_state.ActiveChart.WorkDir, path);
            // Size is taken from the chart's parent object and written with invariant culture, so
            // 480.5 is "480.5" on any locale.
            var width = (float)chart.Parent.Width;
            var height = (float)chart.Parent.Height;
            configFile.Add("width=" + width.ToString(CultureInfo.InvariantCulture));
            configFile.Add("height=" + height.ToString(CultureInfo.InvariantCulture));

            var bindArgs = new StringBuilder();
            // Each config line ends in CRLF; e.g. legend=Q1, size=keepexist, width=480 and
            // height=288 become four CRLF-terminated lines in config.xml.
            foreach (string s in configFile) {
                bindArgs.Append(s);
                bindArgs.Append("\r\n");
            }
            File.WriteAllText(Path.Combine(path, "config.xml"), bindArgs.ToString());
            if (!String.IsNullOrWhiteSpace(dataSheet)) File.WriteAllText(Path.Combine(path, "data.xml"), dataSheet);
            if (!String.IsNullOrWhiteSpace(xml)) File.WriteAllText(Path.Combine(path, "alt.xml"), xml);

            _state.ActiveChart.Deallocate();
        }

        /// <summary>
        /// Removes history entries whose DlSv attribute parses to 1; values such as "0" or
        /// non-numeric text are kept.
        /// </summary>
        private void RemoveRemovals(SerializableDictionary<int, XElement> functionHistory) {
            var ints = new List<int>();
            // Keys are gathered first and removed afterwards, so the dictionary is not modified
            // during its own enumeration.
            foreach (var k in functionHistory) {
                var value = k.Value;
                if (value.Attribute("DlSv") != null) {
                    int rdSet;
                    if (int.TryParse(value.Attribute("DlSv").Value, out rdSet) && rdSet == 1) {
                        ints.Add(k.Key);
                    }
                }
            }
            ints.Sort(new Comparison<int>((i, i1) => i - i1));
            for (int i = 0; i < ints.Count; i++) {
                functionHistory.Remove(ints[i]);
            }
        }
    }
}
