using System;
using System.Diagnostics;

namespace NetworkConfigurator.Utilities
{
    /// <summary>
    /// Helper utility for common command-line argument handling, console flags, and logging.
    /// </summary>
    public static class ArgsHelper
    {
        /// <summary>
        /// Logs the result of a Netsh command with detailed diagnostics.
        /// </summary>
        public static void LogNetshResult(string label, string args, int exitCode, string stdout, string stderr)
        {
            // 1. Basic exit code interpretation
            string meaning;
            switch (exitCode)
            {
                case 0:
                    meaning = "Success";
                    break;
                case 1:
                    meaning = "Warning / Not fully applied";
                    break;
                case 2:
                    meaning = "NIC not found";
                    break;
                case 5:
                    meaning = "Access denied";
                    break;
                case 87:
                    meaning = "Invalid parameter";
                    break;
                default:
                    meaning = "Unknown";
                    break;
            }

            // 2. Log result level based on exit code
            if (exitCode == 0)
            {
                Singleton<MainLogger>.Instance.Info($"[NetworkConfig] ✔ {label} succeeded (exitCode={exitCode}: {meaning})");
            }
            else if (exitCode == 1)
            {
                Singleton<MainLogger>.Instance.Warning($"[NetworkConfig] ⚠ {label} completed with warning (exitCode={exitCode}: {meaning})");
            }
            else
            {
                Singleton<MainLogger>.Instance.Error($"[NetworkConfig] ❌ {label} failed (exitCode={exitCode}: {meaning})");
            }

            Singleton<MainLogger>.Instance.Info("[NetworkConfig] Command: netsh " + args);

            // 3. Output stdout/stderr
            if (!string.IsNullOrWhiteSpace(stdout))
                Singleton<MainLogger>.Instance.Info("[NetworkConfig] STDOUT: " + stdout.Trim());

            if (!string.IsNullOrWhiteSpace(stderr))
                Singleton<MainLogger>.Instance.Warning("[NetworkConfig] STDERR: " + stderr.Trim());

            // 4. Diagnostic hint based on log content
            string hint = GetNetshHint(label, args, exitCode, stdout);
            if (!string.IsNullOrEmpty(hint))
            {
                Singleton<MainLogger>.Instance.Warning($"[NetworkConfig] HINT ({label}): " + hint);
            }
        }

        /// <summary>
        /// Runs a netsh command and captures the detailed exit code, stdout, and stderr.
        /// </summary>
        public static (int exitCode, string stdout, string stderr) RunNetshExtended(string arguments)
        {
            var psi = new ProcessStartInfo
            {
                FileName = "cmd.exe",
                Arguments = "/c chcp 65001 >nul & netsh " + arguments,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                CreateNoWindow = true,
                StandardOutputEncoding = System.Text.Encoding.UTF8,
                StandardErrorEncoding = System.Text.Encoding.UTF8,
            };

            using (var proc = Process.Start(psi))
            {
                // stderr is read alongside stdout, so neither pipe can fill while the other is read.
                var errorRead = proc.StandardError.ReadToEndAsync();
                string output = proc.StandardOutput.ReadToEnd();
                string error = errorRead.Result;
                proc.WaitForExit();

                return (proc.ExitCode, output, error);
            }
        }

        /// <summary>
        /// Extracts the value associated with a given key from an argument array (e.g., --appLogPath "C:\path").
        /// </summary>
        /// <param name="args">The array of command-line arguments.</param>
        /// <param name="key">The key to search for (e.g., "--appLogPath").</param>
        /// <returns>The value following the key, or an empty string if the key is not found.</returns>
        public static string GetValue(string[] args, string key)
        {
            if (args == null) return string.Empty;

            for (int i = 0; i < args.Length; i++)
            {
                if (args[i].Equals(key, StringComparison.OrdinalIgnoreCase))
                {
                    // Returns the next element only if it exists, otherwise returns an empty string
                    return (i + 1 < args.Length) ? args[i + 1] : string.Empty;
                }
            }

            return string.Empty;
        }


        /// <summary>
        /// Analyzes stdout text and command results to generate human-readable hints.
        /// </summary>
        private static string GetNetshHint(string label, string args, int exitCode, string stdout)
        {
            if (exitCode == 0)
                return null;

            if (stdout == null)
                stdout = string.Empty;

            string outLower = stdout.ToLowerInvariant();

            if (outLower.Contains("the parameter is incorrect"))
            {
                if (label == "MTU" && args.ToLowerInvariant().Contains("mtu="))
                    return "The specified MTU value may not be supported by this interface. (e.g., Hyper-V vEthernet Default Switch may not support Jumbo MTU)";

                if (label == "DNS")
                    return "The DNS command parameters (name=, source=...) may be invalid or not supported by this interface.";

                return "One or more parameters in the netsh command might be invalid.";
            }

            if (outLower.Contains("element not found"))
            {
                if (label == "DNS")
                    return "The DNS entry to remove could not be found. It may already be empty or this interface has no DNS records assigned.";

                if (label == "MTU")
                    return "The specified interface or sub-interface could not be found.";

                return "The target element (interface or configuration entry) could not be found.";
            }

            return null;
        }


    }

}
