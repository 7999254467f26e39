/*
 * Starts Activate.exe as a separate mono process in the binary folder and checks how each run
 * ends. Start only launches the process. EndsAtOnce waits up to 20 seconds and requires exit code
 * 0. The single-copy test treats the first copy as running once it accepts connections on port
 * 52437.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using WS3LicenseSupport;
using Xunit;

namespace Activate.Tests
{
    /// <summary>Activate.exe started as a user starts it (one copy only, "-auto" and "-warning").</summary>
    public class StartTests
    {
        public StartTests()
        {
            Machine.Reset();
            Machine.Level(2);
        }

        static Process Start(string args)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", Machine.BinDir + "Activate.exe " + args) { UseShellExecute = false, WorkingDirectory = Machine.BinDir };
            return Process.Start(info);
        }

        static void EndsAtOnce(string args)
        {
            using (Process p = Start(args))
            {
                Assert.True(p.WaitForExit(20000), "Activate.exe " + args + " did not end");
                Assert.Equal(0, p.ExitCode);
            }
        }

        [Fact]
        public void SecondStartEndsAtOnceWhileTheFirstRuns()
        {
            using (Process first = Start(""))
            {
                try
                {
                    // Waits up to 200 times 100 ms, about 20 s, for the first copy to listen. The
                    // second copy must then exit with 0 while the first is still running.
                    for (int i = 0; i < 200 && !Machine.Listening(52437); i++) Thread.Sleep(100);
                    Assert.True(Machine.Listening(52437), "the first copy did not start");
                    EndsAtOnce("");
                    Assert.False(first.HasExited);
                }
                finally
                {
                    // The first copy is killed in finally, so it does not keep holding the port
                    // for later tests.
                    first.Kill();
                    first.WaitForExit();
                }
            }
        }

        [Fact]
        public void AutoActivatesQuietlyWithTheSavedSerialOnly()
        {
            string config = Machine.BinDir + "Activate.exe.config";
            string original = File.ReadAllText(config);
            using (Machine.Service service = new Machine.Service())
            {
                try
                {
                    // With the SN setting in Activate.exe.config empty, -auto must end without
                    // contacting the service; the empty log shows that.
                    EndsAtOnce("-auto");
                    Assert.Equal("", service.Log.Trim());

                    // $1 keeps the setting's opening tag and the whitespace after it, and the
                    // empty <value /> is replaced by one holding the serial.
                    File.WriteAllText(config, Regex.Replace(original, "(<setting name=\"SN\" serializeAs=\"String\">\\s*)<value />", "$1<value>" + Machine.Serial + "</value>"));
                    EndsAtOnce("-auto");
                    Assert.Contains("OnlineActivate: Serial number " + Machine.Serial, service.Log);
                }
                finally
                {
                    // The config is restored even if an assertion fails, because every later start
                    // reads it.
                    File.WriteAllText(config, original);
                }
            }
            // The service accepted no activation, so nothing is stored as activated after it
            // stops.
            Assert.Equal(ActivateType.NotActivated, License.GetActivateType());
            // Without the service it ends quietly too.
            WSWebService.AutoOnlineActivate(Machine.Serial);
        }

        [Fact]
        public void WarningWithNothingToWarnEndsAtOnce()
        {
            EndsAtOnce("-warning");
        }
    }
}
