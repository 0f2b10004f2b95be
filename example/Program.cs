/*
 * Configures two log4net loggers, the main one and the one named "VTool", each to a file given on
 * the command line, and writes a line to each. It then prints which conflicting processes are
 * running and deletes old matching logs.
 */
using System;
using log4net;

namespace ibt2
{
    public static class Program
    {
        // Usage: MAINLOG VTOOLLOG LOGDIR PATTERN DAYS
        public static void Main(string[] args)
        {
            ILog Log = LogManager.GetLogger(typeof(Program));
            Console.WriteLine(Common.ConfigLogger(Log, args[0]));
            Log.Info("example main log line");

            ILog VToolLog = LogManager.GetLogger(typeof(Program).Assembly, "VTool");
            Console.WriteLine(Common.ConfigVToolLogger(VToolLog, args[1]));
            VToolLog.Info("example VTool log line");

            Console.WriteLine(Common.checkAnyConflictProcessExist());

            // The cutoff is now minus DAYS whole days; with DAYS of 7, matching files in LOGDIR
            // last written more than a week ago are deleted.
            Common.CleanUpLogs(args[2], args[3], DateTime.Now - new TimeSpan(int.Parse(args[4]), 0, 0, 0, 0));
        }
    }
}
