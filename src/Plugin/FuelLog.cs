using System;
using Serilog;
using Serilog.Events;

namespace Amazon.Fuel.Plugin.Logger
{
    /// <summary>
    /// Writes through Serilog's shared logger; the values of the data object become structured
    /// properties of the line.
    /// </summary>
    public static class FuelLog
    {
        public static void Info(string message, object data = null) => Write(LogEventLevel.Information, null, message, data);

        public static void Warn(string message, object data = null) => Write(LogEventLevel.Warning, null, message, data);

        public static void Error(Exception exception, string message, object data = null) => Write(LogEventLevel.Error, exception, message, data);

        public static void Fatal(Exception exception, string message, object data = null) => Write(LogEventLevel.Fatal, exception, message, data);

        private static void Write(LogEventLevel level, Exception exception, string message, object data)
        {
            ILogger logger = Log.Logger;
            foreach (var property in data?.GetType().GetProperties() ?? Array.Empty<System.Reflection.PropertyInfo>())
            {
                logger = logger.ForContext(property.Name, property.GetValue(data), true);
            }
            logger.Write(level, exception, message);
        }
    }
}
