/*
 * Wraps one log4net logger named BossARM.Logging in static methods that build a shared instance on
 * first use from log.config, a file log4net also watches for changes. Each logging method checks
 * the level first, then adds the calling file and method, found by walking the stack, in front of
 * the message. LogLevel reads the effective level from the logger and sets a new one by editing
 * log.config on disk, so the change takes effect when log4net reloads the watched file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml;
using log4net;
using log4net.Config;

namespace armNastr
{
    public class ClientLogger
    {
        /// <summary>
        /// Volatile so that a thread reading it outside the lock in Current sees a fully
        /// constructed instance.
        /// </summary>
        private static volatile ClientLogger m_current = null;
        private static readonly object syncRoot = new object();

        private readonly ILog log;

        private static readonly string configFileName = "log.config";

        #region Level

        public static string LogLevel
        {
            get { return GetLogLevel(); }
            set { SetLogLevel(value); }
        }

        /// <summary>
        /// Writes the value attribute of the level element under the BossARM.Logging logger and
        /// saves the file even when no such logger element exists. Any failure, including a level
        /// element without a value attribute, is logged, not thrown.
        /// </summary>
        private static void SetLogLevel(string logLevel)
        {
            XmlDocument doc = new XmlDocument();
            // A null resolver stops the loader from fetching external DTDs or entities referenced
            // by the file.
            doc.XmlResolver = null;
            try
            {
                doc.Load(configFileName);
                XmlNode logger = doc.SelectSingleNode("//logger[@name = 'BossARM.Logging']");
                if (logger != null)
                {
                    XmlNode levelNode = logger.SelectSingleNode("level");
                    if (levelNode != null) levelNode.Attributes["value"].Value = logLevel;
                }
                doc.Save(configFileName);
            }
            catch (Exception e)
            {
                Error("Произошла ошибка при смене уровня логгирования", e);
            }
        }

        /// <summary>
        /// Returns one of three values: DEBUG, ERROR when error logging is on but debug is off (an
        /// INFO or WARN setting also reads as ERROR), and OFF otherwise.
        /// </summary>
        private static string GetLogLevel()
        {
            if (Current.log.IsDebugEnabled) return "DEBUG";
            if (Current.log.IsErrorEnabled) return "ERROR";
            return "OFF";
        }

        #endregion

        public static ClientLogger Current
        {
            get
            {
                // The outer test skips the lock once the instance exists. The inner test stops two
                // threads that both saw null from each building a logger.
                if (m_current == null)
                {
                    lock (syncRoot)
                    {
                        if (m_current == null)
                        {
                            m_current = new ClientLogger();
                        }
                    }
                }
                return m_current;
            }
        }

        private ClientLogger()
        {
            XmlConfigurator.ConfigureAndWatch(new FileInfo(configFileName));
            log = LogManager.GetLogger("BossARM.Logging");
        }

        /// <summary>
        /// Each wrapper tests the level before calling ExtractInfo, so the stack walk runs only for
        /// messages that will be written.
        /// </summary>
        public static void Debug(string message)
        {
            if (Current.log.IsDebugEnabled)
                Current.log.Debug(ExtractInfo(message));
        }
        public static void Info(string message)
        {
            if (Current.log.IsInfoEnabled)
                Current.log.Info(ExtractInfo(message));
        }
        public static void Warn(string message)
        {
            if (Current.log.IsWarnEnabled)
                Current.log.Warn(ExtractInfo(message));
        }
        public static void Error(string message, Exception e)
        {
            if (Current.log.IsErrorEnabled)
                Current.log.Error(ExtractInfo(message), e);
        }
        public static void Error(string message)
        {
            if (Current.log.IsErrorEnabled)
                Current.log.Error(ExtractInfo(message));
        }
        /// <summary>
        /// Logs only the exception's message, with no caller prefix and no stack trace.
        /// </summary>
        public static void Error(Exception ex)
        {
            if (Current.log.IsErrorEnabled)
                Current.log.Error(ex.Message);
        }
        public static void Fatal(string message)
        {
            if (Current.log.IsFatalEnabled)
                Current.log.Fatal(ExtractInfo(message));
        }
        /// <summary>
        /// Frame 0 is this method and frame 1 the ClientLogger wrapper, so the search starts at
        /// frame 2, the wrapper's caller. It falls back to frame 3 when frame 2 has no source file
        /// name. For example, Warn("x") called from FormMain_Load gives "[FormMain.cs - Void
        /// FormMain_Load(System.Object, System.EventArgs)] x".
        /// </summary>
        private static string ExtractInfo(string message)
        {
            //предполагается, что вызывается из методов ClientLogger
            StackFrame frame = null;
            string method = null;
            string file = null;
            for (int i = 2; i < 4; i++)
            {
                frame = new StackFrame(i, true);
                method = frame.GetMethod().ToString();
                file = Path.GetFileName(frame.GetFileName());
                if (file != null && file != String.Empty) break;
            }
            return string.Format("[{0} - {1}] {2}", file, method, message);
        }
    }
}
