using System;
using System.IO;

namespace Logger
{
    /// <summary>
    /// Appends dated lines to the log file &lt;name&gt;.log beside the running program.
    /// </summary>
    public class ExceptionLogger
    {
        private static readonly object m_objLock = new object();

        private readonly string m_strLogFilePath;

        /// <summary>
        /// Creates a logger that writes to &lt;p_strName&gt;.log in the program's folder.
        /// </summary>
        /// <param name="p_strName">The name of the log file, without its extension.</param>
        public ExceptionLogger(string p_strName)
        {
            m_strLogFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, p_strName + ".log");
        }

        /// <summary>
        /// Logs an error message of a class's method.
        /// </summary>
        public void LogError(string p_strClassName, string p_strMethodName, string p_strMessage)
        {
            WriteLine("ERROR", p_strClassName + "." + p_strMethodName + ": " + p_strMessage);
        }

        /// <summary>
        /// Logs an exception that a class's method caught.
        /// </summary>
        public void LogError(string p_strClassName, string p_strMethodName, Exception p_objException)
        {
            WriteLine("ERROR", p_strClassName + "." + p_strMethodName + ": " + p_objException);
        }

        /// <summary>
        /// Logs an error message with the exception that a class's method caught.
        /// </summary>
        public void LogError(string p_strClassName, string p_strMethodName, string p_strMessage, Exception p_objException)
        {
            WriteLine("ERROR", p_strClassName + "." + p_strMethodName + ": " + p_strMessage + " " + p_objException);
        }

        /// <summary>
        /// Logs an information message.
        /// </summary>
        public void LogInformation(string p_strMessage)
        {
            WriteLine("INFO", p_strMessage);
        }

        /// <summary>
        /// Logs a debug message.
        /// </summary>
        public void LogDebug(string p_strMessage)
        {
            WriteLine("DEBUG", p_strMessage);
        }

        /// <summary>
        /// Appends one dated line to the log file.
        /// </summary>
        private void WriteLine(string p_strLevel, string p_strMessage)
        {
            try
            {
                lock (m_objLock)
                {
                    File.AppendAllText(m_strLogFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + p_strLevel + "] " + p_strMessage + Environment.NewLine);
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
