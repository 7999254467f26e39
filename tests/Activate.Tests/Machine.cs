using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Activate.Tests
{
    /// <summary>
    /// This machine as the tests find it: the installer stand-in run for the test folder, the
    /// level of the LicCode stand-in, and the stand-in service started and stopped on demand.
    /// </summary>
    static class Machine
    {
        public static readonly string BinDir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/";
        public static readonly string Stubs = FindStubs();
        public const string Serial = "ABCDE-12345-FGHIJ-67890";

        static Machine()
        {
            Run("python3", Stubs + "install.py " + BinDir + " 00000-00000-00000-00000");
            // The address that App.config gives Activate.exe: under Mono the settings come from the
            // config of the program that runs, here the test host.
            Properties.Settings.Default["Activate_WS3SoftRegister_SoftRegister"] = "http://127.0.0.1:18080/service/SoftRegister.asmx";
        }

        static string FindStubs()
        {
            for (DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent)
            {
                if (Directory.Exists(Path.Combine(d.FullName, "stubs")))
                    return Path.Combine(d.FullName, "stubs") + "/";
            }
            throw new DirectoryNotFoundException("stubs");
        }

        /// <summary>Sets the product level of the LicCode stand-in (1 Silver, 2 Gold, 3 Platinum).</summary>
        public static void Level(int level)
        {
            Environment.SetEnvironmentVariable("LICCODE_PRODUCT_TYPE", level.ToString());
        }

        /// <summary>Clears what earlier tests stored under HKLM\software\cymelor\torvotia\Activate.</summary>
        public static void Reset()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"software\cymelor\torvotia\Activate"))
            {
                foreach (string name in new[] { "ServerStatus", "AcceptAD", "response", "Tresponse", "liccode", "ActivateType", "TSN", "DisableWarning", "EmailAddress" })
                    key.DeleteValue(name, false);
            }
        }

        /// <summary>Stores a value under HKLM\software\cymelor\torvotia\Activate.</summary>
        public static void Store(string name, object value)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"software\cymelor\torvotia\Activate"))
                key.SetValue(name, value);
        }

        public static string Run(string file, string args)
        {
            ProcessStartInfo info = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process p = Process.Start(info))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
                return output;
            }
        }

        public static bool Listening(int port)
        {
            try
            {
                using (TcpClient client = new TcpClient()) { client.Connect("127.0.0.1", port); }
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        /// <summary>Starts the stand-in service; Dispose stops it. Its log is in Log.</summary>
        public sealed class Service : IDisposable
        {
            readonly Process process;
            readonly StringWriter log = new StringWriter();

            public Service()
            {
                ProcessStartInfo info = new ProcessStartInfo("python3", Stubs + "SoftRegisterService.py 18080") { UseShellExecute = false, RedirectStandardError = true };
                process = Process.Start(info);
                process.ErrorDataReceived += (s, e) => { lock (log) log.WriteLine(e.Data); };
                process.BeginErrorReadLine();
                for (int i = 0; i < 100 && !Listening(18080); i++) Thread.Sleep(100);
            }

            public string Log { get { Thread.Sleep(200); lock (log) return log.ToString(); } }

            public void Dispose()
            {
                process.Kill();
                process.WaitForExit();
            }
        }
    }
}
