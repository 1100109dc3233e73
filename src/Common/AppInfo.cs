using Amazon.Fuel.Common.Contracts;

namespace Amazon.Fuel.Common.Configuration
{
    public class AppInfo : IAppInfo
    {
        public string Version => typeof(AppInfo).Assembly.GetName().Version.ToString();
    }
}
