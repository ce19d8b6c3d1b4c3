/*
 * Tests for the NetworkConfigurator command-line tool: its entry point and exit codes, registry
 * tweaks on a network adapter class key, netsh result logging with hints, argument lookup,
 * timestamp folders and the logger. Each test gets a new temp directory and puts a stubs folder
 * first on PATH. NETSH_STUB_STATE names a state file in that directory, and the tests read netsh's
 * arguments back from it. Dispose restores PATH and removes the adapter subkey that MakeNicKey
 * creates.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using Microsoft.Win32;
using NetworkConfigurator;
using NetworkConfigurator.Services;
using NetworkConfigurator.Utilities;
using Xunit;

namespace Tests
{
    public class NetworkConfiguratorTests : IDisposable
    {
        /// <summary>
        /// Registry class path under which the tests create subkey "0001". Its NetCfgInstanceId
        /// "lo" ties that subkey to the interface whose Id is "lo".
        /// </summary>
        const string ClassPath = @"SYSTEM\CurrentControlSet\Control\Class\{4d36e972-e325-11ce-bfc1-08002be10318}";
        const string NicKey = "0001";

        /// <summary>
        /// Field initializers run for each test instance, so every test gets its own directory, log
        /// files and state file. m_path captures PATH before the constructor changes it.
        /// </summary>
        readonly string m_dir = TestPaths.NewTempDir();
        readonly string m_state;
        readonly string m_path = Environment.GetEnvironmentVariable("PATH");

        public NetworkConfiguratorTests()
        {
            m_state = Path.Combine(m_dir, "netsh.state");
            Environment.SetEnvironmentVariable("NETSH_STUB_STATE", m_state);
            // ":" is the Unix PATH separator. The stubs folder goes first so its netsh is found
            // before any other.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(TestPaths.Root, "stubs") + ":" + m_path);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("PATH", m_path);
            // Passing false means tests that never created the key still dispose without throwing.
            Registry.LocalMachine.DeleteSubKeyTree(ClassPath + @"\" + NicKey, false);
        }

        /// <summary>
        /// With params, creates the Ndi\Params entries the tweaker reads: a *JumboPacket enum of
        /// 1514, 4088 and 9014, a max of 4096 for *ReceiveBuffers and a max of 1024 for
        /// *TransmitBuffers. Without params, only NetCfgInstanceId exists.
        /// </summary>
        static RegistryKey MakeNicKey(bool withParams)
        {
            var key = Registry.LocalMachine.CreateSubKey(ClassPath + @"\" + NicKey);
            key.SetValue("NetCfgInstanceId", "lo");
            if (withParams)
            {
                var jumbo = key.CreateSubKey(@"Ndi\Params\*JumboPacket\Enum");
                foreach (var size in new[] { "1514", "4088", "9014" })
                    jumbo.SetValue(size, size + " Bytes");
                key.CreateSubKey(@"Ndi\Params\*ReceiveBuffers").SetValue("max", "4096");
                key.CreateSubKey(@"Ndi\Params\*TransmitBuffers").SetValue("max", "1024");
            }
            return key;
        }

        // Mono's registry keeps value names in lower case.
        static string ValueOf(RegistryKey key, string name)
        {
            string found = key.GetValueNames().FirstOrDefault(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
            // Returns null when no name matches, or when the value is not a string.
            return found == null ? null : key.GetValue(found) as string;
        }

        static int RunMain(params string[] args)
        {
            // Runs the tool's Main through the assembly's entry point, so the result is Main's own
            // return code, cast to int.
            return (int)typeof(MainLogger).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        string LogText()
        {
            // Reads every .log file together, because the logger adds a timestamp to the file
            // name.
            return string.Concat(Directory.GetFiles(m_dir, "*.log").Select(File.ReadAllText));
        }

        [Fact]
        public void ApplyVTrackSetsRegistryMtuAddressAndDns()
        {
            var key = MakeNicKey(true);

            // Expected results: *JumboPacket takes 9014, the largest enum entry; *ReceiveBuffers
            // becomes 2048 under its 4096 max; *TransmitBuffers becomes 1024. Netsh must then be
            // called three times in order: MTU, static address, DNS.
            Assert.Equal(0, RunMain("--apply-vtrack", "--nicid", "lo", "--appLogPath", m_dir));

            key = Registry.LocalMachine.OpenSubKey(ClassPath + @"\" + NicKey);
            Assert.Equal("9014", ValueOf(key, "*JumboPacket"));
            Assert.Equal("2048", ValueOf(key, "*ReceiveBuffers"));
            Assert.Equal("1024", ValueOf(key, "*TransmitBuffers"));
            Assert.Equal(new[] { "lo mtu=9000 store=persistent", "lo address static 172.16.1.100 255.255.255.0 none", "lo dns source=none" },
                File.ReadAllLines(m_state));
            Assert.Single(Directory.GetFiles(m_dir, "NetworkConfig__*.log"));
            Assert.Contains("All Netsh commands finished successfully", LogText());
        }

        [Fact]
        public void ErrorExits()
        {
            // Exit codes: -1 without --appLogPath, 2 without --apply-vtrack, and 50 when --nicid
            // names no interface.
            Assert.Equal(-1, RunMain("--apply-vtrack", "--nicid", "lo"));
            Assert.Equal(2, RunMain("--nicid", "lo", "--appLogPath", m_dir));
            Assert.Equal(50, RunMain("--apply-vtrack", "--nicid", "nosuch", "--appLogPath", m_dir));
        }

        [Fact]
        public void RefusedMtuAbortsBeforeTheAddress()
        {
            // This netsh script records its arguments, prints "The parameter is incorrect." and
            // exits 1. It sits before the stubs folder on PATH, and chmod makes it executable.
            string refusing = Path.Combine(m_dir, "bin");
            Directory.CreateDirectory(refusing);
            File.WriteAllText(Path.Combine(refusing, "netsh"), "#!/bin/sh\necho \"$*\" >> \"$NETSH_STUB_STATE\"\necho 'The parameter is incorrect.'\nexit 1\n");
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(refusing, "netsh")).WaitForExit();
            Environment.SetEnvironmentVariable("PATH", refusing + ":" + Environment.GetEnvironmentVariable("PATH"));

            // Main returns -100 and the state file holds only the MTU line, so the address and DNS
            // calls never ran. Dispose puts back the PATH saved before both prefixes were added.
            Assert.Equal(-100, RunMain("--apply-vtrack", "--nicid", "lo", "--appLogPath", m_dir));
            Assert.Single(File.ReadAllLines(m_state));
            Assert.Contains("HINT (MTU): The specified MTU value may not be supported", LogText());
        }

        [Fact]
        public void NicKeyWithoutParamsIsLeftAlone()
        {
            MakeNicKey(false);
            // ApplyKeySettings writes to MainLogger, so the log path is set first for LogText to
            // find the message.
            MainLogger.Instance.SetLogFilePath(m_dir, "t");

            NicRegistryTweaker.ApplyKeySettings(NetworkInterface.GetAllNetworkInterfaces().First(n => n.Id == "lo"));

            var key = Registry.LocalMachine.OpenSubKey(ClassPath + @"\" + NicKey);
            // Only NetCfgInstanceId remains, so no setting was added to a key without Ndi\Params.
            Assert.Single(key.GetValueNames());
            Assert.Contains("Ndi\\Params not found", LogText());
        }

        /// <summary>
        /// Each row pairs a netsh label, exit code and stdout with the text expected in the log.
        /// Under exit 1, "The parameter is incorrect." and "Element not found." give label-specific
        /// hints. Exit 2 is reported as NIC not found and exit 5 as access denied, even with empty
        /// output.
        /// </summary>
        [Theory]
        [InlineData("MTU", "mtu=9000", 1, "The parameter is incorrect.", "HINT (MTU): The specified MTU value")]
        [InlineData("DNS", "source=none", 1, "The parameter is incorrect.", "HINT (DNS): The DNS command parameters")]
        [InlineData("IP", "static", 1, "The parameter is incorrect.", "HINT (IP): One or more parameters")]
        [InlineData("DNS", "source=none", 1, "Element not found.", "HINT (DNS): The DNS entry to remove could not be found")]
        [InlineData("MTU", "mtu=9000", 1, "Element not found.", "HINT (MTU): The specified interface or sub-interface")]
        [InlineData("IP", "static", 2, "Element not found.", "NIC not found")]
        [InlineData("IP", "static", 5, "", "Access denied")]
        public void NetshResultsAreLoggedWithHints(string label, string args, int exitCode, string stdout, string expected)
        {
            MainLogger.Instance.SetLogFilePath(m_dir, "t");

            ArgsHelper.LogNetshResult(label, args, exitCode, stdout, "");

            Assert.Contains(expected, LogText());
        }

        [Fact]
        public void SuccessfulNetshGivesNoHint()
        {
            MainLogger.Instance.SetLogFilePath(m_dir, "t");

            // Exit code 0 must log no hint even though stdout carries an error message.
            ArgsHelper.LogNetshResult("MTU", "mtu=9000", 0, "The parameter is incorrect.", "");

            Assert.DoesNotContain("HINT", LogText());
        }

        [Fact]
        public void GetValueTakesTheNextArgument()
        {
            // The flag is matched without regard to case ("--A" is found by "--a"). A flag with no
            // following argument and a null array both give "".
            Assert.Equal("x", ArgsHelper.GetValue(new[] { "--A", "x" }, "--a"));
            Assert.Equal("", ArgsHelper.GetValue(new[] { "--a" }, "--a"));
            Assert.Equal("", ArgsHelper.GetValue(null, "--a"));
        }

        [Fact]
        public void LatestTimestampFolderIsFound()
        {
            // Only names in the yyyyMMdd_HHmmss form count and "logs" is skipped; the latest
            // timestamp wins. A missing directory, or one without such folders, gives null.
            foreach (var name in new[] { "20250101_000000", "20251231_235959", "logs", "20240606_120000" })
                Directory.CreateDirectory(Path.Combine(m_dir, name));

            Assert.Equal(Path.Combine(m_dir, "20251231_235959"), DirectoryHelper.GetLatestTimestampFolder(m_dir));
            Assert.Null(DirectoryHelper.GetLatestTimestampFolder(Path.Combine(m_dir, "missing")));
            Assert.Null(DirectoryHelper.GetLatestTimestampFolder(Path.Combine(m_dir, "logs")));
        }

        [Fact]
        public void LoggerNamesItsFileAndWritesExceptions()
        {
            // The file name becomes this prefix, another "_", the yyyyMMdd_HHmmss time and ".log",
            // as the regex below expects.
            MainLogger.Instance.SetLogFilePath(m_dir, "NetworkConfig_");
            var inner = new ArgumentException("inner fault");

            // Each entry must start with a millisecond timestamp, the level in upper case inside
            // brackets and the context text. The exception type, its message and the inner
            // exception follow.
            MainLogger.Instance.LogException(new InvalidOperationException("outer fault", inner), LogLevel.Fatal, "while testing");

            string file = Assert.Single(Directory.GetFiles(m_dir));
            Assert.Matches(@"NetworkConfig__\d{8}_\d{6}\.log$", file);
            string text = File.ReadAllText(file);
            Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3} \[FATAL\] while testing", text);
            Assert.Contains("Exception: System.InvalidOperationException", text);
            Assert.Contains("Message: outer fault", text);
            Assert.Contains("InnerException:", text);
            Assert.Contains("System.ArgumentException: inner fault", text);
        }
    }
}
