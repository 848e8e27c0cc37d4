namespace Sfrep.Install
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// Static helpers for the installer steps.
    /// </summary>
    public static class Helper
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern int GetShortPathName(string longPath, StringBuilder shortPath, int size);

        /// <summary>
        /// Returns the path of tra.ini in the Windows directory, which the windir variable names.
        /// </summary>
        public static string GetTraIniPath()
        {
            return Path.Combine(Environment.GetEnvironmentVariable("windir"), "tra.ini");
        }

        /// <summary>
        /// Writes key=value into the section of the ini file.
        /// </summary>
        public static void WriteIniEntryWrapper(string iniPath, string section, string key, string value)
        {
            new IniConfigManager(iniPath).WriteEntry(section, key, value);
        }

        /// <summary>
        /// Removes the trailing backslash or slash from a directory path.
        /// </summary>
        public static string RemoveTrailingSlash(string path)
        {
            return path.TrimEnd('\\', '/');
        }

        /// <summary>
        /// Returns the 8.3 short form of the path, or the path as given where there is none.
        /// </summary>
        public static string GetShortPath(string path)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return path;
            }

            StringBuilder shortPath = new StringBuilder(260);
            int length = GetShortPathName(path, shortPath, shortPath.Capacity);
            return length > 0 && length < shortPath.Capacity ? shortPath.ToString() : path;
        }
    }
}
