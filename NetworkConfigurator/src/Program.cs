/*
 * Command-line entry that sets up one network adapter. It first needs --appLogPath so the logger
 * has a file and console output. Then it parses the options and runs the configuration service.
 * The exit code is -1 for a missing log path, 2 for invalid options, 1 for any exception, and
 * otherwise the service's own code.
 */
using NetworkConfigurator.Configuration;
using NetworkConfigurator.Services;
using NetworkConfigurator.Utilities;
using System;
using System.Net.NetworkInformation;

namespace NetworkConfigurator
{
    /// <summary>
    /// Program for VTrack Driver: Configure IP/MTU/GW/DNS for a specific NIC
    /// </summary>
    internal static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            try
            {
                // The log path is checked before anything else so all later messages reach a log
                // file.
                string appLogPath = ArgsHelper.GetValue(args, "--appLogPath");
                if (string.IsNullOrWhiteSpace(appLogPath))
                {
                    Console.Error.WriteLine("Error: --appLogPath must be specified and cannot be empty.");
                    return -1;
                }
                MainLogger.Instance.SetLogFilePath(appLogPath, "NetworkConfig_");
                MainLogger.Instance.SetConsoleOutput(true);

                var options = NetworkConfigOptions.Parse(args);
                if (!options.IsValid)
                {
                    Console.Error.WriteLine("Usage: --apply-vtrack --nicid \"{GUID}\" [--appLogPath \"C:\\...\"]");
                    // The usage line is written to the console only, because the options were not
                    // accepted.
                    return 2;
                }

                MainLogger.Instance.Info($"[NetworkConfig] Parsed options: ApplyVTrack={options.ApplyVTrack}, NicId={options.NicId}, AppLogPath={options.AppLogPath}");

                MainLogger.Instance.Info("[NetworkConfig] Network Setting Started");
                var service = new NetworkConfiguratorService();
                // The service's return value becomes the process exit code unchanged.
                var exitCode = service.ApplyForVTrack(options);

                MainLogger.Instance.Info($"[NetworkConfig] Finished. ExitCode = {exitCode}");
                Console.WriteLine($"[✓] Done. Exit={exitCode}");
                return exitCode;
            }
            catch (Exception ex)
            {
                // Exceptions go to standard error as the full text with stack trace, not through
                // the logger.
                Console.Error.WriteLine(ex.ToString());
                return 1;
            }
        }

    }

}
