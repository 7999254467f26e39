/*
 * Runs a license activation tool. It first calls for an elevated restart when not running as admin
 * and stops if CheckRunningInstanse reports another instance. Then it either activates silently
 * online ("-auto"), shows expiry or countdown warnings ("-warning"), or leads the user through a
 * wizard of dialogs. Program and the wizard forms share the static dlgResult: each form writes the
 * step it wants next, and Program's loops read it to pick the next form, so a form must set it
 * before closing. The path taken depends on the product level, and all user text and web addresses
 * come from a message file that GetMsg loads once.
 */
using System;
using System.Windows.Forms;

namespace Activate
{
    static class Program
    {
        /// <summary>
        /// Shared step code between Program and the forms. 0 ends a wizard loop, 1 means Welcome
        /// (or "activate online" after a prompt or warning form), 2 Enroll, 3 Login and 4 Finish;
        /// what 1 and 2 mean depends on which form set them.
        /// </summary>
        public static int dlgResult;
        /// <summary>
        /// Message file cache: null until the first GetMsg call builds it, then reused for the rest
        /// of the run.
        /// </summary>
        private static IniFileOp.IniFiles MsgFile;

        /// <summary>
        /// What a wizard form leaves in dlgResult: the step that the loop shows next.
        /// </summary>
        public enum DLG_RESULT
        {
            DLG_OK = 0,         // ends the loop
            DLG_TO_LOGIN = 3,   // FormLogin
            DLG_ENROLL = 4,     // enrolled: FormFinish
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (!WSHelper.VistaSecurity.IsAdmin())
            {
                WSHelper.VistaSecurity.RestartElevated();
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            SingleInstance instanceSingle = new SingleInstance();

            if(instanceSingle.CheckRunningInstanse())
            {
                return;
            }

             //Activate fail or license is expired, do activition online
             //Start this app with a '-auto' parameter
            bool bAlreadyActivated = false;
            // Computed once here and passed on to DoActivate, so a later check inside the wizard
            // does not change which branch is taken.
            bAlreadyActivated = WS3LicenseSupport.License.CheckIfAlreadyActivated();
            // Only args[0] is examined; any further arguments are ignored.
            if(args.Length > 0)
            {
                // Silent activation happens only for an unactivated product that has a serial
                // number saved in the settings; otherwise "-auto" does nothing and no UI is shown.
                if ((!bAlreadyActivated) && (args[0] == "-auto"))
                {
                    string savedSN = "";
                    savedSN = Properties.Settings.Default["SN"].ToString();
                    if (savedSN != null && savedSN.Length > 0)
                    {
                        WSWebService.AutoOnlineActivate(savedSN);
                    }
                }
                // Checked separately from "-auto", so exactly one of the two branches can match a
                // given first argument.
                if (args[0] == "-warning")
                {
                    ShowWarning();
                }
            }
            else
            {
                // With no arguments, an already activated product gets a confirmation first, and
                // only a Yes reaches DoActivate; an unactivated one goes straight to DoActivate.
                if (bAlreadyActivated)
                {
                    string title;
                    // Silver, Gold and Platinum each have their own message key; any other level
                    // falls back to the generic ALREADY_ACTIVATE text.
                    WS3LicenseSupport.ProductType productLevel = WS3LicenseSupport.License.GetProductLevel();
                    if (productLevel == WS3LicenseSupport.ProductType.Silver)
                    {
                        title = GetMsg("ALREADY_SILVER");
                    }
                    else if (productLevel == WS3LicenseSupport.ProductType.Gold)
                    {
                        title = GetMsg("ALREADY_GOLD");
                    }
                    else if (productLevel == WS3LicenseSupport.ProductType.Platinum)
                    {
                        title = GetMsg("ALREADY_PLATINUM");
                    }
                    else
                    {
                        title = GetMsg("ALREADY_ACTIVATE");
                    }

                    DialogResult result = MessageBox.Show(title, GetMsg("TITLE"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                    if (result != DialogResult.Yes)
                    {
                        //No selected.
                        return;
                    }
                }
                //Yes or MessageBox is not displayed:
                DoActivate(bAlreadyActivated);
             }
        }

        public static void DoActivate(bool bAlreadyActivated)
        {
            // Before any dialog runs, dlgResult is preset from the ad setting: 2 starts the Silver
            // wizard at FormEnroll, 1 starts it at FormWelcome.
            WS3LicenseSupport.ProductType productLevel = WS3LicenseSupport.License.GetProductLevel();
            bool acceptAD = WS3LicenseSupport.License.GetAcceptAdSetting();
            if (acceptAD)
            {
                dlgResult = 2;
            }
            else
            {
                dlgResult = 1;
            }

            if (productLevel == WS3LicenseSupport.ProductType.Silver)
            {
                if (!bAlreadyActivated)
                {
                    // Each dialog must change dlgResult to the next step; if a form leaves it
                    // unchanged, the same form opens again. Example: Welcome sets 3, Login sets 4,
                    // Finish sets 0, and the loop ends.
                    while (dlgResult != 0)
                    {
                        switch (dlgResult)
                        {
                            case 1: 
                                {
                                    FormWelcome fw1 = new FormWelcome();
                                    fw1.ShowDialog();
                                    break;
                                }
                            case 2:
                                {
                                    FormEnroll fw2 = new FormEnroll();
                                    fw2.ShowDialog();
                                    break;
                                }

                            case 3:
                                {
                                    FormLogin fw3 = new FormLogin();
                                    fw3.ShowDialog();
                                    break;
                                }

                            case 4:
                                {
                                    FormFinish fw4 = new FormFinish();
                                    fw4.ShowDialog();
                                    break;
                                }
                         }
                     }
                }
                else // Already activate, ask if re-activate now
                {
                    FormPreActivate fpa = new FormPreActivate();
                    fpa.ShowDialog();
                    // If FormPreActivate leaves dlgResult untouched, the 1 or 2 preset from the ad
                    // setting still decides whether FormActivate opens.
                    if (Program.dlgResult == 1)
                    {
                        FormActivate fa = new FormActivate();
                        fa.ShowDialog();
                    }
                }
            }
            else
            {
                // Non-Silver products never use the wizard loop. An unactivated product asks
                // through FormPreActivate, while an activated one skips it because Main already
                // confirmed with the Yes/No box.
                if (!bAlreadyActivated)
                {
                    FormPreActivate fpa = new FormPreActivate();
                    fpa.ShowDialog();
                }
                else
                {
                    // Forces the online activation form below to open without a second prompt.
                    Program.dlgResult = 1; //do activate head
                }
                if (Program.dlgResult == 1) // Gold 
                {
                     FormActivate fa = new FormActivate();
                     fa.ShowDialog();
                }
            }
        }

        public static void ShowWarning()
        {
            int nShowStatus = 0;
            ushort nCountDay = 0;
            WS3LicenseSupport.ProductType level = WS3LicenseSupport.License.GetProductLevel();
            int nLicenseStatus = 0, nActivationStatus = 0;
            // The local check supplies both a status and the days counted down. The server status
            // replaces the local one only when the server call succeeds and reports a non-zero
            // value.
            WS3LicenseSupport.License.GetLocalCheckLicenseStatus(out nLicenseStatus, out nCountDay);
            bool bReturn = WS3LicenseSupport.License.GetServerCheckLicenseStatus(out nActivationStatus);
            nShowStatus = nLicenseStatus;
            if ((bReturn) && (nActivationStatus != 0))
            {
                nShowStatus = nActivationStatus;
            }
            // Status 5 treats the license as having no days left, whatever the local count said.
            if (nShowStatus == 5)
            {
                nCountDay = 0;
            }
            if (level == WS3LicenseSupport.ProductType.Silver)
            {
                // Statuses 0–4 show nothing for Silver, and codes above 6 match no case either, so
                // only 5 and 6 lead to a dialog.
                switch (nShowStatus)
                {
                    case 0: // check server okay but already activate, same as activate
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    // nothing to do
                        break;
                    // server license expire, will never expire for silver
                    case 5:
                    case 6:
                        FormWarning1 fw1 = new FormWarning1(); // warning for expire
                        fw1.ShowDialog();
                        // dlgResult == 1 activate online
                        // 2 --> english name, 3 -->password, 4 --> email address
                        if (Program.dlgResult == 1)
                        {
                             FormActivate fa = new FormActivate();
                             fa.ShowDialog();
                        }
                        else if (dlgResult == 2)
                        {
                            while (dlgResult != 0)
                            {
                                 switch(dlgResult)
                                 {
                                     case 2:
                                     {
                                         FormEnroll fw2 = new FormEnroll();
                                         fw2.ShowDialog();
                                         break;
                                      }
                                     case 3:
                                     {
                                         FormLogin fw3 = new FormLogin();
                                         fw3.ShowDialog();
                                         break;
                                      }
                                     case 4:
                                     {
                                         FormFinish fw4 = new FormFinish();
                                         fw4.ShowDialog();
                                         break;
                                      }
                                 }
                            }
                        }
                        break;
                 }
             }
            else
            {
                // For Gold and Platinum, only status 0 (countdown) and statuses 5–6 (expired) show
                // anything; all other statuses fall to default and show no warning.
                switch (nShowStatus)
                {
                    // check server okay but already activate, same as activate
                    // OR Active but Check subscription failed will not show warning!!
                    default:
                        {
                            break;
                        }
                    case 0:
                        {
                            // Warnings start below 30 days. From 4 to 29 days they also need
                            // IsWarningAllow, while 0–3 days always warn. Example: 10 days with
                            // warnings disallowed shows nothing, and 2 days shows FormWarning3.
                            if (nCountDay < 30)
                            {
                                if ((nCountDay > 3) && (!WS3LicenseSupport.License.IsWarningAllow()))
                                {
                                    break;
                                }
                                FormWarning3 fw3 = new FormWarning3(nCountDay); // warning for count down
                                fw3.ShowDialog();
                                // dlgResult == 1 activate online
                                if (dlgResult == 1)
                                {
                                    FormActivate fa = new FormActivate();
                                    fa.ShowDialog();
                                }
                            }
                            break;
                        }
                    case 5:
                    case 6:
                        {
                            FormWarning2 fw2 = new FormWarning2(); // warning for expire
                            fw2.ShowDialog();
                            // dlgResult == 1 activate online, text = 2 activate offline 
                            if (dlgResult == 1)
                            {
                                FormActivate fa = new FormActivate();
                                fa.ShowDialog();
                            }
                            else if (dlgResult == 2)
                            {
                                // Resets to 1 so the wizard starts at FormWelcome, unlike the
                                // Silver path above, which starts at FormEnroll.
                                Program.dlgResult = 1;
                                while (dlgResult != 0)
                                {
                                     switch(dlgResult)
                                     {
                                     case 1:
                                     {
                                         FormWelcome fw1 = new FormWelcome();
                                         fw1.ShowDialog();
                                         break;
                                     }
                                     case 2:
                                     {
                                         FormEnroll fw22 = new FormEnroll();
                                         fw22.ShowDialog();
                                         break;
                                      }
                                     case 3:
                                     {
                                         FormLogin fw3 = new FormLogin();
                                         fw3.ShowDialog();
                                         break;
                                      }
                                     case 4:
                                     {
                                         FormFinish fw4 = new FormFinish();
                                         fw4.ShowDialog();
                                         break;
                                      }
                                     }
                                }
                            }
                            break;
                        }
                }
            }
        }

        public static string GetMsg(string MsgKey)
        {
            // Lazy load on the first call. The install folder is read from HKLM with the key
            // opened for writing, which needs the elevated rights Main asks for.
            if (MsgFile == null)
            {
                string installFolder = "";

                try
                {
                    Microsoft.Win32.RegistryKey organization = Microsoft.Win32.Registry.LocalMachine;
                    Microsoft.Win32.RegistryKey companyKey = organization.OpenSubKey("software\\cymelor\\torvotia", true);

                    // The folder is concatenated directly with the file name below, so the stored
                    // value must end with a path separator.
                    installFolder = (string)companyKey.GetValue("InstallFolder", "");

                    companyKey.Close();

                    companyKey.Close();
                }
                catch (Exception)
                {
                }

                MsgFile = new IniFileOp.IniFiles(installFolder + "Activate.sys");
            }

            if (MsgFile != null)
            {
                // Entries come from the ACTIVATE section; a missing key gives an empty string, so
                // callers get "" rather than null.
                string str = MsgFile.ReadString("ACTIVATE", MsgKey, "");
                int nIdx = str.IndexOf('\0');
                // Cuts the value at the first NUL, but only when the NUL comes after at least one
                // character. Example: "Yes\0xx" becomes "Yes".
                if (nIdx > 0)
                {
                    str = str.Substring(0, nIdx);
                }

                return str;
            }
            return "";
        }

        public static string GetBuyWebAddress()
        {
            WS3LicenseSupport.ProductType productLevel = WS3LicenseSupport.License.GetProductLevel();
            // Only Platinum has its own purchase address; Silver and Gold both use the Gold one.
            if (productLevel == WS3LicenseSupport.ProductType.Platinum)
            {
                return GetMsg("BUY_ADDR_PLATINUM");
            }
            else
            {
                return GetMsg("BUY_ADDR_GOLD");
            }
        }
        
        public static string GetTryWebAddress()
        {
            WS3LicenseSupport.ProductType productLevel = WS3LicenseSupport.License.GetProductLevel();
            if (productLevel == WS3LicenseSupport.ProductType.Platinum)
            {
                return GetMsg("TRY_ADDR_PLATINUM");
            }
            // Unlike the buy address, each level has its own trial address, and anything that is
            // neither Platinum nor Gold uses the Silver one.
            if (productLevel == WS3LicenseSupport.ProductType.Gold)
            {
                return GetMsg("TRY_ADDR_GOLD");
            }
            return GetMsg("TRY_ADDR_SILVER");
        }
    }
}
