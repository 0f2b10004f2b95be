/*
 * xUnit tests of Common covering three areas: logging to a chosen file, finding running
 * conflicting processes by executable name, and deleting pattern-matched logs older than a date.
 * Each test works in fresh, uniquely named temporary files or directories.
 */
using System;
using System.Diagnostics;
using System.IO;
using log4net;
using Xunit;

namespace ibt2
{
    // log4net's configuration is process-wide, so the log tests stay in one class and run in turn.
    public class LoggerTests
    {
        [Fact]
        public void ConfigLoggerSendsTheMainLogToTheGivenFile()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".log");
            ILog log = LogManager.GetLogger(typeof(LoggerTests));

            Assert.True(Common.ConfigLogger(log, file));
            log.Info("main line");

            Assert.Contains("main line", File.ReadAllText(file));
        }

        [Fact]
        public void ConfigVToolLoggerSendsTheVToolLogToTheGivenFile()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".log");
            // The main logger is configured first, to its own file, in the same order Program uses
            // before setting up VTool.
            Common.ConfigLogger(LogManager.GetLogger(typeof(LoggerTests)), file + ".main");
            ILog vtool = LogManager.GetLogger(typeof(LoggerTests).Assembly, "VTool");

            Assert.True(Common.ConfigVToolLogger(vtool, file));
            vtool.Info("vtool line");

            Assert.Contains("vtool line", File.ReadAllText(file));
            // ChangeLogFileName returns false when the logger has no appender of the given name.
            Assert.False(Common.ChangeLogFileName(vtool, "NoSuchAppender", file));
        }
    }

    public class ProcessTests
    {
        [Fact]
        public void ConflictingProcessesAreNamedWhileTheyRun()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            string exe = Path.Combine(dir, "vtoolexe");
            // A link named vtoolexe to /bin/sleep gives two harmless processes that name; this
            // needs a Unix-like system with /bin/sleep.
            File.CreateSymbolicLink(exe, "/bin/sleep");
            Process first = Process.Start(exe, "60");
            Process second = Process.Start(exe, "60");
            try
            {
                // One name per running process, joined by a comma and a space.
                Assert.Equal("vtoolexe, vtoolexe", Common.checkAnyConflictProcessExist());
            }
            finally
            {
                first.Kill();
                second.Kill();
                // Waiting for exit keeps the check below from still seeing the killed processes.
                first.WaitForExit();
                second.WaitForExit();
            }
            // With no conflicting process running, the result is an empty string.
            Assert.Equal("", Common.checkAnyConflictProcessExist());
        }
    }

    public class CleanUpTests
    {
        [Fact]
        public void OnlyMatchingLogsWrittenBeforeTheDateAreDeleted()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            DateTime old = DateTime.Now.AddDays(-3);
            string oldLog = Path.Combine(dir, "Logger_1.dat");
            string newLog = Path.Combine(dir, "Logger_2.dat");
            string oldOther = Path.Combine(dir, "other.dat");
            foreach (string f in new[] { oldLog, newLog, oldOther })
                File.WriteAllText(f, "x");
            File.SetLastWriteTime(oldLog, old);
            File.SetLastWriteTime(oldOther, old);

            // The cutoff is two days ago and the old files are three days old, so only
            // Logger_1.dat goes; Logger_2.dat is too new and other.dat fails the pattern.
            Common.CleanUpLogs(dir, "Logger_*.dat", DateTime.Now.AddDays(-2));

            Assert.False(File.Exists(oldLog));
            Assert.True(File.Exists(newLog));
            Assert.True(File.Exists(oldOther));
        }
    }
}
