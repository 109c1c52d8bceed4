using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using Npgsql;

namespace Branonor.ElsaLix.Common
{
    /// <summary>
    /// The names of the event logs that the application writes to
    /// </summary>
    public static class EventLogNames
    {
        /// <summary>The application's own event log</summary>
        public const string Application = "Application";

        /// <summary>The application's own event log (older spelling)</summary>
        public const string APPLICATION = Application;
    }

    /// <summary>
    /// Writes the application's events (errors, warnings, information and, when tracing is on, the
    /// entering/exiting/trace events) to the log file that the program keeps in its data folder.
    /// </summary>
    /// <remarks>
    /// The log file is App_Data/ElsaLix.log under the web application's root when running under
    /// ASP.NET, else ElsaLix.log in the process's base directory. The entering, exiting, trace and
    /// data-command events are only kept when the appSettings key 'TraceLogging' is 'true'; they are
    /// gathered per thread and written by <see cref="Flush"/>. No method of this class throws.
    /// </remarks>
    public static class Logger
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Common.Logger::";

        /// <summary>The name of the log file</summary>
        private const string LOG_FILE_NAME = "ElsaLix.log";

        /// <summary>The appSettings key that turns on the tracing events</summary>
        private const string TRACE_SETTING_KEY = "TraceLogging";

        private static readonly object fileLock = new object();
        private static string logFilePath = null;
        private static bool? traceEnabled = null;

        [ThreadStatic]
        private static List<string> traceBuffer;

        /// <summary>
        /// The categories (event log names) an event can be logged under
        /// </summary>
        public static class Category
        {
            /// <summary>The application's own log</summary>
            public const string Application = EventLogNames.Application;
        }

        /// <summary>
        /// The full path of the log file
        /// </summary>
        private static string LogFilePath
        {
            get
            {
                if (logFilePath == null)
                {
                    logFilePath = Path.Combine(GlobalFunctions.GetDataFolder(), LOG_FILE_NAME);
                }
                return logFilePath;
            }
        }

        /// <summary>
        /// Are the entering/exiting/trace events being logged
        /// </summary>
        private static bool TraceEnabled
        {
            get
            {
                if (!traceEnabled.HasValue)
                {
                    bool enabled = false;
                    try
                    {
                        string setting = ConfigurationManager.AppSettings[TRACE_SETTING_KEY];
                        enabled = (setting != null && setting.Trim().Equals("true", StringComparison.OrdinalIgnoreCase));
                    }
                    catch (Exception)
                    {
                        //A configuration that cannot be read leaves tracing off
                    }
                    traceEnabled = enabled;
                }
                return traceEnabled.Value;
            }
        }

        /// <summary>
        /// Logs that a method has been entered (kept only when tracing is on)
        /// </summary>
        /// <param name="source">The class/method being entered</param>
        public static void LogEnteringEvent(string source)
        {
            AddTrace("Entering", source, null);
        }

        /// <summary>
        /// Logs that a method is being left (kept only when tracing is on)
        /// </summary>
        /// <param name="source">The class/method being left</param>
        public static void LogExitingEvent(string source)
        {
            AddTrace("Exiting", source, null);
        }

        /// <summary>
        /// Logs a trace message (kept only when tracing is on)
        /// </summary>
        /// <param name="source">The class/method logging the message</param>
        /// <param name="message">The message</param>
        public static void LogTraceEvent(string source, string message)
        {
            AddTrace("Trace", source, message);
        }

        /// <summary>
        /// Logs the text and parameters of a database command (kept only when tracing is on)
        /// </summary>
        /// <param name="command">The command about to be executed</param>
        public static void LogDataCommandEvent(IDbCommand command)
        {
            if (!TraceEnabled || command == null)
            {
                return;
            }
            try
            {
                StringBuilder text = new StringBuilder(command.CommandText);
                foreach (IDataParameter parameter in command.Parameters)
                {
                    text.Append(Environment.NewLine + "    " + parameter.ParameterName + " = " + ((parameter.Value == null || parameter.Value == DBNull.Value) ? "NULL" : parameter.Value.ToString()));
                }
                AddTrace("DataCommand", command.GetType().Name, text.ToString());
            }
            catch (Exception)
            {
                //Logging never throws
            }
        }

        /// <summary>
        /// Logs an informational message
        /// </summary>
        /// <param name="source">The class/method logging the message</param>
        /// <param name="message">The message</param>
        public static void LogInformationalEvent(string source, string message)
        {
            WriteEntry(EventLogEntryType.Information, source, message, null, EventLogNames.Application);
        }

        /// <summary>
        /// Logs a warning
        /// </summary>
        /// <param name="source">The class/method logging the warning</param>
        /// <param name="message">The warning</param>
        public static void LogWarningEvent(string source, string message)
        {
            WriteEntry(EventLogEntryType.Warning, source, message, null, EventLogNames.Application);
        }

        /// <summary>
        /// Logs a warning under the named event log
        /// </summary>
        /// <param name="source">The class/method logging the warning</param>
        /// <param name="message">The warning</param>
        /// <param name="eventLogName">The event log (category) the warning belongs to</param>
        public static void LogWarningEvent(string source, string message, string eventLogName)
        {
            WriteEntry(EventLogEntryType.Warning, source, message, null, eventLogName);
        }

        /// <summary>
        /// Logs an exception
        /// </summary>
        /// <param name="source">The class/method where it was caught</param>
        /// <param name="exception">The exception</param>
        public static void LogErrorEvent(string source, Exception exception)
        {
            WriteEntry(EventLogEntryType.Error, source, null, exception, EventLogNames.Application);
        }

        /// <summary>
        /// Logs an error message
        /// </summary>
        /// <param name="source">The class/method logging the error</param>
        /// <param name="message">The error message</param>
        public static void LogErrorEvent(string source, string message)
        {
            WriteEntry(EventLogEntryType.Error, source, message, null, EventLogNames.Application);
        }

        /// <summary>
        /// Logs an exception with a message saying what was being done
        /// </summary>
        /// <param name="source">The class/method where it was caught</param>
        /// <param name="exception">The exception</param>
        /// <param name="message">What was being done</param>
        public static void LogErrorEvent(string source, Exception exception, string message)
        {
            WriteEntry(EventLogEntryType.Error, source, message, exception, EventLogNames.Application);
        }

        /// <summary>
        /// Logs an exception with a message under the named event log
        /// </summary>
        /// <param name="source">The class/method where it was caught</param>
        /// <param name="exception">The exception</param>
        /// <param name="message">What was being done</param>
        /// <param name="eventLogName">The event log (category) the error belongs to</param>
        public static void LogErrorEvent(string source, Exception exception, string message, string eventLogName)
        {
            WriteEntry(EventLogEntryType.Error, source, message, exception, eventLogName);
        }

        /// <summary>
        /// Writes the tracing events gathered on this thread to the log file
        /// </summary>
        public static void Flush()
        {
            List<string> buffer = traceBuffer;
            if (buffer == null || buffer.Count == 0)
            {
                return;
            }
            traceBuffer = null;
            AppendToFile(String.Join("", buffer.ToArray()));
        }

        /// <summary>
        /// Records an event in the database's event table (TST_EVENT), e.g. an event sent by a data-sync plug-in
        /// </summary>
        /// <param name="source">Where the event comes from</param>
        /// <param name="message">The short message</param>
        /// <param name="details">The extended details (optional)</param>
        /// <param name="eventLogEntryType">The type of the event (error, warning, ...)</param>
        /// <param name="sourceType">The class that raised the event (optional)</param>
        /// <param name="category">The category of the event</param>
        /// <remarks>When the database cannot be written the event goes to the log file instead</remarks>
        public static void WriteToDatabase(string source, string message, string details, EventLogEntryType eventLogEntryType, Type sourceType, string category)
        {
            try
            {
                using (NpgsqlConnection connection = new NpgsqlConnection(Configuration.GetConnectionStringSetting()))
                {
                    connection.Open();
                    using (NpgsqlCommand command = new NpgsqlCommand(
                        "INSERT INTO TST_EVENT (EVENT_TIME_UTC, EVENT_TYPE_ID, CATEGORY, SOURCE, SOURCE_TYPE, MESSAGE, DETAILS) " +
                        "VALUES (@EventTimeUtc, @EventTypeId, @Category, @Source, @SourceType, @Message, @Details)", connection))
                    {
                        command.Parameters.AddWithValue("EventTimeUtc", DateTime.UtcNow);
                        command.Parameters.AddWithValue("EventTypeId", (int)eventLogEntryType);
                        command.Parameters.AddWithValue("Category", (object)category ?? DBNull.Value);
                        command.Parameters.AddWithValue("Source", (object)source ?? DBNull.Value);
                        command.Parameters.AddWithValue("SourceType", (sourceType == null) ? (object)DBNull.Value : sourceType.FullName);
                        command.Parameters.AddWithValue("Message", (object)message ?? DBNull.Value);
                        command.Parameters.AddWithValue("Details", (object)details ?? DBNull.Value);
                        command.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception exception)
            {
                LogErrorEvent(CLASS_NAME + "WriteToDatabase", exception, "Unable to record the event '" + message + "' from " + source + " in the database");
                WriteEntry(eventLogEntryType, source, message + ((String.IsNullOrEmpty(details)) ? "" : Environment.NewLine + details), null, category);
            }
        }

        /// <summary>
        /// Adds a tracing event to this thread's buffer when tracing is on
        /// </summary>
        private static void AddTrace(string kind, string source, string message)
        {
            if (!TraceEnabled)
            {
                return;
            }
            try
            {
                if (traceBuffer == null)
                {
                    traceBuffer = new List<string>();
                }
                traceBuffer.Add(FormatEntry(kind, source, message, null, null));
            }
            catch (Exception)
            {
                //Logging never throws
            }
        }

        /// <summary>
        /// Writes an error/warning/information entry to the log file straight away
        /// </summary>
        private static void WriteEntry(EventLogEntryType type, string source, string message, Exception exception, string eventLogName)
        {
            try
            {
                AppendToFile(FormatEntry(type.ToString(), source, message, exception, eventLogName));
            }
            catch (Exception)
            {
                //Logging never throws
            }
        }

        /// <summary>
        /// Formats one entry of the log file
        /// </summary>
        private static string FormatEntry(string kind, string source, string message, Exception exception, string eventLogName)
        {
            StringBuilder entry = new StringBuilder();
            entry.Append(DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture));
            entry.Append("Z [" + kind + "]");
            if (!String.IsNullOrEmpty(eventLogName) && eventLogName != EventLogNames.Application)
            {
                entry.Append(" (" + eventLogName + ")");
            }
            entry.Append(" " + source);
            if (!String.IsNullOrEmpty(message))
            {
                entry.Append(": " + message);
            }
            if (exception != null)
            {
                entry.Append(Environment.NewLine + exception.ToString());
            }
            entry.Append(Environment.NewLine);
            return entry.ToString();
        }

        /// <summary>
        /// Appends text to the log file, creating its folder when needed
        /// </summary>
        private static void AppendToFile(string text)
        {
            try
            {
                lock (fileLock)
                {
                    string path = LogFilePath;
                    string folder = Path.GetDirectoryName(path);
                    if (!Directory.Exists(folder))
                    {
                        Directory.CreateDirectory(folder);
                    }
                    File.AppendAllText(path, text, Consts.LogFileEncoding);
                }
            }
            catch (Exception)
            {
                //Logging never throws: an unwritable log file loses the entry
            }
        }
    }
}
