/*
 * xUnit tests for settings fallbacks, Log2File, LogWriter, Logging, ConcurrentVar and
 * ConcurrentQueue. The static constructor points the Mono event log at a temporary folder before
 * the first test, so the Logging test can read its entries back through EventLog. Settings change
 * only inside SettingScope blocks, and LogToTemp gives each block its own log folder, so the
 * values outside the blocks stay the defaults.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace ValraLin.FrameWork.Tests
{
    public class LoggingTests
    {
        /// <summary>
        /// Field initializers run before the static constructor body, so the folder already exists
        /// when the variable is set.
        /// </summary>
        private static readonly string EventFolder = SettingScope.TempDir();

        static LoggingTests()
        {
            // Mono keeps event log entries in this folder; without it they are dropped.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + EventFolder);
        }

        [Fact]
        public void Settings_FallBackToNogImplAndDefaults()
        {
            // With no value configured the readers return fixed defaults, and inside the scope the
            // overrides apply, the boolean included.
            Assert.Equal("NOG IMPL", BaseApplicationConfigReader.UserName);
            Assert.Equal("NOG IMPL", BaseApplicationConfigReader.CustomerCode);
            Assert.False(FrameWorkSettings.TestMode);
            Assert.Equal("ValraLin.FrameWork", FrameWorkSettings.EventSource);
            Assert.Equal("Application", FrameWorkSettings.EventLogName);
            using (new SettingScope("UserName", "piet", "TestMode", true))
            {
                Assert.Equal("piet", BaseApplicationConfigReader.UserName);
                Assert.True(FrameWorkSettings.TestMode);
            }
        }

        [Fact]
        public void Log2File_WritesLinesToDayAndHourBlockFiles()
        {
            using (SettingScope.LogToTemp(out var dir))
            {
                // The log file is named from the prefix and today's date.
                var day = Path.Combine(dir, $"test_{DateTime.Now:yyyy_MM_dd}.log");
                Assert.Equal(day, Log2File.LogFileName);
                Log2File.LogStart("start");
                Log2File.Log("value {0}", 42);
                // A text that fails as a format string is not written, while braces with no
                // arguments are written as they stand; with Log_Active false nothing is written,
                // leaving four lines.
                Log2File.Log("{not a format}", 1);
                Log2File.Log("{kept}");
                Log2File.LogLine(3);
                using (new SettingScope("Log_Active", false))
                    Log2File.Log("inactive");
                var lines = File.ReadAllLines(day);
                Assert.Equal(4, lines.Length);
                Assert.EndsWith("] >> start", lines[0]);
                Assert.EndsWith("] >> value 42", lines[1]);
                Assert.EndsWith("] >> {kept}", lines[2]);
                Assert.EndsWith("] >> ---", lines[3]);

                using (new SettingScope("Log_FileHour", 4))
                    Assert.Equal(Path.Combine(dir, $"test_{DateTime.Now:yyyy_MM_dd}H{DateTime.Now.Hour / 4 * 4}.log"), Log2File.LogFileName);
            }
        }

        [Fact]
        public void LogWriter_BuffersPrintsAndWritesFiles()
        {
            var dir = SettingScope.TempDir();
            // The space in the name becomes an underscore, and each Add appends its line to that
            // file at once.
            var writer = new LogWriter("my app") { Path = dir };
            writer.Add("one");
            writer.Add("two");
            Assert.Equal("one" + Environment.NewLine + "two" + Environment.NewLine, writer.ToString());
            Assert.Equal(new[] { "one", "two" }, File.ReadAllLines(Path.Combine(dir, "my_app.log")));

            var saved = Path.Combine(dir, "saved.txt");
            writer.Save(saved);
            Assert.Equal(writer.ToString(), File.ReadAllText(saved));
            writer.Clear();
            Assert.Equal("", writer.ToString());
            // Error throws with the message and also keeps it in the buffer.
            Assert.Equal("boom", Assert.Throws<Exception>(() => writer.Error("boom")).Message);
            Assert.Contains("boom", writer.ToString());

            LogWriter.Write("static", dir, "svc");
            Assert.Equal(new[] { "static" }, File.ReadAllLines(Path.Combine(dir, $"svc_{DateTime.Now:yyyyMMdd}.log")));
        }

        [Fact]
        public void Logging_WritesEventLogEntriesAndCopiesThemToTheLogFile()
        {
            string handled = null;
            // The handler is static, so the finally block clears it to keep it from reaching other
            // tests.
            Logging.LogMesssageHandler = m => handled = m;
            try
            {
                using (SettingScope.LogToTemp(out _))
                {
                    Logging.LogMessage("hello {0}", "world");
                    Assert.Equal("hello world", handled);
                    Logging.LogSystemMessage("CRM", "down", EventLogEntryType.Warning);
                    Logging.LogMessage("failed {0}", new Exception("disk full"), 7);

                    var entries = new EventLog("Application").Entries.Cast<EventLogEntry>().ToList();
                    Assert.Contains(entries, e => e.Source == "ValraLin.FrameWork" && e.Message == "hello world"
                                                  && e.EntryType == EventLogEntryType.Information);
                    Assert.Contains(entries, e => e.Source == "ApplicatieBeheer" && e.Message.StartsWith("Melding van: CRM")
                                                  && e.EntryType == EventLogEntryType.Warning);
                    Assert.Contains(entries, e => e.Message.StartsWith("failed 7") && e.Message.Contains("ERROR:[disk full]"));

                    // Each event log entry is also copied to the log file as [type][message].
                    var log = File.ReadAllText(Log2File.LogFileName);
                    Assert.Contains("[Information][hello world]", log);
                    Assert.Contains("[Warning][Melding van: CRM", log);
                }
            }
            finally
            {
                Logging.LogMesssageHandler = null;
            }
        }

        [Fact]
        public void Logging_VerbosityDecidesWhatIsWritten()
        {
            // No setting gives Information; 6 maps to Warning and 0 to None.
            Assert.Equal(LogLevel.Information, Logging.LogLevel);
            Assert.True(Logging.LogOk(LogLevel.Warning));
            using (new SettingScope("Log_VerboseLevel", 6))
            {
                Assert.Equal(LogLevel.Warning, Logging.LogLevel);
                Assert.Equal(EventLogEntryType.Warning, Logging.LogLevelAsEventLogEntryType);
                Assert.True(Logging.LogOk(4));
            }
            using (new SettingScope("Log_VerboseLevel", 0))
            {
                Assert.Equal(LogLevel.None, Logging.LogLevel);
                Assert.Equal(EventLogEntryType.Error, Logging.LogLevelAsEventLogEntryType);
            }
            using (SettingScope.LogToTemp(out _, "Log_VerboseLevel", 1))
            {
                // Level 1 drops warnings and information but writes exceptions and Error entries.
                // The blank message is skipped too, so splitting on the line marker gives three
                // parts for two lines.
                Assert.Equal(1, Logging.LogLevelAsInt);
                Assert.False(Logging.LogOk(EventLogEntryType.Warning));
                Assert.True(Logging.LogOk(EventLogEntryType.FailureAudit));
                Assert.False(Logging.LogOk(EventLogEntryType.SuccessAudit));
                Logging.LogMessage("quiet", EventLogEntryType.Warning);
                Logging.Log2FileMessage("also quiet {0}", EventLogEntryType.Information, 1);
                Logging.LogMessage(new Exception("loud"));
                Logging.Log2FileMessage("src", "direct", EventLogEntryType.Error);
                Logging.Log2FileMessage("  ", EventLogEntryType.Error);
                var log = File.ReadAllText(Log2File.LogFileName);
                Assert.DoesNotContain("quiet", log);
                Assert.Contains("ERROR:[loud]", log);
                Assert.Contains("[src][Error][direct]", log);
                Assert.Equal(3, log.Split(new[] { "] >> " }, StringSplitOptions.None).Length);
            }
            // LogAppend prefixes a timestamp; onto blank text it starts fresh, and otherwise it
            // first adds ; and a new line.
            Assert.Equal("", Logging.ExceptionStr(null));
            Assert.Matches(@"^\(\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\) a$", Logging.LogAppend(" ", "a"));
            Assert.Matches(@"^x;\r?\n\(.+\) b$", Logging.LogAppend("x", "b"));
        }

        [Fact]
        public void ConcurrentVar_HoldsTheLastValueSetFromAnyThread()
        {
            var value = new ConcurrentVar<int>(5);
            Assert.Equal(5, value.Value);
            // After 100 parallel sets the value is one of the values written.
            Parallel.For(0, 100, i => value.Value = i);
            Assert.InRange(value.Value, 0, 99);
        }

        [Fact]
        public void ConcurrentQueue_DequeuesInOrderAndFlushesToFiles()
        {
            var queue = new ConcurrentQueue<string>();
            queue.Enqueue("a");
            queue.Enqueue("b");
            queue.Enqueue("c");
            Assert.Equal(3, queue.Count);
            Assert.True(queue.TryDequeue(out var first));
            Assert.Equal("a", first);

            var file = Path.Combine(SettingScope.TempDir(), "queue.txt");
            // The items left are written in order with no separator, and the queue is emptied;
            // without a path they go to the log file name plus .http.log.
            queue.FlushTo(file);
            Assert.Equal("bc", File.ReadAllText(file));
            Assert.Equal(0, queue.Count);
            Assert.False(queue.TryDequeue(out var none));
            Assert.Null(none);

            using (SettingScope.LogToTemp(out _))
            {
                queue.Enqueue("d");
                queue.FlushTo();
                Assert.Equal("d", File.ReadAllText(Log2File.LogFileName + ".http.log"));
            }
        }
    }
}
