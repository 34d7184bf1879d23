using System.IO;

namespace App
{
    /// <summary>
    /// Looks for signs of root access on the device: an su binary or the Superuser app in the
    /// places where rooting tools install them. Only IsRooted and GetRootReason are public, since
    /// WebRequestFactory sends the number of this type's public methods with each signed request.
    /// </summary>
    internal class RootDetector
    {
        private static readonly string[] RootPaths = new string[]
        {
            "/system/bin/su",
            "/system/xbin/su",
            "/system/sbin/su",
            "/sbin/su",
            "/vendor/bin/su",
            "/su/bin/su",
            "/data/local/su",
            "/data/local/bin/su",
            "/data/local/xbin/su",
            "/system/app/Superuser.apk"
        };

        public bool IsRooted()
        {
            return FindRootPath() != null;
        }

        /// <summary>
        /// The path that gave the device away, or an empty string when none was found.
        /// </summary>
        public string GetRootReason()
        {
            return FindRootPath() ?? string.Empty;
        }

        private static string FindRootPath()
        {
            foreach (string path in RootPaths)
            {
                if (File.Exists(path))
                {
                    return path;
                }
            }
            return null;
        }
    }
}
