using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace NetworkConfigurator.Utilities
{
    /// <summary>
    /// Utility for managing directory paths, specifically for timestamp-based log folders.
    /// </summary>
    internal static class DirectoryHelper
    {
        /// <summary>
        /// Returns the full path of the subdirectory whose name (yyyyMMdd_HHmmss) is the latest timestamp.
        /// Returns null if the base path is empty, missing, or has no subdirectories.
        /// </summary>
        /// <param name="basePath">The root path to search for timestamp folders.</param>
        public static string GetLatestTimestampFolder(string basePath)
        {
            if (string.IsNullOrEmpty(basePath) || !Directory.Exists(basePath))
                return null;

            // Select the latest folder name by ordering by descending date
            var latestFolder = Directory.GetDirectories(basePath)
                .Select(dir => new DirectoryInfo(dir))
                .OrderByDescending(di =>
                {
                    if (DateTime.TryParseExact(di.Name, "yyyyMMdd_HHmmss",
                        CultureInfo.InvariantCulture, DateTimeStyles.None, out var d))
                        return d;
                    return DateTime.MinValue;
                })
                .FirstOrDefault();

            return latestFolder?.FullName;
        }



    }

}
