using System;
using System.Linq;
using Amazon.Fuel.AppCore;
using Amazon.Fuel.Common.Contracts;
using Amazon.Fuel.Common.Messages;
using Autofac;
using Curse.Logging;

namespace Amazon.Fuel.Example
{
    /// <summary>
    /// Does the host application's part: starts the core, hands in a listener, runs the SDK
    /// interactions and publishes the shutdown message.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            FuelAppCore core = FuelAppCore.Instance;
            Exception result = core.TryStart(new LogCategory(), null, args.Contains("--dev"));
            Console.WriteLine(result == null ? "Started" : $"Start failed: {result}");
            if (result != null)
            {
                return 1;
            }
            Console.WriteLine($"Log file: {core.Container.Resolve<ILoggerBaseConfig>().LogFilePath}");

            core.AddHubListener(new PrintingListener());
            core.InitializeSDKInteractions();
            core.ShutdownSDKInteractions();
            core.Container.Resolve<IMessengerHub>().Publish(new FuelShutdownMessage());
            return 0;
        }

        private class PrintingListener : IMessageHubListener
        {
            public void AttachToHub(IMessengerHub hub)
            {
                hub.Subscribe<FuelShutdownMessage>(message => Console.WriteLine($"Listener received {message.GetType().Name}"));
            }
        }
    }
}
