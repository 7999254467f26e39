using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;
using System.Net;
using WS3LicenseSupport;
using IniFileOp;
using ButtonDemo;

namespace Activate
{
    public class FormActivate : System.Windows.Forms.Form
    {
        public FormActivate()
        {
            InitializeComponent();

            string SN = "";
            string sEnBtnBuy = "";
            try
            {
                Microsoft.Win32.RegistryKey keyHKLM = Microsoft.Win32.Registry.LocalMachine;
                // Opened writable because CreateSubKey below needs write access; the Activate
                // subkey is created if absent, then reopened read-only for reading.
                Microsoft.Win32.RegistryKey keyWSGrp = keyHKLM.OpenSubKey(@"software\cymelor\360dws", true);

                keyWSGrp.CreateSubKey("Activate");
                Microsoft.Win32.RegistryKey keyAct = keyWSGrp.OpenSubKey("Activate", false);
                SN = (string)keyAct.GetValue("SN", "");
                m_sBuyAddr = (string)keyAct.GetValue("BuyAddr", "");
                sEnBtnBuy = (string)keyAct.GetValue("Buy", "");

                keyAct.Close();
                keyWSGrp.Close();
            }
            catch (Exception /*e*/)
            {
            }

            // 标题
            this.Text = GetMsg("TITLE");

            //绑定控件文字
            label_SN.Text = GetMsg("LB_SN");
            lbDescription.Text = GetMsg("LB_DESC");
            rbOnline.Text = GetMsg("LB_RB_ONLINE");
            rbTelephone.Text = GetMsg("LB_RB_TELEPHONE");
            string strDescTelephone1 = GetMsg("LB_DESC_TELEPHONE1");
            string strDescTelephone2 = GetMsg("LB_DESC_TELEPHONE2");
            lbDescTelephone.Text = strDescTelephone1 + "\n" + strDescTelephone2;
            labelTRequest.Text = GetMsg("LB_TELE_REQUEST");
            labelTAnswer.Text = GetMsg("LB_TELE_ANSWER");
            BtnCancel.Text = GetMsg("BTN_CANCEL");
            BtnBuyNow.Text = GetMsg("BTN_BUY");
            BtnActivate.Text = GetMsg("BTN_ACTIVATE");
            m_InstallSN = SN;

            //清空
            SNEdit1.Text = "";
            SNEdit2.Text = "";
            SNEdit3.Text = "";
            SNEdit4.Text = "";
            // The "1" test comes first so Length is not read when the registry read failed before
            // m_sBuyAddr was set. Buying needs both the flag and a non-empty address; otherwise
            // the button is hidden.
            if (sEnBtnBuy == "1" && m_sBuyAddr.Length > 0)
            {
                m_bEnableBuy = true;
            }
            else
            {
                m_bEnableBuy = false;
                this.BtnBuyNow.Visible = false;
            }
        }
        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        // 关闭按钮
        private clsTranButton btnClose = new clsTranButton();

        [DllImport("shell32.dll")]
        private static extern IntPtr ShellExecute(
            IntPtr hwnd,
            string lpOperation,
            string lpFile,
            string lpParameters,
            string lpDirectory,
            ShowCommands nShowCmd);

        #region ShowCommands enum

        public enum ShowCommands : int
        {
            SW_HIDE = 0,
            SW_SHOWNORMAL = 1,
            SW_NORMAL = 1,
            SW_SHOWMINIMIZED = 2,
            SW_SHOWMAXIMIZED = 3,
            SW_MAXIMIZE = 3,
            SW_SHOWNOACTIVATE = 4,
            SW_SHOW = 5,
            SW_MINIMIZE = 6,
            SW_SHOWMINNOACTIVE = 7,
            SW_SHOWNA = 8,
            SW_RESTORE = 9,
            SW_SHOWDEFAULT = 10,
            SW_FORCEMINIMIZE = 11,
            SW_MAX = 11
        }

        #endregion
        #region 移动窗口及双击最大化（专用于标题栏）
        private const int WM_NCHITTEST = 0x0084;
        private const int HTCLIENT = 0x0001;
        private const int HTCAPTION = 0x0002;
        private readonly Rectangle REC_TITLEBAR = new Rectangle(0, 0, 546, 40);
        private const int HTZOOM = 9;

        private const int WM_SYSCOMMAND = 0x0112;
        private const uint SC_MAXIMIZE = 0xF030;
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
                case WM_NCHITTEST:
                    // The default hit test has to run first; only a result of HTCLIENT is turned
                    // into HTCAPTION, so child controls in the strip keep their own hits.
                    base.WndProc(ref m);

                    if ((int)m.Result == HTCLIENT)
                    {
                        //当鼠标位置在工作区上、且光标位置在标题栏范围内时，则模拟返回标题栏点击（指定此位置为标题栏，则自动实现了掠过显示最大化按钮，及双击最大化/还原功能）
                        Point p = new Point(0, 0);
                        // LParam packs the cursor's screen position, x in the low 16 bits and y in
                        // the high 16; subtracting Left and Top makes it form-relative. With the
                        // form at (600, 300) and the cursor at (700, 320), p is (100, 20), inside
                        // the 546x40 strip, so the hit reports HTCAPTION and the borderless form
                        // can be dragged from there.
                        p.X = 0xFFFF & (int)m.LParam;
                        p.Y = 0xFFFF & ((int)m.LParam >> 16);
                        p.X = p.X - this.Left;
                        p.Y = p.Y - this.Top;
                        if (REC_TITLEBAR.Contains(p))
                        {
                            m.Result = (IntPtr)(HTCAPTION);
                        }
                    }
                    return;
                case WM_SYSCOMMAND:
                    //当触发最大化时，中断后续动作。（当此参数缺失时，双击标题栏也能最大化到整个桌面上）
                    //当窗体具备最大化动作时，此处判断菜单值位置不同，如果有关注的菜单，则指定正确的位置，直接中断后续动作
                    if ((int)(IntPtr)m.WParam == SC_MAXIMIZE)
                    {
                        // Returning without calling the base swallows the maximize, so a
                        // double-click on the fake caption cannot enlarge the dialog.
                        return;
                    }
                    break;
            }
            base.WndProc(ref m);
        }
        #endregion
 
        /// <summary>
        /// Draws the icon at ptStart and the title into a 300x25 box at (65, 10) on the bitmap
        /// itself, so the caller's image is changed. A null background skips all drawing.
        /// </summary>
        private void InitTitlebar(Bitmap BGImage, Point ptStart, Bitmap AppIcon, string strTitle)
        {
            if (BGImage == null)
            {
                return;
            }

            Graphics g = Graphics.FromImage(BGImage);
            g.DrawImage(AppIcon
                , new Rectangle(ptStart, new Size(AppIcon.Width, AppIcon.Height))
                , new Rectangle(0, 0, AppIcon.Width, AppIcon.Height)
                , GraphicsUnit.Pixel);

            // 添加字符
            Font drawFont = new Font("Arial", 16, FontStyle.Bold, GraphicsUnit.Point);
            Rectangle rec = new Rectangle(65, 10, 300, 25);
            Brush fontBrush = new SolidBrush(Color.FromArgb(218, 218, 218));
            StringFormat drawf = new StringFormat();
            drawf.Alignment = StringAlignment.Near;
            drawf.LineAlignment = StringAlignment.Center;
            g.DrawString(strTitle, drawFont, fontBrush, rec, drawf);
            g.Dispose();
            fontBrush.Dispose();
            drawFont.Dispose();
        }

        public static string GetMsg(string MsgKey)
        {
            // The message file is opened once and shared by every instance through the static
            // field. InstallFolder is joined without a separator, so it must end with one:
            // "C:\App\" gives "C:\App\Activate.sys"; if the read fails the path is the bare file
            // name.
            if (MsgFile == null)
            {
                string szInstallFolder = "";
                try
                {
                    Microsoft.Win32.RegistryKey keyHKLM = Microsoft.Win32.Registry.LocalMachine;
                    Microsoft.Win32.RegistryKey keyWSGrp = keyHKLM.OpenSubKey(@"software\cymelor\360dws", true);
                    szInstallFolder = (string)keyWSGrp.GetValue("InstallFolder", "");
                    keyWSGrp.Close();
                    keyWSGrp.Close();
                }
                catch (Exception /*e*/)
                {
                }
                MsgFile = new IniFiles(szInstallFolder + "Activate.sys");
            }
            if (MsgFile != null)
            {
                // A missing key in the ACTIVATE section yields an empty string.
                return MsgFile.ReadString("ACTIVATE", MsgKey, "");
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Reads the option file on every call; a missing file, section or key yields 0.
        /// </summary>
        public static int GetOption(string ValueName)
        {
            string szInstallFolder = "";
            try
            {
                Microsoft.Win32.RegistryKey keyHKLM = Microsoft.Win32.Registry.LocalMachine;
                Microsoft.Win32.RegistryKey keyWSGrp = keyHKLM.OpenSubKey(@"software\cymelor\360dws", true);
                szInstallFolder = (string)keyWSGrp.GetValue("InstallFolder", "");
                keyWSGrp.Close();
                keyWSGrp.Close();
            }
            catch (Exception /*e*/)
            {

            }
            IniFiles WSOptionFile = new IniFiles(szInstallFolder + "Data\\WSOption.ini");
            if (WSOptionFile != null)
            {
                return WSOptionFile.ReadInteger("ACTIVATE", ValueName, 0);
            }
            else
            {
                return 0;
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.BtnCancel_Click(sender,e);
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            // The online worker is stopped before closing so it cannot report back to a closed
            // form.
            if(ActivThread != null && ActivThread.IsAlive)
            {
                ActivThread.Abort();
            }
            this.Close();
        }

        private void BtnBuyNow_Click(object sender, EventArgs e)
        {
            if (m_bEnableBuy)
            {
                string url = m_sBuyAddr;
                ShellExecute(IntPtr.Zero, "open", url, "", "",
                             ShowCommands.SW_SHOWNORMAL);
            }
        }

        private void BtnActivate_Click(object sender, EventArgs e)
        {
            // Once activated, further clicks do nothing until the dialog closes.
            if(m_bActivated)
            {
                return;
            }

            // 先解析序列号
            WSSN wssn;
            // The four 5-character boxes are joined as "AAAAA-BBBBB-CCCCC-DDDDD"; a non-zero parse
            // result rejects it before any busy state is entered.
            string strSN = SNEdit1.Text + "-" +
                        SNEdit2.Text + "-" +
                        SNEdit3.Text + "-" +
                        SNEdit4.Text;
            int iRet = clsSN.wssn_parse(strSN, out wssn);
            if (iRet != 0)
            {
                MessageBox.Show(GetMsg("SN_INVALID")
                    , this.Text
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Error);
                return;
            }

            UI_Busy();

            // 看看是联网激活（0）还是电话激活（1）
            if(bActivateType == 1)
            {
                // 电话激活
                DoTelephoneActivate();
                // Telephone activation runs synchronously on the UI thread, so the controls are
                // re-enabled right away; the online path re-enables them from its thread
                // procedure.
                UI_Not_Busy();
                return;
            }


            // 线程联网激活
            ActivThread = new Thread(new ThreadStart(this.OnlineActivateThreadProc));
            ActivThread.Start();
           
        }

        /// <summary>
        /// Locks the serial boxes and the Activate button so the serial cannot change while an
        /// attempt runs.
        /// </summary>
        private void UI_Busy()
        {
            SNEdit1.Enabled = false;
            SNEdit2.Enabled = false;
            SNEdit3.Enabled = false;
            SNEdit4.Enabled = false;
            BtnActivate.Enabled = false;

            ActivPgBar.Visible = true;
            ActivPgBar.Style = ProgressBarStyle.Marquee;

        }

        /// <summary>
        /// The bar stays visible but is reset to an empty block style after each attempt.
        /// </summary>
        private void UI_Not_Busy()
        {
            SNEdit1.Enabled = true;
            SNEdit2.Enabled = true;
            SNEdit3.Enabled = true;
            SNEdit4.Enabled = true;
            BtnActivate.Enabled = true;

            ActivPgBar.Visible = true;
            ActivPgBar.Style = ProgressBarStyle.Blocks;
            ActivPgBar.Value = 0;
            ActivPgBar.Refresh();
        }

        // 这是一个线程联网激活过程。
        // 安装激活过程不能直接在主UI上进行，否则界面会挂起来
        private void OnlineActivateThreadProc()
        {
            int iRet = (int)LicenseCode.ReturnValue.RET_FAILURE;

            string strSN = SNEdit1.Text + "-" +
                           SNEdit2.Text + "-" +
                           SNEdit3.Text + "-" +
                           SNEdit4.Text;
            string retCode = "";

            try
            {
                iRet = LicenseCode.OnlineActivate(strSN, m_InstallSN, out retCode);
            }
            catch (WebException /*webException_0*/)
            {
                //CheckConnection
                MessageBox.Show(this,
                    GetMsg("CHECK_NET"),
                    this.Text,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (ThreadAbortException /*e*/)
            {
            }
            catch (System.Exception error)
            {
                MessageBox.Show(error.Message,
                    this.Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }

            UI_Not_Busy();

            // A success code counts only with a non-empty response; otherwise it is treated as a
            // plain failure and m_strResponse stays unset.
            if (retCode == null || retCode.Length == 0)
            {
                iRet = (int)LicenseCode.ReturnValue.RET_FAILURE;
            }

            switch (iRet)
            {

                // 激活成功

                case (int)LicenseCode.ReturnValue.RET_OK:
                    m_bActivated = true;
                    this.m_strResponse = retCode;
                    MessageBox.Show(GetMsg("ERROR_ACTIVATE_OK")
                        , this.Text
                        , MessageBoxButtons.OK
                        , MessageBoxIcon.Information);
                    break;

                // 激活不成功，请重试
                case (int)LicenseCode.ReturnValue.RET_BASE64_FAILURE:
                case (int)LicenseCode.ReturnValue.RET_SERVER_FAILURE:
                case (int)LicenseCode.ReturnValue.RET_FAILURE:
                case (int)LicenseCode.ReturnValue.RET_WEBSERVICE_INVALIDSN:
                case (int)LicenseCode.ReturnValue.RET_WEBSERVICE_CREATEDEVICEDOWNLOADFAILED:
                    MessageBox.Show(this
                        , GetMsg("ERROR_ACTIVATE_FAIL")
                        , this.Text
                        , MessageBoxButtons.OK
                        , MessageBoxIcon.Error);
                    break;

                // 序列号错
                // 除了下列情况可能会造成序列号错：
                // 1. 服务返回该错误
                // 2. 激活码类型错误
                // 3. 服务响应序列号和请求原始序列号不匹配
                case (int)LicenseCode.ReturnValue.RET_WEBSERVICE_SNINACTIVE:
                case (int)LicenseCode.ReturnValue.RET_INVALID_SN:
                    MessageBox.Show(this
                        , GetMsg("ERROR_CANNT_ACTIVATE")
                        , this.Text
                        , MessageBoxButtons.OK
                        , MessageBoxIcon.Error);
                    break;

                // 递归激活
                case (int)LicenseCode.ReturnValue.RET_WEBSERVICE_RECURSIVE:
                    MessageBox.Show(this
                        , GetMsg("ERROR_REINSTALL")
                        , this.Text
                        , MessageBoxButtons.OK
                        , MessageBoxIcon.Error);
                    break;

                // 过期
                // 由请求授权申请码之日开始计算。
                // 你可以选择瞬间过期。只要让服务器返回过期失效
                case (int)LicenseCode.ReturnValue.RET_WEBSERVICE_OVER_TIME:
                    MessageBox.Show(this
                        , GetMsg("ERROR_SN_EXPIRED")
                        , this.Text
                        , MessageBoxButtons.OK
                        , MessageBoxIcon.Error);
                    break;
                // Any other return code ends silently, with the dialog left open for another try.
                default:
                    break;
            }

            // The dialog closes only after a success message has been shown.
            if (m_bActivated)
            {
                this.ActivateFinish();
            }
        }

        private void DoTelephoneActivate()
        {
            int iRet = (int)LicenseCode.ReturnValue.RET_FAILURE;

            string strSN = SNEdit1.Text + "-" +
                        SNEdit2.Text + "-" +
                        SNEdit3.Text + "-" +
                        SNEdit4.Text;

            string strSNAns;

            // Every answer box must hold exactly 5 characters; nothing is sent otherwise.
            if (TAnss[0].Text.Length != 5 || TAnss[1].Text.Length != 5 ||
               TAnss[2].Text.Length != 5 || TAnss[3].Text.Length != 5)
            {
                MessageBox.Show(GetMsg("ENTER_ANS"));
                return;
            }

            strSNAns = TAnss[0].Text + "-" +
                       TAnss[1].Text + "-" +
                       TAnss[2].Text + "-" +
                       TAnss[3].Text;

            string SN = "";
            try
            {
                Microsoft.Win32.RegistryKey keyHKLM = Microsoft.Win32.Registry.LocalMachine;
                Microsoft.Win32.RegistryKey keyWSGrp = keyHKLM.OpenSubKey(@"software\cymelor\360dws", true);

                keyWSGrp.CreateSubKey("Activate");
                Microsoft.Win32.RegistryKey keyAct = keyWSGrp.OpenSubKey("Activate", false);

                SN = (string)keyAct.GetValue("SN", "");

                keyAct.Close();
                keyWSGrp.Close();
            }
            catch (Exception /*e*/)
            {
            }

            // A stored installer serial must be 23 characters, four groups of 5 plus three dashes;
            // any other value is replaced with a fixed one of the same shape.
            if((SN == null)||(SN.Length != 23))
            {
                SN = "00000-00000-00000-00000";
            }

            try
            {
                iRet = LicenseCode.TelephoneActivate(strSN, SN, TeleReq, strSNAns);
            }
            catch (System.Exception error)
            {
                MessageBox.Show(error.Message,
                    this.Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }

            if (iRet == (int)clsSN.ReturnValue.RET_OK)
            {
                MessageBox.Show(GetMsg("ERROR_ACTIVATE_OK")
                    , this.Text
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Information);
                m_bActivated = true;
                // For telephone activation the answer code typed in becomes the stored response.
                this.m_strResponse = strSNAns;
            }

            else if (iRet == (int)clsSN.ReturnValue.RET_INVALID_SN)
            {
                MessageBox.Show(GetMsg("SN_INVALID"));
            }
            else
            {
                MessageBox.Show(GetMsg("ANS_INVALID"));
            }

            if(m_bActivated)
            {
                ActivateFinish();
            }
        }

        // 线程安全的关闭方式。
        private delegate void ActivateFinishCallback();
        /// <summary>
        /// Marshals the close onto the UI thread when called from the activation thread; on the UI
        /// thread it closes directly.
        /// </summary>
        private void ActivateFinish()
        {
            if (this.InvokeRequired)
            {
                ActivateFinishCallback d = new ActivateFinishCallback(this.ActivateFinish);
                this.Invoke(d);
            }
            else
            {
                this.Close();
            }
        }

        /// <summary>
        /// Focus moves on at 5 characters, matching MaxLength, so a serial can be typed straight
        /// through; the last box has no handler.
        /// </summary>
        private void SNEdit1_TextChanged(object sender, EventArgs e)
        {
            if(SNEdit1.Text.Length == 5)
            {
                SNEdit2.Focus();
                SNEdit2.SelectAll();
            }
        }

        private void SNEdit2_TextChanged(object sender, EventArgs e)
        {
            if(SNEdit2.Text.Length == 5)
            {
                SNEdit3.Focus();
                SNEdit3.SelectAll();
            }
        }

        private void SNEdit3_TextChanged(object sender, EventArgs e)
        {
            if(SNEdit3.Text.Length == 5)
            {
                SNEdit4.Focus();
                SNEdit4.SelectAll();
            }
        }

        private void FormActivate_Load(object sender, System.EventArgs e)
        {

            // 已经激活过否
            this.m_bActivated = false;
            this.bActivateType = 0;

            Bitmap back = global::Activate.Properties.Resources.EWBG;
            InitTitlebar(back, new Point(25, 6), global::Activate.Properties.Resources.ActivationIcon, GetMsg("TITLE"));
            this.BackgroundImage = back;
            // Matches the designer ClientSize; with no border the form size and client size are
            // equal.
            this.Size = new Size(682, 511);

            BtnActivate.Size = new Size(79, 20);
            BtnActivate.FocusImage = global::Activate.Properties.Resources.StdBtn_Focus;
            BtnActivate.UnfocusImage = global::Activate.Properties.Resources.StdBtn_Unfocus;                
            BtnActivate.DisableImage = global::Activate.Properties.Resources.StdBtn_Disable;    
            BtnActivate.TransparentKey = Color.Red;
            BtnActivate.BackColor = Color.Transparent;
            BtnActivate.IsShowText = true;
            BtnActivate.UnfocusColor = Color.FromArgb(255, 255, 255);
            BtnActivate.FocusColor = Color.FromArgb(255, 255, 255);
            BtnActivate.DisableColor = Color.FromArgb(105, 105, 105);
            BtnActivate.Left = 480;
            BtnActivate.Top = 480;

            BtnCancel.FocusImage = global::Activate.Properties.Resources.StdBtn_Focus;
            BtnCancel.UnfocusImage = global::Activate.Properties.Resources.StdBtn_Unfocus;
            BtnCancel.DisableImage = global::Activate.Properties.Resources.StdBtn_Disable;
            BtnCancel.TransparentKey = Color.Red;
            BtnCancel.BackColor = Color.Transparent;
            BtnCancel.IsTransparent = true;
            BtnCancel.UnfocusColor = Color.FromArgb(255, 255, 255);
            BtnCancel.FocusColor = Color.FromArgb(255, 255, 255);
            BtnCancel.DisableColor = Color.FromArgb(105, 105, 105);
            BtnCancel.Left = 565;
            BtnCancel.Top = 480;

            BtnBuyNow.FocusImage = global::Activate.Properties.Resources.StdBtn_Focus;
            BtnBuyNow.UnfocusImage = global::Activate.Properties.Resources.StdBtn_Unfocus;
            BtnBuyNow.DisableImage = global::Activate.Properties.Resources.StdBtn_Disable;
            BtnBuyNow.TransparentKey = Color.Red;
            BtnBuyNow.BackColor = Color.Transparent;
            BtnBuyNow.IsTransparent = true;
            BtnBuyNow.UnfocusColor = Color.FromArgb(255, 255, 255);
            BtnBuyNow.FocusColor = Color.FromArgb(255, 255, 255);
            BtnBuyNow.DisableColor = Color.FromArgb(105, 105, 105);
            BtnBuyNow.Left = 395;
            BtnBuyNow.Top = 480;

            // Close Button
            btnClose.FocusImage = global::Activate.Properties.Resources.Close_Focus;
            btnClose.UnfocusImage = global::Activate.Properties.Resources.Close_Unfocus;
            btnClose.DisableImage = global::Activate.Properties.Resources.Close_Disable;
            btnClose.Size = new Size(21, 20);
            btnClose.Left = 650;
            btnClose.Top = 10;
            btnClose.Visible = true;
            btnClose.IsTransparent = false;
            btnClose.BackColor = Color.Transparent;
            btnClose.IsShowText = false;
            btnClose.Click += new System.EventHandler(this.btnClose_Click);
            this.Controls.Add(btnClose);

            ActivPgBar.Visible = false;

            // The arrays are built here, not in the constructor; handlers that index TReqs or
            // TAnss rely on Load having run first.
            TReqs = new TextBox[8];
            TReqs[0] = TReq0;
            TReqs[1] = TReq1;
            TReqs[2] = TReq2;
            TReqs[3] = TReq3;
            TReqs[4] = TReq4;
            TReqs[5] = TReq5;
            TReqs[6] = TReq6;
            TReqs[7] = TReq7;

            TAnss = new TextBox[4];
            TAnss[0] = TAns0;
            TAnss[1] = TAns1;
            TAnss[2] = TAns2;
            TAnss[3] = TAns3;

            // 如果WSOption.ini中TelephoneActivate=0, 则不显示任何telephone activation 控件
            if(GetOption("TelephoneActivate") == 0)
            {
                foreach (var t in TReqs)
                {
                    t.Visible = false;
                }
                foreach (var t in TAnss)
                {
                    t.Visible = false;
                }

                rbTelephone.Visible = false;
                lbDescTelephone.Visible = false;
                labelTRequest.Visible = false;
                labelTAnswer.Visible = false;
            }
        }

        private void StartWebLockSmith()
        {
            string url = "http://bj.cymelor.example/wsregister/redirect.aspx?LicenseCode=" + this.m_strResponse;
            ShellExecute(IntPtr.Zero, "open", url, "", "",
                         ShowCommands.SW_SHOWNORMAL);
        }

        private void rbTelephone_CheckedChanged(object sender, EventArgs e)
        {
            int i;

            // CheckedChanged fires on uncheck as well as check; leaving telephone mode makes the
            // answer boxes read-only again.
            if(!rbTelephone.Checked)
            {
                for(i=0; i < 4; ++i)
                {
                    TAnss[i].ReadOnly = true;
                }
                return;
            }

            for(i=0; i < 4; ++i)
            {
                TAnss[i].ReadOnly = false;
            }

            StringBuilder sLicenseRequstCode = new StringBuilder(1024);
            if(LicenseCode.GenLicenseRequestCode_Telephone(sLicenseRequstCode) == 0)
            {
                // The dashes are stripped so the code splits evenly: exactly 40 characters fill
                // the 8 boxes with 5 each, box i taking Substring(i * 5, 5), e.g. box 3 gets
                // characters 15 to 19. Any other length leaves the boxes as they were.
                sLicenseRequstCode.Replace("-", "");
                TeleReq = sLicenseRequstCode.ToString();
                if (TeleReq.Length == 40)
                {
                    for (i=0; i <8; ++i)
                    {
                        TReqs[i].Text = TeleReq.Substring(i * 5, 5);

                    }
                }
            }

            TAnss[0].Focus();
            // Only the checked path selects telephone activation; BtnActivate_Click branches on
            // this value.
            bActivateType = 1;
        }

        private void rbOnline_CheckedChanged(object sender, EventArgs e)
        {
            // Runs on both check and uncheck, and resets to online either way.
            bActivateType = 0;
            foreach(TextBox t in TReqs)
            {
                t.Text = "";
            }
        }

        /// <summary>
        /// Same auto-advance for the answer code boxes.
        /// </summary>
        private void TAns0_TextChanged(object sender, EventArgs e)
        {
            if (TAns0.Text.Length == 5)
            {
                TAns1.Focus();
                TAns1.SelectAll();
            }
        }

        private void TAns1_TextChanged(object sender, EventArgs e)
        {
            if(TAns1.Text.Length == 5)
            {
                TAns2.Focus();
                TAns2.SelectAll();
            }
        }

        private void TAns2_TextChanged(object sender, EventArgs e)
        {
            if(TAns2.Text.Length == 5)
            {
                TAns3.Focus();
                TAns3.SelectAll();
            }
        }

        // 字段声明
        private IContainer components;					// 必要的设计器变量。
        private clsTranButton BtnActivate;              // 激活按钮
        private clsTranButton BtnCancel;                // 取消按钮
        private clsTranButton BtnBuyNow;                // "立即购买"按钮

        private TextBox SNEdit1;                        // 序列号 1
        private TextBox SNEdit2;                        // 序列号 2
        private TextBox SNEdit3;                        // 序列号 3
        private TextBox SNEdit4;                        // 序列号 4
        private Label label_SN;                         // "序列号" 标签

        private ProgressBar ActivPgBar;                 // 激活进度条

        private Thread ActivThread;	                    // 线程
        private bool m_bActivated;		// 是否已经激活了

        /// <summary>
        /// Holds the response of a successful activation: the service's code online, the typed
        /// answer by telephone.
        /// </summary>
        private string m_strResponse;
        private bool		m_bEnableBuy;      // 是否可以购买
        private string      m_sBuyAddr;     // 购买的URL地址
        private string m_InstallSN;		// 安装包的序列号  00000-00000-00000-00000

        // for ini file
        private static IniFiles MsgFile = null;

        private RadioButton rbOnline;
        private RadioButton rbTelephone;
        private Label lbDescription;

        private TextBox TReq1;
        private TextBox TReq2;
        private TextBox TReq3;
        private TextBox TReq4;
        private TextBox TReq5;
        private TextBox TReq6;
        private TextBox TReq7;

        private TextBox TReq0;

        // telephone activation
        private int bActivateType;
        private Label labelTRequest;
        private Label labelTAnswer;

        /// <summary>
        /// The telephone request code with its dashes removed.
        /// </summary>
        private string TeleReq;

        private TextBox TAns0;
        private TextBox TAns1;
        private TextBox TAns2;
        private TextBox TAns3;

        private Label lbDescTelephone;
        private TextBox[] TReqs;
        private TextBox[] TAnss;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormActivate));
            this.SNEdit1 = new System.Windows.Forms.TextBox();
            this.SNEdit2 = new System.Windows.Forms.TextBox();
            this.SNEdit3 = new System.Windows.Forms.TextBox();
            this.SNEdit4 = new System.Windows.Forms.TextBox();
            this.label_SN = new System.Windows.Forms.Label();
            this.ActivPgBar = new System.Windows.Forms.ProgressBar();
            this.rbOnline = new System.Windows.Forms.RadioButton();
            this.rbTelephone = new System.Windows.Forms.RadioButton();
            this.lbDescription = new System.Windows.Forms.Label();
            this.TReq1 = new System.Windows.Forms.TextBox();
            this.TReq2 = new System.Windows.Forms.TextBox();
            this.TReq3 = new System.Windows.Forms.TextBox();
            this.TReq4 = new System.Windows.Forms.TextBox();
            this.TReq5 = new System.Windows.Forms.TextBox();
            this.TReq6 = new System.Windows.Forms.TextBox();
            this.TReq7 = new System.Windows.Forms.TextBox();
            this.TReq0 = new System.Windows.Forms.TextBox();
            this.labelTRequest = new System.Windows.Forms.Label();
            this.labelTAnswer = new System.Windows.Forms.Label();
            this.TAns0 = new System.Windows.Forms.TextBox();
            this.TAns1 = new System.Windows.Forms.TextBox();
            this.TAns2 = new System.Windows.Forms.TextBox();
            this.TAns3 = new System.Windows.Forms.TextBox();
            this.lbDescTelephone = new System.Windows.Forms.Label();
            this.BtnCancel = new ButtonDemo.clsTranButton();
            this.BtnActivate = new ButtonDemo.clsTranButton();
            this.BtnBuyNow = new ButtonDemo.clsTranButton();
            this.SuspendLayout();
            // 
            // SNEdit1
            // 
            this.SNEdit1.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.SNEdit1.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SNEdit1.Location = new System.Drawing.Point(66, 115);
            this.SNEdit1.MaxLength = 5;
            this.SNEdit1.Name = "SNEdit1";
            this.SNEdit1.Size = new System.Drawing.Size(45, 21);
            this.SNEdit1.TabIndex = 0;
            this.SNEdit1.TextChanged += new System.EventHandler(this.SNEdit1_TextChanged);
            // 
            // SNEdit2
            // 
            this.SNEdit2.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.SNEdit2.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SNEdit2.Location = new System.Drawing.Point(127, 115);
            this.SNEdit2.MaxLength = 5;
            this.SNEdit2.Name = "SNEdit2";
            this.SNEdit2.Size = new System.Drawing.Size(45, 21);
            this.SNEdit2.TabIndex = 1;
            this.SNEdit2.TextChanged += new System.EventHandler(this.SNEdit2_TextChanged);
            // 
            // SNEdit3
            // 
            this.SNEdit3.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.SNEdit3.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SNEdit3.Location = new System.Drawing.Point(188, 115);
            this.SNEdit3.MaxLength = 5;
            this.SNEdit3.Name = "SNEdit3";
            this.SNEdit3.Size = new System.Drawing.Size(45, 21);
            this.SNEdit3.TabIndex = 2;
            this.SNEdit3.TextChanged += new System.EventHandler(this.SNEdit3_TextChanged);
            // 
            // SNEdit4
            // 
            this.SNEdit4.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.SNEdit4.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SNEdit4.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.SNEdit4.Location = new System.Drawing.Point(249, 115);
            this.SNEdit4.MaxLength = 5;
            this.SNEdit4.Name = "SNEdit4";
            this.SNEdit4.Size = new System.Drawing.Size(45, 21);
            this.SNEdit4.TabIndex = 3;
            // 
            // label_SN
            // 
            this.label_SN.AutoSize = true;
            this.label_SN.BackColor = System.Drawing.Color.Transparent;
            this.label_SN.Location = new System.Drawing.Point(64, 96);
            this.label_SN.Name = "label_SN";
            this.label_SN.Size = new System.Drawing.Size(76, 13);
            this.label_SN.TabIndex = 3;
            this.label_SN.Text = "Serial Number:";
            // 
            // ActivPgBar
            // 
            this.ActivPgBar.BackColor = System.Drawing.Color.White;
            this.ActivPgBar.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.ActivPgBar.Location = new System.Drawing.Point(67, 381);
            this.ActivPgBar.Name = "ActivPgBar";
            this.ActivPgBar.Size = new System.Drawing.Size(538, 25);
            this.ActivPgBar.Step = 20;
            this.ActivPgBar.TabIndex = 9;

            // 
            // rbOnline
            // 
            this.rbOnline.AutoSize = true;
            this.rbOnline.BackColor = System.Drawing.Color.Transparent;
            this.rbOnline.Checked = true;
            this.rbOnline.Location = new System.Drawing.Point(66, 151);
            this.rbOnline.Name = "rbOnline";
            this.rbOnline.Size = new System.Drawing.Size(96, 17);
            this.rbOnline.TabIndex = 20;
            this.rbOnline.TabStop = true;
            this.rbOnline.Text = "Online activate";
            this.rbOnline.UseVisualStyleBackColor = false;
            this.rbOnline.CheckedChanged += new System.EventHandler(this.rbOnline_CheckedChanged);
            // 
            // rbTelephone
            // 
            this.rbTelephone.AutoSize = true;
            this.rbTelephone.BackColor = System.Drawing.Color.Transparent;
            this.rbTelephone.Location = new System.Drawing.Point(66, 196);
            this.rbTelephone.Name = "rbTelephone";
            this.rbTelephone.Size = new System.Drawing.Size(117, 17);
            this.rbTelephone.TabIndex = 4;
            this.rbTelephone.TabStop = true;
            this.rbTelephone.Text = "Telephone activate";
            this.rbTelephone.UseVisualStyleBackColor = false;
            this.rbTelephone.CheckedChanged += new System.EventHandler(this.rbTelephone_CheckedChanged);
            // 
            // lbDescription
            // 
            this.lbDescription.AutoSize = true;
            this.lbDescription.BackColor = System.Drawing.Color.Transparent;
            this.lbDescription.Location = new System.Drawing.Point(53, 70);
            this.lbDescription.Name = "lbDescription";
            this.lbDescription.Size = new System.Drawing.Size(363, 13);
            this.lbDescription.TabIndex = 12;
            this.lbDescription.Text = "Please enter your Serial Number and select the way to activate the product.";
            // 
            // TReq1
            // 
            this.TReq1.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TReq1.Location = new System.Drawing.Point(147, 284);
            this.TReq1.Name = "TReq1";
            this.TReq1.ReadOnly = true;
            this.TReq1.Size = new System.Drawing.Size(45, 21);
            this.TReq1.TabIndex = 6;
            // 
            // TReq2
            // 
            this.TReq2.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TReq2.Location = new System.Drawing.Point(207, 284);
            this.TReq2.Name = "TReq2";
            this.TReq2.ReadOnly = true;
            this.TReq2.Size = new System.Drawing.Size(45, 21);
            this.TReq2.TabIndex = 7;
            // 
            // TReq3
            // 
            this.TReq3.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TReq3.Location = new System.Drawing.Point(268, 284);
            this.TReq3.Name = "TReq3";
            this.TReq3.ReadOnly = true;
            this.TReq3.Size = new System.Drawing.Size(45, 21);
            this.TReq3.TabIndex = 8;
            // 
            // TReq4
            // 
            this.TReq4.AcceptsReturn = true;
            this.TReq4.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TReq4.Location = new System.Drawing.Point(329, 284);
            this.TReq4.Name = "TReq4";
            this.TReq4.ReadOnly = true;
            this.TReq4.Size = new System.Drawing.Size(45, 21);
            this.TReq4.TabIndex = 9;
            // 
            // TReq5
            // 
            this.TReq5.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TReq5.Location = new System.Drawing.Point(391, 284);
            this.TReq5.Name = "TReq5";
            this.TReq5.ReadOnly = true;
            this.TReq5.Size = new System.Drawing.Size(45, 21);
            this.TReq5.TabIndex = 10;
            // 
            // TReq6
            // 
            this.TReq6.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TReq6.Location = new System.Drawing.Point(451, 284);
            this.TReq6.Name = "TReq6";
            this.TReq6.ReadOnly = true;
            this.TReq6.Size = new System.Drawing.Size(45, 21);
            this.TReq6.TabIndex = 11;
            // 
            // TReq7
            // 
            this.TReq7.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TReq7.Location = new System.Drawing.Point(512, 284);
            this.TReq7.Name = "TReq7";
            this.TReq7.ReadOnly = true;
            this.TReq7.Size = new System.Drawing.Size(45, 21);
            this.TReq7.TabIndex = 12;
            // 
            // TReq0
            // 
            this.TReq0.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TReq0.Location = new System.Drawing.Point(86, 284);
            this.TReq0.Name = "TReq0";
            this.TReq0.ReadOnly = true;
            this.TReq0.Size = new System.Drawing.Size(45, 21);
            this.TReq0.TabIndex = 5;
            // 
            // labelTRequest
            // 
            this.labelTRequest.AutoSize = true;
            this.labelTRequest.BackColor = System.Drawing.Color.Transparent;
            this.labelTRequest.Location = new System.Drawing.Point(82, 256);
            this.labelTRequest.MaximumSize = new System.Drawing.Size(510, 0);
            this.labelTRequest.Name = "labelTRequest";
            this.labelTRequest.Size = new System.Drawing.Size(104, 13);
            this.labelTRequest.TabIndex = 14;
            this.labelTRequest.Text = "Telephone Request:";
            // 
            // labelTAnswer
            // 
            this.labelTAnswer.AutoSize = true;
            this.labelTAnswer.BackColor = System.Drawing.Color.Transparent;
            this.labelTAnswer.Location = new System.Drawing.Point(82, 317);
            this.labelTAnswer.MaximumSize = new System.Drawing.Size(510, 0);
            this.labelTAnswer.Name = "labelTAnswer";
            this.labelTAnswer.Size = new System.Drawing.Size(99, 13);
            this.labelTAnswer.TabIndex = 15;
            this.labelTAnswer.Text = "Telephone Answer:";
            // 
            // TAns0
            // 
            this.TAns0.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TAns0.Location = new System.Drawing.Point(86, 342);
            this.TAns0.MaxLength = 5;
            this.TAns0.Name = "TAns0";
            this.TAns0.Size = new System.Drawing.Size(45, 21);
            this.TAns0.TabIndex = 13;
            this.TAns0.TextChanged += new System.EventHandler(this.TAns0_TextChanged);
            // 
            // TAns1
            // 
            this.TAns1.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TAns1.Location = new System.Drawing.Point(146, 342);
            this.TAns1.MaxLength = 5;
            this.TAns1.Name = "TAns1";
            this.TAns1.Size = new System.Drawing.Size(45, 21);
            this.TAns1.TabIndex = 14;
            this.TAns1.TextChanged += new System.EventHandler(this.TAns1_TextChanged);
            // 
            // TAns2
            // 
            this.TAns2.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TAns2.Location = new System.Drawing.Point(207, 342);
            this.TAns2.MaxLength = 5;
            this.TAns2.Name = "TAns2";
            this.TAns2.Size = new System.Drawing.Size(45, 21);
            this.TAns2.TabIndex = 15;
            this.TAns2.TextChanged += new System.EventHandler(this.TAns2_TextChanged);
            // 
            // TAns3
            // 
            this.TAns3.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TAns3.Location = new System.Drawing.Point(268, 342);
            this.TAns3.MaxLength = 5;
            this.TAns3.Name = "TAns3";
            this.TAns3.Size = new System.Drawing.Size(45, 21);
            this.TAns3.TabIndex = 16;
            // 
            // lbDescTelephone
            // 
            this.lbDescTelephone.AutoSize = true;
            this.lbDescTelephone.BackColor = System.Drawing.Color.Transparent;
            this.lbDescTelephone.Location = new System.Drawing.Point(82, 219);
            this.lbDescTelephone.MaximumSize = new System.Drawing.Size(510, 0);
            this.lbDescTelephone.Name = "lbDescTelephone";
            this.lbDescTelephone.Size = new System.Drawing.Size(145, 13);
            this.lbDescTelephone.TabIndex = 21;
            this.lbDescTelephone.Text = "Please call 9999999 and ......";
            // 
            // BtnCancel
            // 
            this.BtnCancel.BackColor = System.Drawing.SystemColors.Control;
            this.BtnCancel.IsTransparent = false;
            this.BtnCancel.Location = new System.Drawing.Point(576, 479);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(79, 20);
            this.BtnCancel.TabIndex = 19;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // BtnActivate
            // 
            this.BtnActivate.BackColor = System.Drawing.SystemColors.Control;
            this.BtnActivate.IsTransparent = false;
            this.BtnActivate.Location = new System.Drawing.Point(488, 479);
            this.BtnActivate.Name = "BtnActivate";
            this.BtnActivate.Size = new System.Drawing.Size(79, 20);
            this.BtnActivate.TabIndex = 18;
            this.BtnActivate.Click += new System.EventHandler(this.BtnActivate_Click);
            // 
            // BtnBuyNow
            // 
            this.BtnBuyNow.BackColor = System.Drawing.SystemColors.Control;
            this.BtnBuyNow.IsTransparent = false;
            this.BtnBuyNow.Location = new System.Drawing.Point(400, 479);
            this.BtnBuyNow.Name = "BtnBuyNow";
            this.BtnBuyNow.Size = new System.Drawing.Size(79, 20);
            this.BtnBuyNow.TabIndex = 17;
            this.BtnBuyNow.Click += new System.EventHandler(this.BtnBuyNow_Click);

            // 
            // FormActivate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(682, 511);
            this.Controls.Add(this.lbDescTelephone);
            this.Controls.Add(this.labelTAnswer);
            this.Controls.Add(this.labelTRequest);
            this.Controls.Add(this.TReq0);
            this.Controls.Add(this.TAns3);
            this.Controls.Add(this.TReq4);
            this.Controls.Add(this.TAns2);
            this.Controls.Add(this.TReq7);
            this.Controls.Add(this.TReq3);
            this.Controls.Add(this.TReq6);
            this.Controls.Add(this.TAns1);
            this.Controls.Add(this.TReq5);
            this.Controls.Add(this.TAns0);
            this.Controls.Add(this.TReq2);
            this.Controls.Add(this.TReq1);
            this.Controls.Add(this.lbDescription);
            this.Controls.Add(this.rbTelephone);
            this.Controls.Add(this.rbOnline);
            this.Controls.Add(this.ActivPgBar);
            this.Controls.Add(this.label_SN);
            this.Controls.Add(this.SNEdit4);
            this.Controls.Add(this.SNEdit3);
            this.Controls.Add(this.SNEdit2);
            this.Controls.Add(this.SNEdit1);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.BtnActivate);
            this.Controls.Add(this.BtnBuyNow);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormActivate";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "cymeLor FACE Activate";
            this.Load += new System.EventHandler(this.FormActivate_Load);
            this.ResumeLayout(false);
            this.PerformLayout();


        }



    }
}
