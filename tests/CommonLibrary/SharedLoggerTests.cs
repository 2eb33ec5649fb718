/*
 * Checks that logged errors reach the shared log file with their type, message, inner message and
 * category. It also checks that writing about 800 KB makes the log roll over at 100 KB and keep
 * five archives.
 */
using System;
using System.IO;
using System.Linq;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using NLog;
using Xunit;

namespace Tests.CommonLibrary
{
    public class SharedLoggerTests
    {
        [Fact]
        public void Errors_go_to_the_shared_log_which_rolls_at_100_KB_keeping_5_archives()
        {
            // The logs folder lies under the user's local application data, which the test run's sandbox points at a temp folder.
            _ = Tests.Updater.UpdaterSandbox.Root;
            string logPath = SharedLogger.Instance.LogPath, folder = Path.GetDirectoryName(Path.GetFullPath(logPath));

            LogManager.GetLogger("test").LogExceptionTrace(new InvalidOperationException("disk full", new IOException("sector 7")));
            string text = File.ReadAllText(logPath);
            Assert.Contains("ErrorType System.InvalidOperationException, ErrorMessage: disk full", text);
            Assert.Contains("InnerErrorMessage: sector 7", text);
            Assert.Contains("Category: Error", text);

            string line = new string('x', 1000);
            // 800 lines of 1000 characters each come to about 800 KB, several times the limit,
            // forcing repeated rollovers.
            for (int i = 0; i < 800; i++) SharedLogger.Instance.WriteError(line);
            Assert.True(new FileInfo(logPath).Length <= 100 * 1024);
            var archives = Directory.GetFiles(folder, "SD_Shared.*.log");
            // Archives match SD_Shared.*.log in the log's folder; after many rollovers exactly
            // five remain.
            Assert.Equal(5, archives.Length);
            Assert.Contains(archives, f => File.ReadAllText(f).Contains("Stack - Tests.CommonLibrary.SharedLoggerTests"));
        }
    }
}
