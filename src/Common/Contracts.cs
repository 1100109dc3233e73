using System;
using System.Collections.Generic;
using System.Security.AccessControl;
using Clients.Amazon.SushiEel.Model.Event;

namespace Amazon.Fuel.Common.Contracts
{
    public interface IOSDriver
    {
        bool IsDevMode { get; set; }
        string SystemDataPathBase { get; }
        string SystemDataPathFull { get; }
        IEnumerable<FileSystemAccessRule> GetAllUsersProtectionAccessRules(bool inherit);
        void CreateDirectoryWithPermissions(string path, IEnumerable<FileSystemAccessRule> rules, bool isProtected, bool preserveInheritance);
        bool HasPermissions(string path, FileSystemRights rights);
    }

    public interface IMetricsPlugin
    {
        void AddAvailabilityValue(string source, string metric, int value);
        void AddCounter(string source, string metric, string detail = null, object data = null);
        void SendSushiEelEvent(AGSLauncherEventData eventData);
        void FlushQueue();
    }

    public interface IAppInfo
    {
        string Version { get; }
    }

    public interface ILoggerBaseConfig
    {
        string LogFilePath { get; }
    }

    public interface IUncaughtExceptionHandler
    {
        void InvokeExternalUnhandledException(object sender, Exception ex);
    }

    public interface IDeferredDeletionService
    {
        void RunCleanupTask();
    }

    /// <summary>
    /// Started once the container is built; the host registers these.
    /// </summary>
    public interface IStartablePostContainerBuild
    {
        void StartPostContainerBuild();
    }

    public interface IMessengerHub
    {
        void Subscribe<T>(Action<T> handler);
        void Publish<T>(T message);
    }

    /// <summary>
    /// Handed in by the host through FuelAppCore.AddHubListener.
    /// </summary>
    public interface IMessageHubListener
    {
        void AttachToHub(IMessengerHub hub);
    }

    public interface IAmazonUserProfile
    {
        string UserId { get; }
    }

    public interface IAmazonUserProfileStorage
    {
        IAmazonUserProfile GetUserProfile();
    }
}
