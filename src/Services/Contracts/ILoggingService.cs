namespace WindowsPriderix.Services.Contracts
{
    using System;

    /// <summary>
    /// Writes log messages; messages use string.Format placeholders filled from args.
    /// </summary>
    public interface ILoggingService
    {
        void LogInfo(string message, params string[] args);

        void LogWarn(string message, params string[] args);

        void LogError(string message, params string[] args);

        void LogException(Exception exception, string message, params string[] args);
    }
}
