/*
 * Drives FormActivate through the scripted User and checks three things: what the user is told,
 * what the local service logs, and what licence state remains afterwards. Before each test the
 * constructor clears the stored values and sets product level 2. Tests run one after another on
 * the same machine, so these leftovers would otherwise carry over. ActivateWith builds the step
 * that fills the four serial boxes and clicks Activate. Most tests pair it with a CloseAfter step,
 * so the form closes only after a message was answered and the assertions see that message. Tests
 * that change PATH or WSOption.ini put them back in finally blocks.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using WS3LicenseSupport;
using Xunit;

namespace Activate.Tests
{
    /// <summary>FormActivate: online and telephone activation, buy and trial pages.</summary>
    public class ActivateFormTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with no stored
        /// activation and with level 2, which maps to Gold.
        /// </summary>
        public ActivateFormTests()
        {
            Machine.Reset();
            Machine.Level(2);
        }

        /// <summary>
        /// The step acts only on a FormActivate; groups needs at least four entries, one per serial
        /// box, or indexing throws when the step runs.
        /// </summary>
        static Func<Form, bool> ActivateWith(params string[] groups)
        {
            return User.On<FormActivate>(f =>
            {
                User.Type(f, "SNEdit1", groups[0], "SNEdit2", groups[1], "SNEdit3", groups[2], "SNEdit4", groups[3]);
                User.Click(f, "BtnActivate");
            });
        }

        /// <summary>
        /// Expects three results: the service's refusal text is the only message, verbatim; an
        /// OnlineActivate line is in the service log; and after the service stops, no activation is
        /// stored.
        /// </summary>
        [Fact]
        public void OnlineActivationShowsTheRefusalOfTheService()
        {
            using (Machine.Service service = new Machine.Service())
            {
                User user = new User();
                // CloseAfter(1) closes the form only once the first message box was read and
                // answered, so Run returns with the refusal already in Messages.
                user.Run(() => new FormActivate().ShowDialog(), ActivateWith("ABCDE", "12345", "FGHIJ", "67890"), user.CloseAfter<FormActivate>(1));
                Assert.Equal(new[] { "Serial number ABCDE-12345-FGHIJ-67890 was not activated: this server activates no serial." }, user.Messages);
                Assert.Contains("OnlineActivate:", service.Log);
            }
            Assert.Equal(ActivateType.NotActivated, License.GetActivateType());
        }

        /// <summary>
        /// A first group of three letters breaks the serial shape. The form must show SN_INVALID,
        /// and the empty service log shows that no request reached the service.
        /// </summary>
        [Fact]
        public void MalformedSerialIsRefusedBeforeAnyCall()
        {
            using (Machine.Service service = new Machine.Service())
            {
                User user = new User();
                user.Run(() => new FormActivate().ShowDialog(), ActivateWith("ABC", "12345", "FGHIJ", "67890"), user.CloseAfter<FormActivate>(1));
                Assert.Equal(new[] { Program.GetMsg("SN_INVALID") }, user.Messages);
                Assert.Equal("", service.Log.Trim());
            }
        }

        /// <summary>
        /// No service listens on the configured port here, so two messages are expected in this
        /// order: first the network hint, then the activation failure.
        /// </summary>
        [Fact]
        public void OnlineActivationWithoutTheServiceAsksToCheckTheNetwork()
        {
            User user = new User();
            user.Run(() => new FormActivate().ShowDialog(), ActivateWith("ABCDE", "12345", "FGHIJ", "67890"), user.CloseAfter<FormActivate>(1));
            // The worker also reports the empty response that follows.
            Assert.Equal(new[] { Program.GetMsg("CHECK_NET"), Program.GetMsg("ERROR_ACTIVATE_FAIL") }, user.Messages);
        }

        [Fact]
        public void TelephoneActivationShowsTheRequestAndRefusesAnswers()
        {
            // The expected request code is made before the form opens; split at '-' it must equal
            // the eight request boxes TReq0 to TReq7, read right after switching to telephone
            // mode.
            StringBuilder expected = new StringBuilder(1024);
            LicenseCode.GenLicenseRequestCode_Telephone(expected);
            string[] boxes = null;
            User user = new User();
            // One step covers the whole exchange. The first click has TAns1 at four letters and
            // TAns2 and TAns3 empty, which must give ENTER_ANS. After four full groups of five,
            // the second click must give ANS_INVALID. The timer answers each message box while the
            // click waits.
            user.Run(() => new FormActivate().ShowDialog(), User.On<FormActivate>(f =>
            {
                User.Get<RadioButton>(f, "rbTelephone").Checked = true;
                boxes = Enumerable.Range(0, 8).Select(i => User.Get<TextBox>(f, "TReq" + i).Text).ToArray();
                User.Type(f, "SNEdit1", "ABCDE", "SNEdit2", "12345", "SNEdit3", "FGHIJ", "SNEdit4", "67890", "TAns0", "AAAAA", "TAns1", "BBBB");
                User.Click(f, "BtnActivate");
                User.Type(f, "TAns1", "BBBBB", "TAns2", "CCCCC", "TAns3", "DDDDD");
                User.Click(f, "BtnActivate");
                f.Close();
            }));
            Assert.Equal(expected.ToString().Split('-'), boxes);
            Assert.Equal(new[] { Program.GetMsg("ENTER_ANS"), Program.GetMsg("ANS_INVALID") }, user.Messages);
            Assert.Equal(ActivateType.NotActivated, License.GetActivateType());
        }

        [Fact]
        public void BuyAndTrialOpenTheAddressesOfTheLevelAndCancelCloses()
        {
            // Level 3 selects the platinum addresses. The xdg-open script, put first on PATH,
            // appends each argument it gets to the file opened, so the addresses the form hands
            // over can be read back.
            Machine.Level(3);
            string dir = Path.Combine(Path.GetTempPath(), "activate-open-" + Guid.NewGuid());
            Directory.CreateDirectory(dir);
            string opened = Path.Combine(dir, "opened");
            File.WriteAllText(Path.Combine(dir, "xdg-open"), "#!/bin/sh\necho \"$1\" >> " + opened + "\n");
            Machine.Run("chmod", "+x " + Path.Combine(dir, "xdg-open"));
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
            try
            {
                new User().Run(() => new FormActivate().ShowDialog(), User.On<FormActivate>(f =>
                {
                    User.Click(f, "BtnBuyNow");
                    User.Click(f, "link_FaceWeb");
                    User.Click(f, "BtnCancel");
                }));
                // The opening runs in other processes and may finish after the form closed, so
                // this polls up to 50 times 100 ms, about 5 s, for two lines.
                for (int i = 0; i < 50 && (!File.Exists(opened) || File.ReadAllLines(opened).Length < 2); i++) Thread.Sleep(100);
                // The lines may arrive in either order. Sorting by whether a line contains /try/
                // puts the buy address first, because false sorts before true.
                Assert.Equal(new[] { Program.GetMsg("BUY_ADDR_PLATINUM"), Program.GetMsg("TRY_ADDR_PLATINUM") }, File.ReadAllLines(opened).OrderBy(l => l.Contains("/try/")));
            }
            finally
            {
                // PATH is a variable of the whole test process, so it is restored here; otherwise
                // later tests would still find the script.
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(dir, true);
            }
        }

        [Theory]
        [InlineData(1, "BUY_ADDR_GOLD", "TRY_ADDR_SILVER")]
        [InlineData(2, "BUY_ADDR_GOLD", "TRY_ADDR_GOLD")]
        [InlineData(3, "BUY_ADDR_PLATINUM", "TRY_ADDR_PLATINUM")]
        [InlineData(0, "BUY_ADDR_GOLD", "TRY_ADDR_SILVER")]
        public void AddressesFollowTheLevel(int level, string buy, string trial)
        {
            // Traced from the data: levels 0 and 1 both give the gold buy and silver trial
            // addresses, level 2 gold for both, and only level 3 platinum for both.
            Machine.Level(level);
            Assert.Equal(Program.GetMsg(buy), Program.GetBuyWebAddress());
            Assert.Equal(Program.GetMsg(trial), Program.GetTryWebAddress());
            Assert.StartsWith("http://", Program.GetBuyWebAddress());
        }

        [Fact]
        public void TextsComeFromActivateSysAndOptionsHideTelephone()
        {
            // WSOption.ini in the Data folder beside the binaries decides whether telephone
            // activation is offered. Both values are tried, and the file's text is restored
            // afterwards.
            string option = Path.Combine(Machine.BinDir, "Data", "WSOption.ini");
            string original = File.ReadAllText(option);
            try
            {
                foreach (string value in new[] { "1", "0" })
                {
                    File.WriteAllText(option, "[ACTIVATE]\nTelephoneActivate=" + value + "\n");
                    bool shown = false;
                    new User().Run(() => new FormActivate().ShowDialog(), User.On<FormActivate>(f =>
                    {
                        Assert.Equal("Product Activation", f.Text);
                        Assert.Equal(Program.GetMsg("LB_SN"), User.Get<Label>(f, "label_SN").Text);
                        // BtnActivate is a control with its own private label lblText, so its
                        // caption is read through two levels of reflection.
                        Assert.Equal(Program.GetMsg("BTN_ACTIVATE"), User.Get<Label>(User.Get<Control>(f, "BtnActivate"), "lblText").Text);
                        // shown is true only if both the telephone radio button and the last
                        // request box TReq7 are visible; hiding either makes it false.
                        shown = User.Get<RadioButton>(f, "rbTelephone").Visible && User.Get<TextBox>(f, "TReq7").Visible;
                        f.Close();
                    }));
                    Assert.Equal(value == "1", shown);
                }
            }
            finally
            {
                File.WriteAllText(option, original);
            }
        }
    }
}
