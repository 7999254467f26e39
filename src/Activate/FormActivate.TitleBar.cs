/*
 * Adjusts this form's window behaviour and draws its custom title area. WndProc treats clicks
 * inside REC_TITLEBAR as caption clicks, so Windows drags the window there, and it ignores
 * maximize commands. InitTitlebar paints the app icon and the title text straight onto a
 * background bitmap. GetMsg loads the message file on its first call, using an install folder read
 * from the registry, keeps it in the static MsgFile, and reads its keys from the ACTIVATE section.
 */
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
    public partial class FormActivate : System.Windows.Forms.Form
    {
        #region 移动窗口及双击最大化（专用于标题栏）
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
                case WM_NCHITTEST:
                    // The base handler runs first, so only plain client-area hits are replaced and
                    // the borders keep their default hit results.
                    base.WndProc(ref m);

                    if ((int)m.Result == HTCLIENT)
                    {
                        //当鼠标位置在工作区上、且光标位置在标题栏范围内时，则模拟返回标题栏点击（指定此位置为标题栏，则自动实现了掠过显示最大化按钮，及双击最大化/还原功能）
                        Point p = new Point(0, 0);
                        // LParam packs screen coordinates with X in the low 16 bits and Y in the
                        // high 16 bits; for example, 0x00C80190 gives X=400 and Y=200, which are
                        // then made relative to the window's top-left corner.
                        p.X = 0xFFFF & (int)m.LParam;
                        p.Y = 0xFFFF & ((int)m.LParam >> 16);
                        p.X = p.X - this.Left;
                        p.Y = p.Y - this.Top;
                        if (REC_TITLEBAR.Contains(p))
                        {
                            m.Result = (IntPtr)(HTCAPTION);
                        }
                    }
                    // Returning here skips the base call at the end, which has already run for
                    // this message.
                    return;
                case WM_SYSCOMMAND:
                    //当触发最大化时，中断后续动作。（当此参数缺失时，双击标题栏也能最大化到整个桌面上）
                    //当窗体具备最大化动作时，此处判断菜单值位置不同，如果有关注的菜单，则指定正确的位置，直接中断后续动作
                    if ((int)m.WParam == SC_MAXIMIZE)
                    {
                        // Returning without calling the base handler drops the maximize request
                        // entirely.
                        return;
                    }
                    break;
            }
            base.WndProc(ref m);
        }
        #endregion
 
        /// <summary>
        /// The icon is drawn at its own size at ptStart, and the bitmap passed in is changed in
        /// place.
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
            // The title is left-aligned and vertically centred in a fixed box 300 by 25 pixels at
            // (65,10).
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
            if (MsgFile == null)
            {
                // If the registry read fails, the folder stays empty and the file is looked up as
                // the relative path "Activate.sys".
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
                // The folder is joined with no separator, so the registry value must already end
                // with one.
                MsgFile = new IniFiles(szInstallFolder + "Activate.sys");
            }
            if (MsgFile != null)
            {
                // A key that is missing gives an empty string.
                return MsgFile.ReadString("ACTIVATE", MsgKey, "");
            }
            else
            {
                return "";
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.BtnCancel_Click(sender,e);
        }

        private bool		m_bEnableBuy;      // 是否可以购买
        private string      m_sBuyAddr;     // 购买的URL地址

        // for ini file
        private static IniFiles MsgFile = null;
    }
}
