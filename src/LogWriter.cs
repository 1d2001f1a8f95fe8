/*
 * Collects log lines in memory and, when a directory is set, also appends each line to a file
 * there. Add stores the line in the buffer, echoes it to the console and calls Write. Write builds
 * the file name from FileName, optionally adding the date, and LogLine optionally adds a timestamp
 * prefix. Save writes the whole buffer to a file, Clear empties it, and Error logs a message and
 * then throws it.
 */
using System;
using System.Text;
using System.IO;
using System.Xml.Serialization;

namespace ValraLin.FrameWork
{
    [Serializable]
    public class LogWriter
    {
        private StringBuilder logBuilder;

        public LogWriter()
        {
            this.logBuilder = new StringBuilder();
            this.FileName = "Application";
        }

        public LogWriter(string applicationname)
        {
            this.logBuilder = new StringBuilder();
            // Spaces become underscores, so "My App" logs to "My_App.log". A null name throws
            // here.
            this.FileName = applicationname.Replace(' ', '_');
        }

        [XmlIgnore]
        public string FileName { set; get; }
        public bool FileNameAppendDate { get; set; }

        public bool LogLinePrefix { set; get; }

        public override string ToString()
        {
            return this.logBuilder.ToString();
        }

        public string Path { get; set; }

        public void Add(string value)
        {
            this.logBuilder.AppendLine(value);
            Console.WriteLine(value);
            Write(value);

        }

        public void Clear()
        {
            // Setting Length to 0 empties the buffer but keeps its allocated capacity.
            this.logBuilder.Length = 0;
        }

        public void Write(string value)
        {
            if (!string.IsNullOrEmpty(Path))
            {
                string filename = string.Format("{0}.log", FileName);
                if (FileNameAppendDate)
                    filename = string.Format("{1}_{0:yyyy}{0:MM}{0:dd}.log", DateTime.Now, FileName);

                try
                {
                    // File errors are swallowed, so the line still appears in the buffer and on
                    // the console even if the disk write fails.
                    File.AppendAllText(System.IO.Path.Combine(Path, filename), LogLine(value));
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// One-off helper that writes a single dated line without the timestamp prefix, because
        /// LogLinePrefix defaults to false. It does not keep the line in any buffer.
        /// </summary>
        public static void Write(string value, string path, string application)
        {
            var writer = new LogWriter(application);
            writer.FileNameAppendDate = true;
            writer.Path = path;
            writer.Write(value);
        }

        public void Save(string filename)
        {
            try
            {
                File.WriteAllText(filename, this.logBuilder.ToString());
            }
            catch
            {
            }
        }

        private string LogLine(string value)
        {
            if (LogLinePrefix)
            {
                return string.Format("[{1:dd}-{1:MM}-{1:yyyy}  {1:HH}:{1:mm}:{1:ss}.{1:fff}] >> {2}{0}", Environment.NewLine,
                                 DateTime.Now, value);
            }
            return string.Format("{1}{0}", Environment.NewLine, value);
        }

        public void Error(string message)
        {
            Add(message);
            // Add runs first, so the message is buffered, echoed and written to the file before
            // the exception reaches the caller.
            throw new Exception(message);
        }
    }
}
