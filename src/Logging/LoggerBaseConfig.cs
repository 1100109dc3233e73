using System.IO;
using Amazon.Fuel.Common.Contracts;
using Curse.Logging;
using Serilog;
using Serilog.Events;

namespace Amazon.Fuel.Logging
{
    /// <summary>
    /// Points Serilog's shared logger at a file in the Logs folder under the system data path.
    /// </summary>
    public class LoggerBaseConfig : ILoggerBaseConfig
    {
        public LoggerBaseConfig(IOSDriver osDriver, LogCategory logCategory, IMetricsPlugin metrics, string name, bool devMode)
        {
            LogFilePath = Path.Combine(osDriver.SystemDataPathFull, "Logs", $"Fuel{name}.log");
            Log.CloseAndFlush();
            Log.Logger = new LoggerConfiguration()
                .MinimumLevel.Is(devMode ? LogEventLevel.Debug : LogEventLevel.Information)
                .WriteTo.File(LogFilePath, outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj} {Properties:j}{NewLine}{Exception}")
                .CreateLogger();
        }

        public string LogFilePath { get; }
    }
}
