namespace Amazon.Fuel.Common.Constants
{
    public static class MetricStrings
    {
        public const string SOURCE_AppStart = "AppStart";
        public const string SOURCE_Version = "Version";
        public const string SOURCE_Crash = "Crash";
        public const string METRIC_Availability = "Availability";
        public const string METRIC_AutofacContextAvailability = "AutofacContextAvailability";
        public const string METRIC_AutofacAvailability = "AutofacAvailability";
        public const string METRIC_AppDirectoryPermissionsAvailability = "AppDirectoryPermissionsAvailability";
        public const string METRIC_AppDirectoryAvailability = "AppDirectoryAvailability";
        public const string METRIC_UnhandledException = "UnhandledException";
        public const string METRIC_Crash = "Crash";
    }
}
