/*
 * Times a section of code with a Stopwatch. While timing, it pins the process to one processor and
 * raises process and thread priority. Start saves the current affinity and priorities and starts
 * timing. Stop decrements Total and, once Total is zero or below, stops the watch, writes the
 * elapsed milliseconds to debug output and restores the saved settings. Total therefore counts how
 * many Stop calls end a run; with the default 0, the first Stop ends it.
 */
using System;
using System.Diagnostics;
using System.Threading;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;

namespace BRINENOR.EngineComponents.Configurations.Application.Business
{
    public class PerformanceCount
    {
        static Logger logger = LogManager.GetCurrentClassLogger();

        Stopwatch stopwatch;
        long seed;
        
        int processorNumber;
        IntPtr oldProcessor;
        ProcessPriorityClass oldProcessPriority;
        ThreadPriority oldThreadPriority;
        
        public PerformanceCount()
        {
            this.stopwatch = new Stopwatch();
        }
        
        public int Total { get; set; }

        public void Start()
        {
            this.Init();
            this.stopwatch.Reset();
            this.stopwatch.Start();
        }

        public void Stop()
        {
            this.Total--;
            // For example, Total = 3 makes the first two Stop calls return early and the third one
            // finish.
            if (this.Total > 0) return;
            this.stopwatch.Stop();
            this.WriteElapsedTime();
            this.Dispose();
        }

        private void WriteElapsedTime()
        {
            System.Diagnostics.Debug.WriteLine("Milis: " + this.stopwatch.ElapsedMilliseconds);
        }

        private void Init()
        {
            this.seed = Environment.TickCount;

            try
            {
                this.oldProcessor = System.Diagnostics.Process.GetCurrentProcess().ProcessorAffinity;
                this.oldProcessPriority = System.Diagnostics.Process.GetCurrentProcess().PriorityClass;
                this.oldThreadPriority = System.Threading.Thread.CurrentThread.Priority;

                // This is the log base 2 of mask+1, rounded. A mask of 0xF (four processors) gives
                // 4, and a mask of 1 gives 1.
                this.processorNumber =
                    Convert.ToInt32(Math.Log10((this.oldProcessor.ToInt32() + 1))/Math.Log10(2));

                // More than one processor pins the process to the second one (mask 2); otherwise
                // it is pinned to the first (mask 1).
                System.Diagnostics.Process.GetCurrentProcess().ProcessorAffinity =
                    this.processorNumber > 1 ? new IntPtr(2) : new IntPtr(1);
                System.Diagnostics.Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.High;
                System.Threading.Thread.CurrentThread.Priority = ThreadPriority.Highest;
            }
            catch (Exception exception)
            {
                logger.LogExceptionTrace(exception);
            }
        }

        /// <summary>
        /// Puts back the affinity and priorities captured in Init. Failures are logged rather than
        /// thrown.
        /// </summary>
        private void Dispose()
        {
            try
            {
                System.Diagnostics.Process.GetCurrentProcess().ProcessorAffinity = this.oldProcessor;
                System.Diagnostics.Process.GetCurrentProcess().PriorityClass = this.oldProcessPriority;
                System.Threading.Thread.CurrentThread.Priority = this.oldThreadPriority;
            }
            catch (Exception exception)
            {
                logger.LogExceptionTrace(exception);
            }
        }
    }
}
