using Amazon.Fuel.AppCore;
using Amazon.Fuel.Common.Contracts;
using Amazon.Fuel.Common.Implementations;
using Amazon.Fuel.Configurations.Configuration;
using Amazon.Fuel.Plugin.AmazonGamesSDKInteractions;
using Autofac;

namespace Amazon.Fuel.Configurations
{
    public class BaseContextServices
    {
        public void Build(ContainerBuilder builder)
        {
            builder.RegisterType<MessengerHub>().As<IMessengerHub>().SingleInstance();
        }
    }

    public class BaseContext
    {
        public void Build(ContainerBuilder builder, UncaughtExceptionHandler crash, IMetricsPlugin metrics, ServicesAppPathResolver appPathResolver)
        {
            builder.RegisterInstance(crash).As<IUncaughtExceptionHandler>().SingleInstance();
            builder.RegisterInstance(metrics).As<IMetricsPlugin>().SingleInstance();
            builder.RegisterInstance(appPathResolver).AsSelf().SingleInstance();
        }
    }

    public class CoreContext
    {
        public void Build(ContainerBuilder builder, bool isTest)
        {
        }
    }

    public class WindowsContext
    {
        public void Build(ContainerBuilder builder, bool isTest, bool devMode)
        {
        }
    }

    public class StorageContext
    {
        public void Build(ContainerBuilder builder, bool isTest)
        {
            builder.RegisterType<DeferredDeletionService>().As<IDeferredDeletionService>().SingleInstance();
        }
    }

    public class ClientsContext
    {
        public void Build(ContainerBuilder builder)
        {
            builder.RegisterType<AmazonGamesSDKInteractions>().As<IAmazonGamesSDKInteractions>().SingleInstance();
        }
    }

    public class PersistenceContext
    {
        public void Build(ContainerBuilder builder, bool isTest)
        {
        }
    }
}
