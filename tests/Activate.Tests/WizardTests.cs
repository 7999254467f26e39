/*
 * Runs Program's activation and warning entry points, and the enrolment and login forms, under the
 * scripted User. Each test checks which forms open in which order, which messages appear and what
 * the service logs. Forms records each form once, when it first comes to the top, so each asserted
 * list is the path Program takes for one level, server status and advertisement setting. Enrol and
 * Login return steps that fill the form and click its button. Several of them queued in one Run
 * replay successive attempts on the same form, which stays open after a refusal.
 */
using System;
using System.Windows.Forms;
using WS3LicenseSupport;
using Xunit;

namespace Activate.Tests
{
    /// <summary>
    /// Program's activation and warning loops with their forms, and enrolment and login.
    /// </summary>
    public class WizardTests
    {
        public WizardTests()
        {
            Machine.Reset();
            Machine.Level(2);
        }

        static Func<Form, bool> Enrol(string email, string password, string confirm)
        {
            return User.On<FormEnroll>(f =>
            {
                User.Type(f, "Edit_Username", email, "Edit_Password", password, "Edit_Confirm", confirm);
                User.Click(f, "BtnSubmit");
            });
        }

        static Func<Form, bool> Login(string email, string password)
        {
            return User.On<FormLogin>(f =>
            {
                User.Type(f, "Edit_Username", email, "Edit_Password", password);
                User.Click(f, "BtnLogin");
            });
        }

        [Fact]
        public void NotActivatedGoldAsksFirstThenOpensTheActivationDialog()
        {
            // At level 2 with nothing stored, DoActivate(false) first shows FormPreActivate. Its
            // Activate button leads on to FormActivate; its Cancel button ends with no further
            // form.
            User user = new User().Run(() => Program.DoActivate(false),
                User.On<FormPreActivate>(f => User.Click(f, "BtnActivate")), User.Close<FormActivate>());
            Assert.Equal(new[] { "FormPreActivate", "FormActivate" }, user.Forms);

            user = new User().Run(() => Program.DoActivate(false), User.On<FormPreActivate>(f => User.Click(f, "BtnCancel")));
            Assert.Equal(new[] { "FormPreActivate" }, user.Forms);
        }

        [Fact]
        public void ReactivationSkipsTheQuestionExceptForSilver()
        {
            // Asked to reactivate, Gold goes straight to FormActivate, while Silver at level 1
            // still gets FormPreActivate first.
            User user = new User().Run(() => Program.DoActivate(true), User.Close<FormActivate>());
            Assert.Equal(new[] { "FormActivate" }, user.Forms);

            Machine.Level(1);
            user = new User().Run(() => Program.DoActivate(true), User.Close<FormPreActivate>());
            Assert.Equal(new[] { "FormPreActivate" }, user.Forms);
        }

        [Fact]
        public void SilverWizardLeadsFromWelcomeToEnrolmentToLogin()
        {
            // For Silver with advertising not yet accepted the wizard starts at FormWelcome, then
            // FormEnroll, then FormLogin; closing the login leaves dlgResult at 0.
            Machine.Level(1);
            User user = new User().Run(() => Program.DoActivate(false),
                User.On<FormWelcome>(f => User.Click(f, "BtnNext")),
                User.On<FormEnroll>(f => User.Click(f, "link_GotoLogin")),
                User.Close<FormLogin>());
            Assert.Equal(new[] { "FormWelcome", "FormEnroll", "FormLogin" }, user.Forms);
            Assert.Equal(0, Program.dlgResult);

            License.SetAcceptAdSetting();
            // Once advertising is accepted, the wizard skips FormWelcome and opens FormEnroll
            // first.
            user = new User().Run(() => Program.DoActivate(false), User.Close<FormEnroll>());
            Assert.Equal(new[] { "FormEnroll" }, user.Forms);
        }

        [Fact]
        public void EnrolmentRefusesIncompleteFormsBeforeAnyCall()
        {
            using (Machine.Service service = new Machine.Service())
            {
                User user = new User();
                // Each of the five attempts breaks one rule: empty e-mail, empty password, empty
                // confirmation, a five-letter password, and passwords that differ. A final step
                // closes the form.
                user.Run(() => new FormEnroll().ShowDialog(),
                    Enrol("", "secret1", "secret1"), Enrol("user@mail.example", "", ""), Enrol("user@mail.example", "secret1", ""),
                    Enrol("user@mail.example", "short", "short"), Enrol("user@mail.example", "secret1", "secret2"), User.Close<FormEnroll>());
                Assert.Equal(new[] { "FILL_EMAIL", "FILL_PWD", "FILL_CONFIRM", "PWD_SHORT", "NOTMATCH" }, user.Messages.ConvertAll(Key));
                // The empty log shows that none of these attempts reached the service.
                Assert.Equal("", service.Log.Trim());
            }
        }

        [Fact]
        public void EnrolmentShowsTheRefusalOfTheServiceAndStaysOpen()
        {
            using (Machine.Service service = new Machine.Service())
            {
                User user = new User();
                // The form must stay open after the refusal, so CloseAfter closes it once the
                // message was shown. The log line names the installed serial.
                user.Run(() => new FormEnroll().ShowDialog(), Enrol("user@mail.example", "secret1", "secret1"), user.CloseAfter<FormEnroll>(1));
                Assert.Equal(new[] { "ENROLL_FAIL" }, user.Messages.ConvertAll(Key));
                Assert.Contains("RegisterUser: Enrolment of user@mail.example for serial number 00000-00000-00000-00000 refused.", service.Log);
            }
            string email;
            // A refused enrolment stores no e-mail address and leaves dlgResult at 0.
            Assert.False(License.GetUserEmail(out email));
            Assert.Equal(0, Program.dlgResult);
        }

        [Fact]
        public void EnrolmentAndLoginWithoutTheServiceReportTheNetwork()
        {
            User user = new User();
            user.Run(() => new FormEnroll().ShowDialog(), Enrol("user@mail.example", "secret1", "secret1"), user.CloseAfter<FormEnroll>(1));
            // The same User runs both dialogs and Messages keeps growing, so
            // CloseAfter<FormLogin>(2) waits for the second message, the one the login produced.
            user.Run(() => new FormLogin().ShowDialog(), Login("user@mail.example", "secret1"), user.CloseAfter<FormLogin>(2));
            Assert.Equal(new[] { "NET_FAIL", "NET_FAIL" }, user.Messages.ConvertAll(Key));
        }

        [Fact]
        public void LoginRefusesEmptyFieldsThenShowsTheRefusalOfTheService()
        {
            using (Machine.Service service = new Machine.Service())
            {
                User user = new User();
                user.Run(() => new FormLogin().ShowDialog(),
                    Login("", "secret1"), Login("user@mail.example", ""), Login("user@mail.example", "secret1"), user.CloseAfter<FormLogin>(3));
                Assert.Equal(new[] { "FILL_EMAIL", "FILL_PWD", "ENROLL_FAIL" }, user.Messages.ConvertAll(Key));
                Assert.Contains("LoginUser: Login of user@mail.example", service.Log);
            }
            Assert.Equal(0, Program.dlgResult);
        }

        [Fact]
        public void WarningOfAnExpiredLicenceOffersActivationAndFreeActivation()
        {
            // At Gold level, server status 5 shows FormWarning2. Its Online button opens
            // FormActivate, and its Free button opens FormWelcome.
            Machine.Store("ServerStatus", 5);
            User user = new User().Run(Program.ShowWarning, User.On<FormWarning2>(f => User.Click(f, "BtnOnline")), User.Close<FormActivate>());
            Assert.Equal(new[] { "FormWarning2", "FormActivate" }, user.Forms);

            user = new User().Run(Program.ShowWarning, User.On<FormWarning2>(f => User.Click(f, "BtnFree")), User.Close<FormWelcome>());
            Assert.Equal(new[] { "FormWarning2", "FormWelcome" }, user.Forms);
        }

        [Fact]
        public void WarningOfSilverOffersActivationAndRegistration()
        {
            Machine.Level(1);
            // For Silver, server status 6 shows FormWarning1 instead. Its Online button opens
            // FormActivate, and its Register button opens FormEnroll.
            Machine.Store("ServerStatus", 6);
            User user = new User().Run(Program.ShowWarning, User.On<FormWarning1>(f => User.Click(f, "BtnOnline")), User.Close<FormActivate>());
            Assert.Equal(new[] { "FormWarning1", "FormActivate" }, user.Forms);

            user = new User().Run(Program.ShowWarning, User.On<FormWarning1>(f => User.Click(f, "BtnRegister")), User.Close<FormEnroll>());
            Assert.Equal(new[] { "FormWarning1", "FormEnroll" }, user.Forms);
        }

        [Fact]
        public void NoWarningWithoutServerStatusOrWhenTheServerSaysActivated()
        {
            // These runs have no steps, so any form ShowWarning opened would stay until the 40 s
            // deadline and fail the test. Forms stays empty both with no status stored and with
            // status 0.
            User user = new User().Run(Program.ShowWarning);
            Machine.Store("ServerStatus", LicenseCheckServerStatus.Activate);
            user.Run(Program.ShowWarning);
            Assert.Empty(user.Forms);
        }

        /// <summary>The Activate.sys key of a message that was shown.</summary>
        static string Key(string message)
        {
            // Maps a shown text back to the first key whose text equals it; a text matching no key
            // is returned unchanged, so an unexpected message appears as itself in a failing
            // assertion.
            foreach (string key in new[] { "FILL_EMAIL", "FILL_PWD", "FILL_CONFIRM", "PWD_SHORT", "NOTMATCH", "ENROLL_FAIL", "NET_FAIL" })
                if (Program.GetMsg(key) == message) return key;
            return message;
        }
    }
}
