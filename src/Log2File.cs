/*
 * Appends timestamped lines to a text log whose path is built from settings each time it is read.
 * The path combines an output directory (the configured one if it exists, otherwise the
 * executable's folder), a base name, today's date and, in hourly mode, the start hour of the
 * current block. Each Log call checks the Active setting, formats the text with Line and appends
 * it, and swallows any format or file error.
 */
using System;
using System.IO;

namespace ValraLin.FrameWork
{
    public class Log2File
    {
        private static string logfilename = "";
        public static string LogFileName
        {
            get
            {
                if (string.IsNullOrEmpty(logfilename))
                {
                    // Limits the block size to 1..12 hours, so 0 or a negative value becomes 1 and
                    // 24 becomes 12.
                    int hourblock = ValraLin.FrameWork.Properties.Settings.Default.Log_FileHour;
                    if (hourblock > 12) hourblock = 12;
                    else if (hourblock < 1) hourblock = 1;

                    DateTime date = DateTime.Now.Date;
                    // Rounds down to the start of the block. For example, with a block of 3 at
                    // 14:xx, 14/3 = 4 and 4*3 = 12, so the name ends in "H12".
                    int hour = DateTime.Now.Hour / hourblock * hourblock;

                    // The first command-line argument is the program's own path; its folder is the
                    // default log directory.
                    string logpath = Path.GetDirectoryName(Environment.GetCommandLineArgs()[0]);
                    if (!string.IsNullOrEmpty(ValraLin.FrameWork.Properties.Settings.Default.Log_OutputDir) &&
                        Directory.Exists(ValraLin.FrameWork.Properties.Settings.Default.Log_OutputDir))
                        logpath = ValraLin.FrameWork.Properties.Settings.Default.Log_OutputDir;

                    string filename = Path.GetFileNameWithoutExtension(Environment.GetCommandLineArgs()[0]);
                    if (!string.IsNullOrEmpty(ValraLin.FrameWork.Properties.Settings.Default.Log_OutputFileName))
                        filename = ValraLin.FrameWork.Properties.Settings.Default.Log_OutputFileName;
                    //full
                    if (ValraLin.FrameWork.Properties.Settings.Default.Log_FileHour == 0)
                    {
                        return Path.Combine(logpath, string.Format("{0}_{1:yyyy}_{1:MM}_{1:dd}.log", filename, date, hour));
                    }
                        //uur-deel
                    else
                    {
                        return Path.Combine(logpath, string.Format("{0}_{1:yyyy}_{1:MM}_{1:dd}H{2}.log", filename, date, hour));
                    }
                }
                return logfilename;
            }
        }

        public static bool Actief
        {
            get { return ValraLin.FrameWork.Properties.Settings.Default.Log_Active; }
        }

        public static string Line(string textregel)
        {
            // Builds the culture's short date, then the time to the millisecond in brackets, then
            // ">> " and the text, ending with a newline so that appended lines stay separate.
            return string.Format("{1:d} [{1:HH}:{1:mm}:{1:ss}.{1:fff}] >> {2}{0}",Environment.NewLine, DateTime.Now, textregel);
        }

        public static void LogStart(string line)
        {
            if (Actief)
            {
                try
                {
                    File.AppendAllText(LogFileName, Line(line));
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Writes a rule of dashes of the given length. A negative length throws from the string
        /// constructor before Log's catch is reached.
        /// </summary>
        public static void LogLine(int length)
        {
            Log(new string('-', length));
        }

        public static void Log(string line, params object[] parameters)
        {
            if (Actief)
            {
                try
                {
                    // A format string that does not match its parameters throws FormatException
                    // inside the try, so no line is written.
                    File.AppendAllText(LogFileName, Line(string.Format(line, parameters)));
                }
                catch
                {
                }
            }
        }

        public static void Log(string line)
        {
            if (Actief)
            {
                try
                {
                    File.AppendAllText(LogFileName, Line(line));
                }
                catch
                {
                }
            }
        }
    } // class Log2File
}
