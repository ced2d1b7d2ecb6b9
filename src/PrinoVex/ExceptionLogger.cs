/*
 * Sends the program's error and information messages to one log4net logger named "LogFile".
 * ConfigureLogFile loads the XML configuration, and it has to run before the other methods'
 * messages reach any configured output.
 */
using System;
using log4net;

namespace PrinoVex
{
    /// <summary>
    /// Writes errors and information to the "LogFile" logger that App.config's log4net section sets up.
    /// </summary>
    public static class ExceptionLogger
    {
        private static readonly ILog m_LogFile = LogManager.GetLogger("LogFile");

        public static void ConfigureLogFile()
        {
            // The Configured test keeps a later call from loading the configuration a second time.
            if (!LogManager.GetRepository().Configured)
            {
                log4net.Config.XmlConfigurator.Configure();
            }
        }

        public static void LogError(string className, string message, Exception ex)
        {
            m_LogFile.Error(className + " : " + message, ex);
        }

        public static void LogError(string className, string message)
        {
            m_LogFile.Error(className + " : " + message);
        }

        public static void LogInformation(string message)
        {
            m_LogFile.Info(message);
        }
    }
}
