/*
 * Turns the raw argument array into three settings: whether the --apply-vtrack flag is present,
 * the value after --nicid and the value after --appLogPath. Parse fills them in one pass, reading
 * each value through GetArgValue, which logs found and missing keys unless called as silent.
 * IsValid is true only when the flag is present and a non-blank NIC id was given.
 */
using System;
using System.Linq;

namespace NetworkConfigurator.Configuration
{
    /// <summary>
    /// Configuration options for the Network Configurator utility, parsed from command-line arguments.
    /// </summary>
    internal sealed class NetworkConfigOptions
    {
        public bool ApplyVTrack { get; private set; }
        public string NicId { get; private set; }
        public string AppLogPath { get; private set; }

        /// <summary>
        /// Both conditions must hold, so a NIC id given without --apply-vtrack still makes the
        /// options invalid.
        /// </summary>
        public bool IsValid => ApplyVTrack && !string.IsNullOrWhiteSpace(NicId);

        public static NetworkConfigOptions Parse(string[] args)
        {
            var options = new NetworkConfigOptions
            {
                ApplyVTrack = args?.Contains("--apply-vtrack", StringComparer.OrdinalIgnoreCase) == true,
                NicId = GetArgValue(args, "--nicid"),
                AppLogPath = GetArgValue(args, "--appLogPath", silent: true)
};

            return options;
        }


        /// <summary>
        /// Returns the token right after the first case-insensitive match of key, or null when args
        /// is null, the key is absent or it is the last token. The next token is not checked, so
        /// "--nicid --apply-vtrack" yields "--apply-vtrack".
        /// </summary>
        internal static string GetArgValue(string[] args, string key, bool silent = false)
        {
            if (args == null) return null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i].Equals(key, StringComparison.OrdinalIgnoreCase))
                {
                    var value = i + 1 < args.Length ? args[i + 1] : null;

                    if (!silent)
                        Singleton<MainLogger>.Instance.Info("[NetworkConfig] arg " + key + " = " + value);

                    return value;
                }
            }

            if (!silent)
                Singleton<MainLogger>.Instance.Error("[NetworkConfig] missing arg " + key);

            return null; // not found
        }


    }

}
