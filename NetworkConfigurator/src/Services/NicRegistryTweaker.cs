/*
 * Finds the registry key of one network adapter and rewrites its advanced driver properties: it
 * sets jumbo-frame values to the largest listed option and caps receive and transmit buffer counts
 * at a given maximum. It walks the all-digit subkeys under the class key and picks the one whose
 * NetCfgInstanceId equals the NIC's Id. In that key's Ndi\Params it sorts each parameter name into
 * one of the three key lists. The new value is written to the adapter key itself and read back for
 * the log. Registry access needs write rights under HKEY_LOCAL_MACHINE.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace NetworkConfigurator.Services
{
    internal static class NicRegistryTweaker
    {
        /// <summary>
        /// Each all-digit subkey of this key holds one adapter's driver settings, and Ndi\Params
        /// lists the advanced properties it exposes.
        /// </summary>
        private const string BaseRegPath =
            @"SYSTEM\CurrentControlSet\Control\Class\{4d36e972-e325-11ce-bfc1-08002be10318}";

        // Jumbo frame 지원 가능한 키 목록
        private static readonly string[] JumboKeys = {
            "jumbopacket","jumboframes","largeframe","jumboframe",
            "jumboframesupport","maxframelen","*jumbopacket"
        };

        /// <summary>
        /// Receive-side and transmit-side names get the same treatment, so the lists are only
        /// checked together.
        /// </summary>
        private static readonly string[] RxKeys = {
            "receivebuffers","receivedescriptors","rxbuffers","rxdescriptors",
            "recvbuffer","recvdescriptors","*receivebuffers"
        };

        private static readonly string[] TxKeys = {
            "transmitbuffers","transmitdescriptors","txbuffers","txdescriptors",
            "xmitbuffer","xmitdescriptors","*transmitbuffers"
        };

        /// <summary>
        /// Apply registry key settings (Jumbo Packet & buffer)
        /// </summary>
        public static void ApplyKeySettings(NetworkInterface nic, int defaultMaxBuffer = 2048)
        {
            Singleton<MainLogger>.Instance.Info($"[NetworkConfig] === Apply NIC settings: {nic.Description} ({nic.Id}) ===");

            // The root is opened writable because each adapter subkey below it is also opened for
            // writing.
            using (var adapters = Registry.LocalMachine.OpenSubKey(BaseRegPath, writable: true))
            {
                if (adapters == null)
                {
                    Singleton<MainLogger>.Instance.Error("[NetworkConfig] Registry root missing");
                    return;
                }

                foreach (var child in adapters.GetSubKeyNames())
                {
                    // Non-numeric subkeys are skipped, so only the numbered per-adapter keys are
                    // checked.
                    if (!Regex.IsMatch(child, @"^\d+$")) continue;

                    using (var rk = adapters.OpenSubKey(child, writable: true))
                    {
                        if (rk == null) continue;

                        var cfgId = rk.GetValue("NetCfgInstanceId") as string;
                        // The comparison ignores case, and a missing NetCfgInstanceId gives null,
                        // which never equals the NIC's Id.
                        if (!string.Equals(cfgId, nic.Id, StringComparison.OrdinalIgnoreCase))
                            continue;

                        Singleton<MainLogger>.Instance.Info("[NetworkConfig] Found NIC key: " + BaseRegPath + @"\" + child);

                        using (var paramRoot = rk.OpenSubKey(@"Ndi\Params", writable: false))
                        {
                            if (paramRoot == null)
                            {
                                Singleton<MainLogger>.Instance.Warning("[NetworkConfig] Ndi\\Params not found. NIC may not expose advanced properties.");
                                // This return leaves the whole method, so no later subkeys are
                                // checked and the final completion message is not logged.
                                return;
                            }

                            bool jumboFound = false;

                            foreach (var subName in paramRoot.GetSubKeyNames())
                            {
                                // The name is lowered and a leading asterisk is removed before
                                // lookup, so "*JumboPacket" is checked as "jumbopacket". The
                                // original subName is still used for the read and the write.
                                var keyLower = subName.ToLowerInvariant().TrimStart('*');
                                using (var sub = paramRoot.OpenSubKey(subName))
                                {
                                    Singleton<MainLogger>.Instance.Info("[NetworkConfig] Checking param: " + subName);

                                    // The "Checking param" line is logged even for a subkey that
                                    // then fails to open.
                                    if (sub == null) continue;

                                    if (JumboKeys.Contains(keyLower))
                                    {
                                        jumboFound = true;
                                        using (var enumKey = sub.OpenSubKey("Enum"))
                                        {
                                            if (enumKey != null)
                                            {
                                                // Enum value names are parsed as integers and sorted
                                                // from largest down, so the names "1514", "4088" and
                                                // "9014" yield the order 9014, 4088, 1514. A
                                                // non-numeric name makes int.Parse throw, and the
                                                // exception leaves this method.
                                                var candidates = enumKey.GetValueNames()
                                                    .Select(v => new { Key = v, Desc = enumKey.GetValue(v) as string })
                                                    .OrderByDescending(x => int.Parse(x.Key))
                                                    .ToList();

                                                Singleton<MainLogger>.Instance.Info("[NetworkConfig] Jumbo candidates:");
                                                foreach (var c in candidates)
                                                    Singleton<MainLogger>.Instance.Info("  - " + c.Key + " = " + c.Desc);

                                                // The top candidate is the largest option the driver
                                                // lists. No write happens if the Enum key has no
                                                // values.
                                                var target = candidates.FirstOrDefault();
                                                if (target != null)
                                                {
                                                    string oldVal = rk.GetValue(subName)?.ToString() ?? "(null)";
                                                    // The value name from Enum is stored as a string in
                                                    // the adapter key, under the parameter's original
                                                    // name.
                                                    rk.SetValue(subName, target.Key, RegistryValueKind.String);
                                                    string newVal = rk.GetValue(subName)?.ToString() ?? "(null)";

                                                    Singleton<MainLogger>.Instance.Info("[NetworkConfig] Set " + subName + ": " + oldVal + " -> " + newVal);

                                                    // The read-back value is compared with the written
                                                    // value to confirm the write took effect.
                                                    if (newVal != target.Key)
                                                        Singleton<MainLogger>.Instance.Warning("[NetworkConfig] ⚠ JumboPacket appears ignored (driver rejected?)");
                                                    else
                                                        Singleton<MainLogger>.Instance.Info("[NetworkConfig] ✔ JumboPacket applied successfully");
                                                }
                                            }
                                        }
                                    }
                                    else if (RxKeys.Contains(keyLower) || TxKeys.Contains(keyLower))
                                    {
                                        var maxStr = sub.GetValue("max")?.ToString();
                                        // Only parameters whose Params entry has a numeric "max"
                                        // are changed; a missing or non-numeric max leaves the
                                        // current value alone.
                                        if (int.TryParse(maxStr, out int maxVal))
                                        {
                                            // The new value is the smaller of the driver's max and
                                            // defaultMaxBuffer. With the default of 2048, a max of
                                            // 4096 gives 2048 and a max of 512 gives 512.
                                            int newVal = Math.Min(maxVal, defaultMaxBuffer);
                                            string oldVal = rk.GetValue(subName)?.ToString() ?? "(null)";

                                            rk.SetValue(subName, newVal.ToString(), RegistryValueKind.String);

                                            string applied = rk.GetValue(subName)?.ToString() ?? "(null)";
                                            Singleton<MainLogger>.Instance.Info("[NetworkConfig] Set " + subName + ": " + oldVal + " -> " + applied);
                                        }
                                    }
                                }
                            }

                            // This warning is per adapter key and reflects only names found in
                            // JumboKeys after the asterisk is trimmed.
                            if (!jumboFound)
                            {
                                Singleton<MainLogger>.Instance.Warning("[NetworkConfig] ⚠ No JumboPacket keys found on NIC (probably unsupported, UI option missing)");
                            }
                        }
                    }
                }
            }

            Singleton<MainLogger>.Instance.Info("[NetworkConfig] === Key Setting completed ===");
        }

    }

}
