/*
 * Wraps log4net behind ILoggingService. Each call fetches the logger for the type given at
 * construction and passes the message and its arguments on at info, warn or error level.
 */
using System;
using log4net;
using WindowsPriderix.Services.Contracts;

// log4net reads its configuration from App.config when the first logger is asked for.
[assembly: log4net.Config.XmlConfigurator(Watch = true)]

namespace WindowsPriderix.Services
{
    internal class LoggingService : ILoggingService
    {
        private readonly Type _type;

        public LoggingService(Type type)
        {
            _type = type;
        }

        public void LogInfo(string message, params string[] args)
        {
            Logger.InfoFormat(message, args);
        }

        public void LogWarn(string message, params string[] args)
        {
            Logger.WarnFormat(message, args);
        }

        public void LogError(string message, params string[] args)
        {
            Logger.ErrorFormat(message, args);
        }

        public void LogException(Exception exception, string message, params string[] args)
        {
            // The message is formatted here because the Error overload that takes an exception has
            // no format arguments. A placeholder index beyond args makes string.Format throw a
            // FormatException.
            Logger.Error(string.Format(message, args), exception);
        }

        /// <summary>
        /// The logger is looked up on every call rather than kept in a field.
        /// </summary>
        private ILog Logger { get { return LogManager.GetLogger(_type); } }
    }
}
