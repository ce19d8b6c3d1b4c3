/*
 * Restarts a network adapter by name and waits for it to report Up again. RestartWithPowerShell
 * runs a hidden PowerShell command that disables the adapter, sleeps two seconds and enables it
 * again. WaitReady then polls the system's interface list until an interface with that exact name
 * is Up or the timeout passes. Neither method throws or returns a status: failures and timeouts
 * are only logged, so callers carry on either way.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;

namespace NetworkConfigurator.Services
{
    internal static class NicPowerController
    {
        public static void RestartWithPowerShell(string nicName)
        {
            // Single quotes are doubled because the name sits inside a PowerShell single-quoted
            // string, so "Bob's NIC" becomes 'Bob''s NIC'. A null name becomes an empty string.
            string escapedName = (nicName ?? string.Empty).Replace("'", "''");

            // One -Command string chains disable, a two-second sleep and enable, separated by
            // semicolons. -Confirm:$false keeps each cmdlet from waiting for an answer.
            ProcessStartInfo psi = new ProcessStartInfo
            {
                FileName = "powershell.exe",
                Arguments =
                    "-NoProfile -WindowStyle Hidden -Command \"" +
                    $"Get-NetAdapter -Name '{escapedName}' | Disable-NetAdapter -Confirm:$false; " +
                    "Start-Sleep -Seconds 2; " +
                    $"Get-NetAdapter -Name '{escapedName}' | Enable-NetAdapter -Confirm:$false\"",

                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                Verb = "runas",             // 관리자 권한 실행
                CreateNoWindow = true       // 콘솔창 숨김
            };

            try
            {
                using (Process proc = Process.Start(psi))
                {
                    if (proc == null)
                    {
                        Singleton<MainLogger>.Instance.Error("[NetworkConfig] Failed to restart network!");
                        return;
                    }

                    // stderr is read alongside stdout, so neither pipe can fill while the other is read.
                    var errorRead = proc.StandardError.ReadToEndAsync();
                    string output = proc.StandardOutput.ReadToEnd();
                    string error = errorRead.Result;

                    proc.WaitForExit();

                    int exitCode = proc.ExitCode;

                    // Any stderr text is logged as an error even when the exit code is 0, and
                    // stdout is then not logged.
                    if (!string.IsNullOrWhiteSpace(error))
                    {
                        Singleton<MainLogger>.Instance.Error($"[NetworkConfig] PowerShell error (ExitCode={exitCode}): {error}");
                    }
                    else
                    {
                        if (string.IsNullOrWhiteSpace(output))
                            Singleton<MainLogger>.Instance.Info($"[NetworkConfig] PowerShell output: (no output, ExitCode={exitCode})");
                        else
                            Singleton<MainLogger>.Instance.Info($"[NetworkConfig] PowerShell output (ExitCode={exitCode}): {output.Trim()}");
                    }
                }
            }
            catch (Exception ex)
            {
                // Start or read failures are caught and logged, so the caller continues to
                // WaitReady as if the restart had run.
                Singleton<MainLogger>.Instance.Error("[NetworkConfig] RestartWithPowerShell Exception: " + ex.Message);
            }
        }


        /// <summary>
        /// NIC 재시작 후 활성화될 때까지 대기
        /// </summary>
        public static void WaitReady(string nicName, int timeoutMs = 7000)
        {
            var sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < timeoutMs)
            {
                // The adapter list is fetched again on every pass because the status changes while
                // the adapter restarts. The name match is exact and case-sensitive.
                var nic = NetworkInterface.GetAllNetworkInterfaces()
                    .FirstOrDefault(n => n.Name == nicName);

                if (nic != null && nic.OperationalStatus == OperationalStatus.Up)
                {
                    Singleton<MainLogger>.Instance.Info("[NetworkConfig] Network restarted successfully!");
                    return;
                }

                Thread.Sleep(500);
            }

            // On timeout the method only logs and returns, so the caller cannot tell this outcome
            // from success.
            Singleton<MainLogger>.Instance.Info($"[!] NIC '{nicName}' not up after {timeoutMs} ms.");
        }
    }

}
