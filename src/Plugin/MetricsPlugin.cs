using System;
using System.Collections.Concurrent;
using Amazon.Fuel.Common.Contracts;
using Amazon.Fuel.Plugin.Logger;
using Clients.Amazon.SushiEel.Model.Event;

namespace Amazon.Fuel.Plugin.Metrics
{
    /// <summary>
    /// Queues values, counters and events; there is no metrics service to upload to, so a flush
    /// writes them to the log.
    /// </summary>
    public class MetricsPlugin : IMetricsPlugin
    {
        private readonly ConcurrentQueue<object> _queue = new ConcurrentQueue<object>();
        private readonly string _deviceTypeId;
        private readonly DateTime _startTime;
        private readonly string _program;

        public MetricsPlugin(string deviceTypeId, DateTime startTime, string program)
        {
            _deviceTypeId = deviceTypeId;
            _startTime = startTime;
            _program = program;
        }

        public void AddAvailabilityValue(string source, string metric, int value)
        {
            _queue.Enqueue(new { Source = source, Metric = metric, Value = value });
        }

        public void AddCounter(string source, string metric, string detail = null, object data = null)
        {
            _queue.Enqueue(new { Source = source, Metric = metric, Count = 1, Detail = detail, Data = data });
        }

        public void SendSushiEelEvent(AGSLauncherEventData eventData)
        {
            _queue.Enqueue(eventData);
        }

        public void FlushQueue()
        {
            while (_queue.TryDequeue(out object entry))
            {
                FuelLog.Info("Metric flushed", new { DeviceTypeId = _deviceTypeId, Program = _program, StartTime = _startTime, Entry = entry });
            }
        }
    }
}
