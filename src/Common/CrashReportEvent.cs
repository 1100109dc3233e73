using System;
using Serilog.Events;
using Serilog.Parsing;

namespace Amazon.Fuel.Common.Logging.Events
{
    public enum CrashScope
    {
        Fuel_Launcher
    }

    public enum CrashType
    {
        Uncaught_Exception
    }

    public static class CrashReportEvent
    {
        private static readonly MessageTemplate _template = new MessageTemplateParser().Parse("Crash report: {CrashScope} {CrashType} from {Source}");

        public static LogEvent Create(CrashScope scope, CrashType type, Exception exception, string source)
        {
            return new LogEvent(DateTimeOffset.Now, LogEventLevel.Fatal, exception, _template, new[]
            {
                new LogEventProperty("CrashScope", new ScalarValue(scope)),
                new LogEventProperty("CrashType", new ScalarValue(type)),
                new LogEventProperty("Source", new ScalarValue(source))
            });
        }
    }
}
