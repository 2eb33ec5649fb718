/*
 * Wraps a live chart object so its template can be exported and unpacked into a working folder.
 * Allocate saves the chart as a template in the temp folder, unpacks it into the work folder, then
 * deletes the template file. Deallocate or Dispose deletes both folders only if Allocate got past
 * its null check. AltText reads or writes the chart's alternative text, falling back to its parent
 * if the chart itself throws.
 */
using System;
using System.IO;

using ChartsCommon.ChartSystem;
using ChartsCommon.ChartSystem.Helpers;

namespace ChartsCommon.ChartSystem.Chart
{
    public class ExistingChart : IAllocatable, IDisposable
    {
        public string CRTXNAME { get { return "new.crtx"; } }

        public string WorkDir { get; set; }
        public string TempDir { get; set; }

        /// <summary>
        /// Members are resolved at runtime, so a member the object lacks throws only when it is
        /// used; AltText relies on catching that.
        /// </summary>
        public dynamic Chart { get; set; }

        // ctor
        public ExistingChart(object chart, string workDir, string tempDir)
        {
            Chart = chart;

            WorkDir = workDir;
            TempDir = tempDir;

            WasUsed = false;
        }

        #region IAllocatable Members

        private bool WasUsed { get; set; }
        /// <summary>
        /// A second call before Deallocate does nothing, and a null chart throws before any folder
        /// is created.
        /// </summary>
        public void Allocate()
        {
            if (WasUsed == false)
            {
                if (Chart == null)
                    throw new NullReferenceException("Cannot allocate null chart");

                // This is set before the folders are made, so if a later step throws, Deallocate
                // still deletes both folders.
                WasUsed = true;                

                // create the working folder
                Directory.CreateDirectory(WorkDir);
                Directory.CreateDirectory(TempDir);

                var crtx = Path.Combine(TempDir, CRTXNAME);
                Chart.SaveChartTemplate(crtx);
                TemplatePacker.Unpack(crtx, WorkDir);
                File.Delete(crtx);
            }
        }
        public void Deallocate()
        {
            if (WasUsed == true)
            {
                // delete the folders and all their contents
                Directory.Delete(WorkDir, true);
                Directory.Delete(TempDir, true);
            }

            // Resetting here lets a later Allocate export and unpack the template again.
            WasUsed = false;
        }
        public void Dispose()
        {
            Deallocate();
        }

        #endregion



        
        #region Public Properties

        public string AltText
        {
            get
            {
                try
                {
                    return Chart.AlternativeText;
                }
                catch
                {
                    // For Excel the fallback goes through Parent.ShapeRange; other app types use
                    // Parent directly.
                    if (Init.Get.AppType == Enum.AppDefinition.Excel)
                        return Chart.Parent.ShapeRange.AlternativeText;
                    else
                        return Chart.Parent.AlternativeText;
                }
            }
            set
            {
                try
                {
                    Chart.AlternativeText = value;
                }
                catch
                {
                    if (Init.Get.AppType == Enum.AppDefinition.Excel)
                        Chart.Parent.ShapeRange.AlternativeText = value;
                    else
                        Chart.Parent.AlternativeText = value;
                }
            }
        }

        #endregion
    }
}
