/*
 * Writes timestamped text lines to per-purpose log files in a Log folder beside the executing
 * assembly. Each public Print method prefixes the message with the time of day and hands it to a
 * private writer, which picks a file suffix. The writer opens, appends and closes the file on
 * every call, and the file name carries day of month and hour, so a new file starts each hour.
 * Failures while writing are discarded, so logging never raises to the caller.
 */
using System;
using System.Linq;
using System.Reflection;
using System.IO;

namespace LogRelateTemp
{
    public class LogPrint
    {
        public LogPrint()
        {
            addLogF = new AddLog();
        }

        #region -05 单例模式
        private static readonly Object lockF = new Object();
        /// <summary>
        /// Created in the constructor; every Print method writes through it.
        /// </summary>
        LogPrint.AddLog addLogF = null;//写记录的对象 
        LogPrint logPrintF = null;

        /// <summary>
        /// Creates a LogPrint in this object's field on the first call and returns that same one
        /// afterwards.
        /// </summary>
        private LogPrint GetInstance()
        {
            if (logPrintF == null)
            {
                logPrintF = new LogPrint();
            }
            return logPrintF;
        }
        #endregion

        public void PrintRunLog(string message)//临时调试用
        {
            addLogF.executeWriteRunLog(generattePrintStr(message));
        }

        public  void Print_getIOstatusDicLog(string message)
        {
            addLogF.execute_getIOstatusDicLog(generattePrintStr(message));
        }

        public void Print_GetIOStatusLog(string message)
        {
            addLogF.execute_GetIOStatus(generattePrintStr(message));
        }

        public void Print_SetIOLog(string message)
        {
            addLogF.execute_SetIO(generattePrintStr(message));
        }
        public void Print_SetIOReverse(string message)
        {
            addLogF.execute_SetIOReverse(generattePrintStr(message));
        }

        /// <summary>
        /// The prefix is hours, minutes, seconds and milliseconds joined by colons, then eight
        /// spaces: 9:05:03.007 gives "09:05:03:007        ". No date is included, because the file
        /// name carries the day and hour.
        /// </summary>
        private string generattePrintStr(string message)
        {
            System.DateTime time = System.DateTime.Now;
            int ihour = time.Hour;

            int iMinute = time.Minute;
            int iSecond = time.Second;
            int iMillsec = time.Millisecond;
            string timestr = String.Format("{0:D2}", ihour) + ":" + String.Format("{0:D2}", iMinute) + ":"
                         + String.Format("{0:D2}", iSecond) + ":" + String.Format("{0:D3}", iMillsec) + "        ";

            return timestr + message;
        }

        private class AddLog
        {
            public AddLog() { }
            ~AddLog() { }

            public void executeWriteRunLog(String str)
            {
                writeLog("run.log", str);
            }

             internal void execute_getIOstatusDicLog(string str)
            {
                writeLog("getIOstatusDic.log",str);
            }

            internal void execute_GetIOStatus(string str)
            {
                writeLog("GetIOStatus.log", str);
            }

            internal void execute_SetIO(string str)
            {
                writeLog("SetIO.log", str);
            }

            internal void execute_SetIOReverse(string str)
            {
                writeLog("SetIOReverse.log", str);
            }

            /// <summary>
            /// The path is Log\ plus a two-digit day, an underscore, a two-digit hour and the
            /// suffix: day 7, hour 14 and run.log give 07_14run.log. The same name recurs on that
            /// day of every month, so entries are appended to an older file if it still exists.
            /// </summary>
            private void writeLog(string endStr,String message)
            {
                System.DateTime time = System.DateTime.Now;
                int iday = time.Day;
                int ihour = time.Hour;
                try
                {
                    string assemblyPath = Assembly.GetExecutingAssembly().Location;
                    string currentDir = Path.GetDirectoryName(assemblyPath);
                    string logpath = currentDir + "\\Log\\" + String.Format("{0:D2}", iday) + "_" + String.Format("{0:D2}", ihour) + endStr;
                    if (!Directory.Exists(currentDir + "\\Log")) new DirectoryInfo(currentDir + "\\Log").Create();//如果日志目不存在则创建.
                    FileStream fs = null;
                    if (!File.Exists(logpath)) fs = new FileStream(logpath, FileMode.Create, FileAccess.Write);
                    else fs = new FileStream(logpath, FileMode.Append, FileAccess.Write);
                    File.SetAttributes(logpath, FileAttributes.Normal);

                    StreamWriter m_streamWriter = new StreamWriter(fs);
                    m_streamWriter.WriteLine(message);
                    // Closing after each line releases the file before the next call opens it
                    // again.
                    m_streamWriter.Close(); fs.Close(); m_streamWriter = null; fs = null;
                }
                catch
                {

                }
            }
        }
    }
}
