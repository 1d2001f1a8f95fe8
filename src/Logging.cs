/*
 * Sends messages to the Windows event log and to the Log2File text log, filtered by a configured
 * verbosity number. Most LogMessage overloads format their text and then reach the (source,
 * message, type) overload. That overload sets up one shared EventLog on first use, writes the
 * entry, copies it to the file through Log2FileMessage, and then passes the message to an optional
 * handler delegate. The Log2FileMessage overloads write only to the file. LogOk compares the
 * verbosity number with the entry type's numeric value, and errors bypass that check.
 */
using System;
using System.Diagnostics;

namespace ValraLin.FrameWork
{
    public static class Logging
    {
        /// <summary>
        /// Shared by all calls. Its Source is overwritten before every write, so it keeps whatever
        /// source was used last.
        /// </summary>
        private static EventLog _eventlog;
        private static void InitializeEventLog()
        {
            if (_eventlog != null)
                return;

            if (FrameWorkSettings.EventSource == null)
            {
                throw new Exception("Geen waarde gevonden voor \"EventSource\" in het config-bestand");
            }

            if (FrameWorkSettings.EventLogName == null)
            {
                throw new Exception("Geen waarde gevonden voor \"LogName\" in het config-bestand");
            }

            // When the log does not exist yet, any existing registration of the source is removed
            // first, so the source can be registered under the configured log. Exceptions raised
            // here reach the catch in LogMessage and end up in the file log.
            if (!EventLog.Exists(FrameWorkSettings.EventLogName))
            {
                //source was al bekend maar niet ingeschreven in event.viewer
                if (EventLog.SourceExists(FrameWorkSettings.EventSource))
                {
                    EventLog.DeleteEventSource(FrameWorkSettings.EventSource);
                }
                EventLog.CreateEventSource(FrameWorkSettings.EventSource, FrameWorkSettings.EventLogName);
            }
            _eventlog = new EventLog(FrameWorkSettings.EventLogName, ".", FrameWorkSettings.EventSource);
        }

        public static string ExceptionStr(Exception ex)
        {
            // A null exception gives an empty string. LogMessage(Exception) then returns early,
            // and the handler is not called either.
            if (ex != null)
                return string.Format("{0}ERROR:[{1}]{0}{2}{0}{3}{0}",
                                     Environment.NewLine, ex.Message, ex.Source, ex.StackTrace);
            return string.Empty;
        }

        public static void LogMessage(Exception ex)
        {
            LogMessage(ExceptionStr(ex), EventLogEntryType.Error);
        }

        public static void LogMessage(string formatstr, Exception ex, params object[] objects)
        {
            // A mismatch between formatstr and objects throws FormatException here, before any
            // logging happens, and the exception reaches the caller.
            string message = string.Format(formatstr, objects) + Environment.NewLine + ExceptionStr(ex);
            LogMessage(message, EventLogEntryType.Error);
        }

        /// <summary>
        /// Schrijf Informational EventLog entry
        /// </summary>
        public static void LogMessage(string formatstr, params object[] objects)
        {
            string message = string.Format(formatstr, objects);
            LogMessage(message, EventLogEntryType.Information);
        }

        /// <summary>
        /// Schrijf gespecificeerde EventLog entry naar de Eventlog
        /// </summary>
        public static void LogMessage(string formatstr, EventLogEntryType eventlogtype, params object[] objects)
        {
            string message = string.Format(formatstr, objects);
            LogMessage(message, eventlogtype);
        }

        public static void LogMessage(string message)
        {
            LogMessage(message, EventLogEntryType.Information);
        }

        public delegate void LogMessageDelegate(string message);
        /// <summary>
        /// Called with every non-empty message, even one the verbosity filter blocked, after any
        /// truncation. Exceptions thrown by the handler are swallowed.
        /// </summary>
        public static LogMessageDelegate LogMesssageHandler = null;

        public static void Log2FileMessage(string formatstr, EventLogEntryType eventlogtype, params object[] objects)
        {
            string message = string.Format(formatstr, objects);
            Log2FileMessage(message, eventlogtype);
        }

        public static void Log2FileMessage(string message, EventLogEntryType eventlogentrytype)
        {
            Log2FileMessage(null, message, eventlogentrytype);
        }

        public static void Log2FileMessage(string formatstr, Exception ex, params object[] objects)
        {
            string message = string.Format(formatstr, objects) + Environment.NewLine + ExceptionStr(ex);
            Log2FileMessage(message, EventLogEntryType.Error);
        }

        public static void Log2FileMessage(string source, string message, EventLogEntryType eventlogentrytype)
        {
            // Whitespace-only messages are skipped entirely.
            if (General.IsNullOrWhiteSpace(message))
                return;

            if (eventlogentrytype == EventLogEntryType.Error || LogOk(eventlogentrytype))
            {
                if (Log2File.Actief)
                {
                    // For example, source "X", type Warning and message "hi" give
                    // "[X][Warning][hi]". Without a source the line is "[Warning][hi]".
                    if (source != null && source.Length > 0)
                        Log2File.Log(string.Format("[{0}][{1}][{2}]", source, eventlogentrytype.ToString(), message));
                    else
                        Log2File.Log(string.Format("[{0}][{1}]", eventlogentrytype.ToString(), message));
                }
            }
        }

        public static void LogSystemMessage(string bronsysteem, string message, EventLogEntryType eventLogEntryType)
        {
            // This call binds to the (source, message, type) overload, so the first argument
            // becomes the event source. The message is preceded by a header naming the reporting
            // system and a separator line.
            LogMessage("ApplicatieBeheer", string.Format("Melding van: {1}{0}-------------------------------{0}{2}", Environment.NewLine, 
                bronsysteem, message), eventLogEntryType);
        }

        public static void LogMessage(string message, EventLogEntryType eventLogEntryType)
        {
            LogMessage(ValraLin.FrameWork.Properties.Settings.Default.EventSource, message, eventLogEntryType);
        }

        public static void LogMessage(string source, string message, EventLogEntryType eventLogEntryType)
        {
            if (string.IsNullOrEmpty(message))
                return;

            if (eventLogEntryType == EventLogEntryType.Error || LogOk(eventLogEntryType))
            {
                // Keeps only the tail of long messages. For example, 20000 characters leave the
                // last 15999, starting at index 4001.
                if (message.Length >= 16000)
                    message = message.Substring(message.Length - 15999);

                try
                {
                    InitializeEventLog();
                    if (!string.IsNullOrEmpty(source))
                        _eventlog.Source = source;
                    else
                        _eventlog.Source = ValraLin.FrameWork.Properties.Settings.Default.EventSource;

                    try
                    {
                        _eventlog.WriteEntry(message, eventLogEntryType);
                    }
                    catch
                    {
                        // If the write failed under the configured source, there is nothing to
                        // fall back to, so the exception goes to the outer catch and then to the
                        // file log.
                        if (_eventlog.Source == ValraLin.FrameWork.Properties.Settings.Default.EventSource)
                            throw;

                        // Otherwise a warning naming the failing source is logged, through this
                        // same method, under the configured source. Then the entry is retried
                        // under that source. A second failure goes to the outer catch.
                        LogMessage(string.Format(
                            "Event kon niet geschreven worden in Source: [{0}]",
                            _eventlog.Source),
                                   EventLogEntryType.Warning);
                        _eventlog.Source = ValraLin.FrameWork.Properties.Settings.Default.EventSource;
                        _eventlog.WriteEntry(message, eventLogEntryType);
                    }
                }
                catch (Exception ex2)
                {
                    Log2FileMessage(ExceptionStr(ex2), EventLogEntryType.Error);
                }

                // The file copy is written whether or not the event log write succeeded, after any
                // exception text logged above.
                Log2FileMessage(message, eventLogEntryType);
            }

            try
            {
                if (LogMesssageHandler != null)
                    LogMesssageHandler.Invoke(message);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Exact values 0, 1, 2 and 4 map directly. Any other value takes the lowest of bits 1, 2
        /// and 4 that is set, so 6 gives Warning and 8 gives Information.
        /// </summary>
        public static LogLevel LogLevel
        {
            get
            {
                int iLevel = ValraLin.FrameWork.Properties.Settings.Default.Log_VerboseLevel;
                switch (iLevel)
                {
                    case 0:
                        return ValraLin.FrameWork.LogLevel.None;
                    case 1:
                        return ValraLin.FrameWork.LogLevel.Error;
                    case 2:
                        return ValraLin.FrameWork.LogLevel.Warning;
                    case 4:
                        return ValraLin.FrameWork.LogLevel.Information;
                    default:
                        if ((iLevel & 1) == 1)
                            return ValraLin.FrameWork.LogLevel.Error;
                        else if ((iLevel & 2) == 2)
                            return ValraLin.FrameWork.LogLevel.Warning;
                        else if ((iLevel & 4) == 4)
                            return ValraLin.FrameWork.LogLevel.Information;
                        else
                            return ValraLin.FrameWork.LogLevel.Information;
                }
            }
        }
        public static int LogLevelAsInt
        {
            get
            {
                return ValraLin.FrameWork.Properties.Settings.Default.Log_VerboseLevel;
            }
        }
        /// <summary>
        /// Unlike LogLevel, 0 maps to Error here. Mixed values take the lowest set bit from 1 up to
        /// 16, so 12 gives Information and 3 gives Error.
        /// </summary>
        public static EventLogEntryType LogLevelAsEventLogEntryType
        {
            get
            {
                int iLevel = ValraLin.FrameWork.Properties.Settings.Default.Log_VerboseLevel;
                switch (iLevel)
                {
                    case 0:
                        return EventLogEntryType.Error;
                    case 1:
                        return EventLogEntryType.Error;
                    case 2:
                        return EventLogEntryType.Warning;
                    case 4:
                        return EventLogEntryType.Information;
                    case 8:
                        return EventLogEntryType.SuccessAudit;
                    case 16:
                        return EventLogEntryType.FailureAudit;
                    // mixed
                    case 3:
                    case 5:
                    case 6:
                    case 7:
                    default:
                        if ((iLevel & 1) == 1)
                            return EventLogEntryType.Error;
                        else if ((iLevel & 2) == 2)
                            return EventLogEntryType.Warning;
                        else if ((iLevel & 4) == 4)
                            return EventLogEntryType.Information;
                        else if ((iLevel & 8) == 8)
                            return EventLogEntryType.SuccessAudit;
                        else if ((iLevel & 16) == 16)
                            return EventLogEntryType.FailureAudit;
                        else
                            return EventLogEntryType.Information;
                }
            }
        }
        /// <summary>
        /// The verbosity is compared as a plain number, not as bits. With EventLogEntryType values
        /// Error=1, Warning=2 and Information=4, a verbosity of 2 passes errors and warnings but
        /// not information, while 5 passes all three.
        /// </summary>
        public static bool LogOk(int level)
        {
            return (LogLevelAsInt >= level);
        }
        public static bool LogOk(LogLevel level)
        {
            return (LogLevelAsInt >= (int)level);
        }
        /// <summary>
        /// Audit types are first treated as Error or Information, so they pass whenever those
        /// would.
        /// </summary>
        public static bool LogOk(EventLogEntryType level)
        {
            switch (level)
            {
                case EventLogEntryType.FailureAudit:
                    level = EventLogEntryType.Error;
                    break;
                case EventLogEntryType.SuccessAudit:
                    level = EventLogEntryType.Information;
                    break;
            }
            return (LogLevelAsInt >= (int)level);
        }
        /// <summary>
        /// An empty current gives "(yyyy-MM-dd HH:mm:ss) append". Otherwise the result is current,
        /// then ";", a newline and the stamped append, so "a" plus "b" becomes two lines.
        /// </summary>
        public static string LogAppend(string current, string append)
        {
            if (General.IsNullOrWhiteSpace(current))
                return string.Format("({1:yyyy-MM-dd HH:mm:ss}) {0}",append,DateTime.Now);
            return string.Format("{1};{0}({3:yyyy-MM-dd HH:mm:ss}) {2}", Environment.NewLine, current,append,DateTime.Now);
        }
    } // class Logging
}
