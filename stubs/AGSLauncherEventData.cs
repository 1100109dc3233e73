// Stand-in for the metrics service's event model: the launcher event that the crash handler sends.
using System;

namespace Clients.Amazon.SushiEel.Model.Event
{
    public enum AGSLauncherEventType
    {
        CRASH_CAUGHT_TOP
    }

    public class AGSLauncherEventData
    {
        public AGSLauncherEventData(string dsn, string userId, DateTime time, AGSLauncherEventType type, string version)
        {
            Dsn = dsn;
            UserId = userId;
            Time = time;
            Type = type;
            Version = version;
        }

        public string Dsn { get; }
        public string UserId { get; }
        public DateTime Time { get; }
        public AGSLauncherEventType Type { get; }
        public string Version { get; }
    }
}
