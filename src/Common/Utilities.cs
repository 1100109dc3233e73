using System;
using System.Security.Cryptography;
using System.Text;

namespace Amazon.Fuel.Common.Utilities
{
    public abstract class Singleton<T> where T : class, new()
    {
        private static readonly Lazy<T> _instance = new Lazy<T>(() => new T());

        public static T Instance => _instance.Value;
    }

    public static class DeviceInfo
    {
        /// <summary>
        /// This device's serial, derived from the machine name so that it is the same on every start.
        /// </summary>
        public static string DSN { get; } = new Guid(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToString("N");
    }
}
