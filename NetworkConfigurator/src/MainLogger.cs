using System;
using System.IO;
using System.Text;

namespace NetworkConfigurator
{
    /// <summary>
    /// Log level enumeration
    /// </summary>
    public enum LogLevel
    {
        Debug,
        Info,
        Warning,
        Error,
        Fatal
    }

    /// <summary>
    /// Main Logger class (Singleton Pattern)
    /// </summary>
    public class MainLogger : Singleton<MainLogger>
    {
        /// <summary>
        /// Lock object for thread synchronization
        /// </summary>
        static readonly object Lock = new object();

        // Fields for log file path
        private string logFilePath;
        private string logDirectory;
        private bool enableConsole;

        private bool isLogFilePathInitialized = false;

        /// <summary>
        /// Gets the configured log directory path.
        /// </summary>
        public string LogDirectory
        {
            get { return logDirectory; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public MainLogger()
        {
            enableConsole = false;
        }

        /// <summary>
        /// Set log file path for the main logger.
        /// </summary>
        /// <param name="directory">Directory where logs will be saved.</param>
        /// <param name="fileName">Base log file name. A timestamp (yyyyMMdd_HHmmss) is appended to it; if no name is given, "log" with the ".txt" extension is used.</param>
        public void SetLogFilePath(string directory, string fileName)
        {
            string timestamp = DateTime.Now.ToString("yyyyMMdd_HHmmss");

            lock (Lock)
            {
                // 파일명 생성: log_20250910_143000.txt
                string baseName = string.IsNullOrEmpty(fileName) ? "log" : Path.GetFileNameWithoutExtension(fileName);
                string extension = string.IsNullOrEmpty(fileName) ? ".txt" : Path.GetExtension(fileName);
                extension = string.IsNullOrEmpty(extension) ? ".log" : extension;

                logDirectory = directory;

                string timestampedFileName = baseName + "_" + timestamp + extension;
                logFilePath = Path.Combine(logDirectory, timestampedFileName);

                // 파일이 없으면 생성 (File.Exists 확인 후 File.Create)
                if (!File.Exists(logFilePath))
                {
                    File.Create(logFilePath).Dispose();
                }

                isLogFilePathInitialized = true;
            }
        }

        /// <summary>
        /// Set whether to output log messages to the console.
        /// </summary>
        /// <param name="enable">True to enable console output, false to disable.</param>
        public void SetConsoleOutput(bool enable)
        {
            enableConsole = enable;
        }

        /// <summary>
        /// Log a message with a specific log level.
        /// </summary>
        /// <param name="level">Log level</param>
        /// <param name="message">Log message</param>
        public void Log(LogLevel level, string message)
        {
            string logEntry = FormatLogEntry(level, message);
            WriteLog(logEntry, level);
        }

        // Convenience methods for different log levels
        public void Info(string message) => Log(LogLevel.Info, message);
        public void Debug(string message) => Log(LogLevel.Debug, message);
        public void Warning(string message) => Log(LogLevel.Warning, message);
        public void Error(string message) => Log(LogLevel.Error, message);
        public void Fatal(string message) => Log(LogLevel.Fatal, message);

        /// <summary>
        /// Log an exception with full stacktrace, including inner exceptions.
        /// </summary>
        /// <param name="ex">Exception object</param>
        /// <param name="level">Log level (default: Error)</param>
        /// <param name="message">Optional custom message</param>
        public void LogException(Exception ex, LogLevel level = LogLevel.Error, string message = null)
        {
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(message))
                sb.AppendLine(message);

            sb.AppendLine("Exception: " + ex.GetType().FullName);
            sb.AppendLine("Message: " + ex.Message);
            sb.AppendLine("StackTrace: " + ex.StackTrace);

            if (ex.InnerException != null)
            {
                sb.AppendLine("InnerException:");
                sb.AppendLine(ex.InnerException.ToString());
            }

            Log(level, sb.ToString());
        }

        /// <summary>
        /// Format a log entry with timestamp, log level, and message.
        /// </summary>
        /// <param name="level">Log level</param>
        /// <param name="message">Log message</param>
        /// <returns>Formatted log entry</returns>
        private string FormatLogEntry(LogLevel level, string message)
        {
            return string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}", DateTime.Now, level.ToString().ToUpper(), message);
        }

        /// <summary>
        /// Write the log entry to the log file and console (if enabled).
        /// </summary>
        /// <param name="logEntry">Formatted log entry</param>
        /// <param name="level">Log level (for coloring console output)</param>
        private void WriteLog(string logEntry, LogLevel level)
        {
            lock (Lock)
            {
                if (!isLogFilePathInitialized)
                {
                    // If log file path is not set, use default path
                    SetLogFilePath(AppDomain.CurrentDomain.BaseDirectory, null);
                }

                try
                {
                    File.AppendAllText(logFilePath, logEntry + Environment.NewLine, Encoding.UTF8);
                }
                catch (Exception ex)
                {
                    if (enableConsole)
                    {
                        Console.ForegroundColor = ConsoleColor.Red;
                        Console.WriteLine("[LOG FILE ERROR] " + ex.Message);
                        Console.ResetColor();
                    }
                }

                if (enableConsole)
                {
                    switch (level)
                    {
                        case LogLevel.Error:
                        case LogLevel.Fatal:
                            Console.ForegroundColor = ConsoleColor.Red;
                            break;
                        case LogLevel.Warning:
                            Console.ForegroundColor = ConsoleColor.Yellow;
                            break;
                        case LogLevel.Info:
                            Console.ForegroundColor = ConsoleColor.White;
                            break;
                        case LogLevel.Debug:
                            Console.ForegroundColor = ConsoleColor.Gray;
                            break;
                    }

                    Console.WriteLine(logEntry);
                    Console.ResetColor();
                }

            }

        }

    }

}
