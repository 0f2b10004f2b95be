using System;
using System.IO;
using System.Diagnostics;
using log4net;
using log4net.Core;
using log4net.Config;
using log4net.Repository;
using log4net.Appender;



namespace ibt2
{
    public static class Common
    {

        public static Boolean ConfigLogger(ILog Log, string logFileName)
        {
            // The configuration must be loaded before the appender lookup, or the named appender
            // is not found and false is returned.
            XmlConfigurator.Configure(new FileInfo("log4net.config"));

            return ChangeLogFileName(Log, "LogFileAppender", logFileName);
        }

        public static bool ConfigVToolLogger(ILog Log, string logFileName)
        {
            return ChangeLogFileName(Log, "VToolLogFileAppender", logFileName);
        }

        public static bool ChangeLogFileName(ILog Log, string AppenderName, string NewFilename)
        {
            // We are looking for a FileAppender named "AppenderName": this is to say, the current one is formerly defined one and we are dynamically defining new log output. 
            // Get a reference to the current repository object associated with my logger
            ILoggerRepository r = Log.Logger.Repository;

            // For each appender...

            foreach (IAppender a in r.GetAppenders())
            {
                // Only the first appender with this exact, case-sensitive name that is a
                // FileAppender is changed; any others keep their files.
                if (a.Name.CompareTo(AppenderName) == 0 && a is FileAppender)
                {
                    // FileAppender reads File only when options are activated, so the new path
                    // takes effect only after ActivateOptions below.
                    FileAppender fa = (FileAppender)a;

                    // Change it's output file exactly as you're already used to doing
                    fa.File = NewFilename;
                    // Force the appender to change file
                    fa.ActivateOptions();

                    return true;
                }
            }
            // False means no matching FileAppender exists in this repository, so logging continues
            // to its current target.
            return false;
        }

        /// <summary>
        /// 检查指定的冲突进程（不含当前进程）是否在运行。
        /// </summary>
        /// <returns>正在运行的冲突进程名，以", "分隔；没有则为空字符串。</returns>
        public static String checkAnyConflictProcessExist()
        {
            
            string[] conflictProcessName = new []{"wkswinproc", "vtoolexe", "UASTCManager"}; //获取进程黑名单，应该退出的进程列表。
            Process Me = Process.GetCurrentProcess();  
            Process[] _processList = Process.GetProcesses(); //所有进程列表。


            string conflictPNames = "";            
            foreach(Process _process in _processList)
                foreach (string pname in conflictProcessName)
                {
                    // The match is exact and case-sensitive, and our own Id is excluded so a copy
                    // of this tool named like an entry is not reported.
                    if (_process.ProcessName.Equals(pname) && _process.Id != Me.Id)
                    {
                        if (conflictPNames.Length > 0)
                            conflictPNames += ", ";
                        // Two running instances of one name give that name twice, e.g. "vtoolexe,
                        // vtoolexe".
                        conflictPNames += _process.ProcessName;
                    }
                } 
            return conflictPNames.Trim();
        }


        /// <summary>
        /// Delete files that were last modified before a certain time.
        ///　删除date时刻以前的全部匹配日志。
        /// </summary>
        /// <param name="logDirectory">Log目录。</param>
        /// <param name="logPattern">日志名格式；如一般的日志，名称如Logger_2011-03-11.dat，那么这个格式可以用"Logger_*.dat"表达。</param>
        /// <param name="date">时间点，最后修改时间早于该时间点的日志被删除。如两日之前的日志需要删除，那么可以使用(DateTime.Now - new TimeSpan(2, 0, 0, 0, 0))这种表达式。</param>
        public static void CleanUpLogs(string logDirectory, string logPattern, DateTime date)
        {
            // Only the top directory is searched, not subfolders.
            string[] logFiles = Directory.GetFiles(logDirectory, logPattern);
            foreach(string logFile in logFiles)
            {
                FileInfo fi = new System.IO.FileInfo(logFile);              
                // LastWriteTime is local time, so date should be local too; a file written exactly
                // at date is kept.
                if(fi.LastWriteTime < date)
                {
                    fi.Delete();
                }
            }
        }
    }

}
