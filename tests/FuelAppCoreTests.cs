using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using Amazon.Fuel.Common.Contracts;
using Amazon.Fuel.Common.Implementations;
using Amazon.Fuel.Common.Messages;
using Amazon.Fuel.Configurations.Configuration;
using Amazon.Fuel.Plugin.AmazonGamesSDKInteractions;
using Amazon.Fuel.Plugin.PlatformServices_Windows.Models;
using Autofac;
using Curse.Logging;
using Serilog;
using Xunit;

// Serilog's logger and the crash hooks are process-wide, so the starts run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Amazon.Fuel.AppCore.Tests
{
    /// <summary>
    /// Starts the core as the host does, on the default data folder, outside dev mode.
    /// </summary>
    public class FuelAppCoreTests
    {
        private readonly FuelAppCore _core = new FuelAppCore();
        private readonly string _dataPath = new WindowsFileSystemDriver().SystemDataPathFull;
        private long _logOffset;

        private Exception Start(Action<ContainerBuilder> preBuildStep = null)
        {
            Exception result = _core.TryStart(new LogCategory(), preBuildStep, false);
            _logOffset = new FileInfo(LogFilePath).Length;
            return result;
        }

        private string LogFilePath => _core.Container.Resolve<ILoggerBaseConfig>().LogFilePath;

        /// <summary>
        /// What was logged since the start.
        /// </summary>
        private string NewLog()
        {
            using (var stream = new FileStream(LogFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            {
                stream.Seek(_logOffset, SeekOrigin.Begin);
                return new StreamReader(stream).ReadToEnd();
            }
        }

        [Fact]
        public void Start_CreatesDataFolderStartsComponentsAndPrefersCallerRegistrations()
        {
            if (Directory.Exists(_dataPath))
            {
                Directory.Delete(_dataPath, true);
            }
            var startable = new Startable();
            var hub = new MessengerHub();

            Assert.Null(Start(builder =>
            {
                builder.RegisterInstance(startable).As<IStartablePostContainerBuild>();
                builder.RegisterInstance(hub).As<IMessengerHub>();
            }));

            Assert.True(Directory.Exists(_dataPath));
            Assert.True(File.Exists(LogFilePath));
            Assert.True(startable.Started);
            Assert.Same(hub, _core.Container.Resolve<IMessengerHub>());
            foreach (Type service in new[] { typeof(IOSDriver), typeof(LogCategory), typeof(IAppInfo), typeof(IUncaughtExceptionHandler), typeof(IMetricsPlugin), typeof(ServicesAppPathResolver), typeof(IDeferredDeletionService), typeof(IAmazonGamesSDKInteractions) })
            {
                Assert.NotNull(_core.Container.Resolve(service));
            }
        }

        [Fact]
        public void Start_OverExistingDataFolder_SucceedsAndEmptiesDeferredDeletionFolder()
        {
            string deferred = Path.Combine(_dataPath, DeferredDeletionService.FolderName);
            Directory.CreateDirectory(Path.Combine(deferred, "folder"));
            File.WriteAllText(Path.Combine(deferred, "folder", "file.txt"), "left over");
            File.WriteAllText(Path.Combine(deferred, "file.txt"), "left over");

            Assert.Null(Start());

            Assert.Empty(Directory.GetFileSystemEntries(deferred));
        }

        [Fact]
        public void Start_WhenPostBuildComponentThrows_ReturnsItAndRecordsZeroAvailability()
        {
            var failure = new InvalidOperationException("component failed");
            IMetricsPlugin failedMetrics = null;

            Exception result = _core.TryStart(new LogCategory(), builder =>
            {
                builder.RegisterInstance(new Startable(failure)).As<IStartablePostContainerBuild>();
                builder.RegisterBuildCallback(scope => failedMetrics = scope.Resolve<IMetricsPlugin>());
            }, false);

            Assert.Same(failure, result);
            // A started core gives the log file to read.
            Assert.Null(Start());
            failedMetrics.FlushQueue();
            string log = NewLog();
            Assert.Contains("\"Metric\":\"AutofacAvailability\",\"Value\":0", log);
            Assert.Contains("\"Metric\":\"Availability\",\"Value\":0", log);
        }

        [Fact]
        public void SecondStart_IsLoggedAndIgnored()
        {
            Assert.Null(Start());
            IContainer container = _core.Container;

            Assert.Null(_core.TryStart(new LogCategory(), builder => throw new InvalidOperationException("built twice"), false));

            Assert.Same(container, _core.Container);
            Assert.Contains("AppCore already started!", NewLog());
        }

        [Fact]
        public void AddHubListener_ListenerGetsWhatIsPublishedOnTheHub()
        {
            Assert.Null(Start());
            var listener = new Listener();

            _core.AddHubListener(listener);
            _core.Container.Resolve<IMessengerHub>().Publish("hello");

            Assert.Equal(1, listener.Received);
        }

        [Fact]
        public void AddHubListener_SameListenerTwice_IsAttachedOnceAndWarned()
        {
            Assert.Null(Start());
            var listener = new Listener();

            _core.AddHubListener(listener);
            _core.AddHubListener(listener);
            _core.Container.Resolve<IMessengerHub>().Publish("hello");

            Assert.Equal(1, listener.Received);
            Assert.Contains("Double hub attach detected", NewLog());
        }

        [Fact]
        public void SdkInteractions_StartReportLaunchAndStop()
        {
            Assert.Null(Start());

            _core.InitializeSDKInteractions();
            _core.ShutdownSDKInteractions();

            string log = NewLog();
            int started = log.IndexOf("SDK interactions started");
            int launched = log.IndexOf("\"Title\":\"SampleGame\"");
            Assert.InRange(started, 0, launched);
            Assert.True(log.IndexOf("SDK interactions stopped") > launched);
            Assert.DoesNotContain("game launch ignored", log);
        }

        [Fact]
        public void ShutdownMessage_FlushesMetricsQueue()
        {
            Assert.Null(Start());

            _core.Container.Resolve<IMessengerHub>().Publish(new FuelShutdownMessage());

            Assert.Contains("\"Metric\":\"Availability\",\"Value\":1", NewLog());
        }

        [Fact]
        public void UnhandledException_SendsCrashMetricsThenWritesCrashReportAndClosesLog()
        {
            Assert.Null(Start());

            ExceptionHandling.RaiseAppDomainUnhandledExceptionEvent(new InvalidOperationException("crashed"));
            Log.Information("Written after the crash");

            string log = NewLog();
            int crashEvent = log.IndexOf("CRASH_CAUGHT_TOP");
            Assert.InRange(crashEvent, 0, log.IndexOf("\"Metric\":\"UnhandledException\""));
            Assert.Contains("\"Source\":\"Crash\",\"Metric\":\"Crash\"", log);
            int report = log.IndexOf("Crash report: \"Fuel_Launcher\" \"Uncaught_Exception\" from UnhandledException");
            Assert.True(report > crashEvent);
            Assert.True(log.IndexOf("[FTL] Unhandled Base Exception") > report);
            Assert.DoesNotContain("Written after the crash", log);
        }

        [Fact]
        public void UnobservedTaskException_WritesCrashReport()
        {
            Assert.Null(Start());

            DropFaultedTask();
            GC.Collect();
            GC.WaitForPendingFinalizers();

            Assert.Contains("Crash report: \"Fuel_Launcher\" \"Uncaught_Exception\" from UnobservedTaskException", NewLog());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DropFaultedTask()
        {
            Task.Run(() => throw new InvalidOperationException("unobserved")).ContinueWith(t => { }).Wait();
        }

        [Fact]
        public void InvokeExternalUnhandledException_RaisesExternalEvent()
        {
            Assert.Null(Start());
            var handler = (UncaughtExceptionHandler)_core.Container.Resolve<IUncaughtExceptionHandler>();
            Exception received = null;
            handler.ExternalUnhandledException += (sender, ex) => received = ex;
            var exception = new InvalidOperationException("external");

            handler.InvokeExternalUnhandledException(this, exception);

            Assert.Same(exception, received);
        }

        private class Startable : IStartablePostContainerBuild
        {
            private readonly Exception _failure;

            public Startable(Exception failure = null)
            {
                _failure = failure;
            }

            public bool Started { get; private set; }

            public void StartPostContainerBuild()
            {
                if (_failure != null)
                {
                    throw _failure;
                }
                Started = true;
            }
        }

        private class Listener : IMessageHubListener
        {
            public int Received { get; private set; }

            public void AttachToHub(IMessengerHub hub)
            {
                hub.Subscribe<string>(message => Received++);
            }
        }
    }
}
