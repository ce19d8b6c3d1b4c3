/*
 * Configures one network adapter in a fixed order: driver registry tweaks, adapter restart and
 * wait, then three netsh calls for MTU 9000, a static IPv4 address and DNS cleared. ApplyForVTrack
 * resolves the adapter from the options' NIC id and hands it to SetEthernetInterfacesForVTrack.
 * The integer result is a status code: 0 for success, 50 for an unknown NIC id, -100 for a failed
 * MTU step, -1 for a null adapter or any exception, or the raw netsh exit code of a failed IP or
 * DNS step. Every step writes its outcome through the shared MainLogger instance.
 */
using NetworkConfigurator.Configuration;
using NetworkConfigurator.Utilities;
using System;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;

namespace NetworkConfigurator.Services
{
    internal sealed class NetworkConfiguratorService
    {
        public int ApplyForVTrack(NetworkConfigOptions options)
        {
            // The NIC is matched on Id, not display name, and case is ignored. The first match is
            // taken.
            var ni = NetworkInterface.GetAllNetworkInterfaces()
                .FirstOrDefault(n => n.Id.Equals(options.NicId, StringComparison.OrdinalIgnoreCase));

            if (ni == null)
            {
                Singleton<MainLogger>.Instance.Error($"[NetworkConfig] NIC not found by Id: = {options.NicId}");
                // 50 is a separate code from the -1, -100 and netsh exit codes returned by
                // SetEthernetInterfacesForVTrack.
                return 50;
            }

            return SetEthernetInterfacesForVTrack(ni);
        }

        /// <summary>
        /// The steps run in order and stop at the first failing netsh call, so a failed MTU step
        /// leaves the IP and DNS settings untouched. The registry and restart steps return nothing,
        /// so they cannot stop the sequence.
        /// </summary>
        public int SetEthernetInterfacesForVTrack(NetworkInterface networkInterface)
        {
            if (networkInterface == null)
                return -1;

            // VTrack Driver 권장 MTU
            string intf = networkInterface.Name;
            string mtuArgs = $@"interface ipv4 set subinterface ""{intf}"" mtu=9000 store=persistent";
            string addressArgs = $@"interface ip set address name=""{intf}"" static 172.16.1.100 255.255.255.0 none";
            string dnsArgs = $@"interface ip set dns name=""{intf}"" source=none";

            try
            {
                // 1) Registry JumboPacket / Buffer 설정 (2048)
                NicRegistryTweaker.ApplyKeySettings(networkInterface, 2048);

                //2) NIC 재시작 + 재활성화 대기
                NicPowerController.RestartWithPowerShell(networkInterface.Name);
                // The later netsh calls look the interface up by the same name. This wait ends
                // after a timeout even when the adapter never comes up, and nothing is returned to
                // show that.
                NicPowerController.WaitReady(networkInterface.Name);

                //3) MTU 9000 (Hyper-V Default Switch 대응)
                var (exitCode, stdout, stderr) = ArgsHelper.RunNetshExtended(mtuArgs);
                ArgsHelper.LogNetshResult("MTU", mtuArgs, exitCode, stdout, stderr);
                // The MTU step also needs non-empty stdout, so an exit code of 0 with blank output
                // still aborts the setup with -100.
                if (exitCode != 0 || string.IsNullOrWhiteSpace(stdout))
                {
                    Singleton<MainLogger>.Instance.Error("[NetworkConfig] ❌ MTU 9000 is mandatory. Auto network setup aborted.");
                    return -100;
                }


                //4) 고정 IP
                (exitCode, stdout, stderr) = ArgsHelper.RunNetshExtended(addressArgs);
                ArgsHelper.LogNetshResult("IP", addressArgs, exitCode, stdout, stderr);
                // Any non-zero exit code, including 1, stops the setup here, and that code is
                // returned unchanged.
                if (exitCode != 0)
                {
                    return exitCode;
                }

                //5) DNS 제거
                (exitCode, stdout, stderr) = ArgsHelper.RunNetshExtended(dnsArgs);
                ArgsHelper.LogNetshResult("DNS", dnsArgs, exitCode, stdout, stderr);
                // Exit code 1 is accepted for DNS, unlike the address step, so a DNS call that
                // returns 1 still ends in overall success.
                if (exitCode != 0 && exitCode != 1)
                {
                    return exitCode;
                }

                Singleton<MainLogger>.Instance.Info("[NetworkConfig] ✔ All Netsh commands finished successfully");
                return 0;
            }
            catch(Exception ex)
            {
                // The exception details are not logged; only this fixed message is written.
                Singleton<MainLogger>.Instance.Error("[NetworkConfig] FAIL!!! to connect to the network!");
                return -1;
            }

        }

        /// <summary>
        /// Applies network configuration using Netsh command
        /// </summary>
        private static int RunNetsh(string arguments, bool readErrorLog = false)
        {
            // Runs netsh directly and returns its exit code. Stderr is read only when readErrorLog
            // is set, and it is logged only if it is non-blank.
            int exitcode;
            string result = null;
            using (Process p = new Process
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = "netsh",
                    Arguments = arguments,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    StandardOutputEncoding = System.Text.Encoding.UTF8,
                    StandardErrorEncoding = System.Text.Encoding.UTF8,
                    Verb = "runas"
                }
            })
            {
                p.Start();
                p.WaitForExit();
                exitcode = p.ExitCode;

                if (readErrorLog)
                {
                    result = p.StandardError.ReadToEnd();
                }
            }
            if (readErrorLog && !string.IsNullOrWhiteSpace(result))
            {
                Singleton<MainLogger>.Instance.Error("[NetworkConfig] netsh error: " + result);
            }

            return exitcode;
        }

    }

}
