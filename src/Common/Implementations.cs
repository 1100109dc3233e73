using System;
using System.Collections.Generic;
using System.IO;
using Amazon.Fuel.Common.Contracts;
using Amazon.Fuel.Plugin.Logger;

namespace Amazon.Fuel.Common.Implementations
{
    public class MessengerHub : IMessengerHub
    {
        private readonly Dictionary<Type, List<Delegate>> _handlers = new Dictionary<Type, List<Delegate>>();

        public void Subscribe<T>(Action<T> handler)
        {
            lock (_handlers)
            {
                if (!_handlers.TryGetValue(typeof(T), out List<Delegate> handlers))
                {
                    _handlers[typeof(T)] = handlers = new List<Delegate>();
                }
                handlers.Add(handler);
            }
        }

        public void Publish<T>(T message)
        {
            Delegate[] handlers;
            lock (_handlers)
            {
                handlers = _handlers.TryGetValue(typeof(T), out List<Delegate> list) ? list.ToArray() : Array.Empty<Delegate>();
            }
            foreach (Action<T> handler in handlers)
            {
                handler(message);
            }
        }
    }

    /// <summary>
    /// Empties the folder where other parts of the program move what they could not delete.
    /// </summary>
    public class DeferredDeletionService : IDeferredDeletionService
    {
        public const string FolderName = "DeferredDeletion";
        private readonly IOSDriver _osDriver;

        public DeferredDeletionService(IOSDriver osDriver)
        {
            _osDriver = osDriver;
        }

        public void RunCleanupTask()
        {
            string folder = Path.Combine(_osDriver.SystemDataPathFull, FolderName);
            if (!Directory.Exists(folder))
            {
                return;
            }
            foreach (string entry in Directory.GetFileSystemEntries(folder))
            {
                try
                {
                    if (Directory.Exists(entry))
                    {
                        Directory.Delete(entry, true);
                    }
                    else
                    {
                        File.Delete(entry);
                    }
                    FuelLog.Info("Deferred deletion done", new { Path = entry });
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    // Left in place for the next start.
                    FuelLog.Error(e, "Deferred deletion failed, will retry on next start", new { Path = entry });
                }
            }
        }
    }
}
