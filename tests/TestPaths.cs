/*
 * Runs the assembly's tests one at a time and finds the checkout root.
 */
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Paths of the checkout and fresh scratch folders for the tests.
    static class TestPaths
    {
        public static string Root
        {
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                // Walks up one parent folder per pass until a folder holds GolfSim.slnx.
                while (!File.Exists(Path.Combine(dir, "GolfSim.slnx")))
                {
                    // Trailing '/' trimmed so GetDirectoryName climbs a level.
                    dir = Path.GetDirectoryName(dir.TrimEnd('/'));
                }
                return dir;
            }
        }

        public static string NewTempDir()
        {
            // "N" gives hyphen-free GUID text, so each call names a new folder.
            string dir = Path.Combine(Path.GetTempPath(), "golfsim-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
