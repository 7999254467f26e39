/*
 * Collects an email address and password, checks them on the UI thread, then runs online
 * registration on a background thread while a modal progress dialog is shown. The worker reads a
 * serial number from the registry and calls WSWebService.RegisterOnline. If that succeeds, it
 * passes the returned info to WSWebService.OnlineActivateX. The outcome is recorded in
 * ThreadReturn as a status code. When the worker finishes it sets frmProgress.bExit; the click
 * handler then saves the email on success and maps the code to Program.dlgResult and a message.
 * sUsername, sPassword, ThreadReturn and frmProgress are shared between the two threads.
 */
using System;
using System.Security.Cryptography;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Win32;
using WS3LicenseSupport;

namespace Activate
{
	public class FormEnroll : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
        private ButtonDemo.clsTranButton BtnSubmit;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label_Username;
		private System.Windows.Forms.Label label_Password;
		private System.Windows.Forms.Label label_Confirm;
		private System.Windows.Forms.TextBox Edit_Username;
		private System.Windows.Forms.TextBox Edit_Password;
		private System.Windows.Forms.TextBox Edit_Confirm;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label6;

		/// <summary>
		/// ThreadReturn codes used below: 1 leads to DLG_TO_LOGIN, 2 to the EMAIL_INVALID message,
		/// -1 to ENROLL_FAIL and -2 (a WebException) to NET_FAIL.
		/// </summary>
		private Thread EnrollThread;

		//0, 正常结束
		private int ThreadReturn;		//线程返回值

		private System.Windows.Forms.LinkLabel link_GotoLogin;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;

		/// <summary>
		/// A new progress form is created on each submit; the worker closes it through its bExit
		/// flag.
		/// </summary>
		private FormProgress frmProgress;

		/// <summary>
		/// Copied from the text boxes on the UI thread before the worker starts, so the worker
		/// reads these fields instead of the controls.
		/// </summary>
		private string sUsername;
		private string sPassword;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEnroll));
			this.label1 = new System.Windows.Forms.Label();
			this.label_Username = new System.Windows.Forms.Label();
			this.label_Password = new System.Windows.Forms.Label();
			this.label_Confirm = new System.Windows.Forms.Label();
			this.Edit_Username = new System.Windows.Forms.TextBox();
			this.Edit_Password = new System.Windows.Forms.TextBox();
			this.Edit_Confirm = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.link_GotoLogin = new System.Windows.Forms.LinkLabel();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.BtnSubmit = new ButtonDemo.clsTranButton();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.label1.Location = new System.Drawing.Point(53, 81);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(510, 29);
			this.label1.TabIndex = 0;
			this.label1.Text = "请您按照要求填写用户在线注册信息，完成后点击“提交”按键。";
			// 
			// label_Username
			// 
			this.label_Username.BackColor = System.Drawing.Color.Transparent;
			this.label_Username.Location = new System.Drawing.Point(42, 206);
			this.label_Username.Name = "label_Username";
			this.label_Username.Size = new System.Drawing.Size(134, 16);
			this.label_Username.TabIndex = 0;
			this.label_Username.Text = "邮箱地址";
			this.label_Username.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label_Password
			// 
			this.label_Password.BackColor = System.Drawing.Color.Transparent;
			this.label_Password.Location = new System.Drawing.Point(42, 259);
			this.label_Password.Name = "label_Password";
			this.label_Password.Size = new System.Drawing.Size(134, 16);
			this.label_Password.TabIndex = 0;
			this.label_Password.Text = "密码";
			this.label_Password.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label_Confirm
			// 
			this.label_Confirm.BackColor = System.Drawing.Color.Transparent;
			this.label_Confirm.Location = new System.Drawing.Point(42, 289);
			this.label_Confirm.Name = "label_Confirm";
			this.label_Confirm.Size = new System.Drawing.Size(134, 15);
			this.label_Confirm.TabIndex = 0;
			this.label_Confirm.Text = "确认密码";
			this.label_Confirm.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Edit_Username
			// 
			this.Edit_Username.Location = new System.Drawing.Point(182, 203);
			this.Edit_Username.Name = "Edit_Username";
			this.Edit_Username.Size = new System.Drawing.Size(131, 21);
			this.Edit_Username.TabIndex = 1;
			// 
			// Edit_Password
			// 
			this.Edit_Password.Location = new System.Drawing.Point(182, 256);
			this.Edit_Password.Name = "Edit_Password";
			this.Edit_Password.PasswordChar = '*';
			this.Edit_Password.Size = new System.Drawing.Size(131, 21);
			this.Edit_Password.TabIndex = 2;
			// 
			// Edit_Confirm
			// 
			this.Edit_Confirm.Location = new System.Drawing.Point(182, 284);
			this.Edit_Confirm.Name = "Edit_Confirm";
			this.Edit_Confirm.PasswordChar = '*';
			this.Edit_Confirm.Size = new System.Drawing.Size(131, 21);
			this.Edit_Confirm.TabIndex = 3;
			// 
			// label5
			// 
			this.label5.BackColor = System.Drawing.Color.Transparent;
			this.label5.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label5.Location = new System.Drawing.Point(97, 133);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(452, 28);
			this.label5.TabIndex = 2;
			this.label5.Text = "步骤一：请填写有效的邮箱地址来接收激活邮件";
			// 
			// label2
			// 
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label2.Location = new System.Drawing.Point(53, 110);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(496, 13);
			this.label2.TabIndex = 7;
			this.label2.Text = "用户在线激活包括如下两步：";
			// 
			// label3
			// 
			this.label3.BackColor = System.Drawing.Color.Transparent;
			this.label3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label3.Location = new System.Drawing.Point(97, 165);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(452, 26);
			this.label3.TabIndex = 8;
			this.label3.Text = "步骤二：登录注册的邮箱，点击激活邮件完成用户激活";
			// 
			// label4
			// 
			this.label4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label4.Location = new System.Drawing.Point(360, 200);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(1, 110);
			this.label4.TabIndex = 9;
			this.label4.Text = "label4";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.BackColor = System.Drawing.Color.Transparent;
			this.label6.Location = new System.Drawing.Point(381, 217);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(89, 12);
			this.label6.TabIndex = 10;
			this.label6.Text = "已经注册过了？";
			// 
			// link_GotoLogin
			// 
			this.link_GotoLogin.AutoSize = true;
			this.link_GotoLogin.BackColor = System.Drawing.Color.Transparent;
			this.link_GotoLogin.Location = new System.Drawing.Point(383, 233);
			this.link_GotoLogin.Name = "link_GotoLogin";
			this.link_GotoLogin.Size = new System.Drawing.Size(53, 12);
			this.link_GotoLogin.TabIndex = 4;
			this.link_GotoLogin.TabStop = true;
			this.link_GotoLogin.Text = "确认注册";
			this.link_GotoLogin.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link_GotoLogin_LinkClicked);
			// 
			// label7
			// 
			this.label7.BackColor = System.Drawing.Color.Transparent;
			this.label7.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.label7.Location = new System.Drawing.Point(53, 321);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(510, 29);
			this.label7.TabIndex = 11;
			this.label7.Text = "注意： 为了保护您账号的安全，密码要求由字母或数字组成，长度6个以上。";
			// 
			// label8
			// 
			this.label8.BackColor = System.Drawing.Color.Transparent;
			this.label8.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label8.Location = new System.Drawing.Point(68, 235);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(279, 13);
			this.label8.TabIndex = 12;
			this.label8.Text = "Set User Password (Not Email Password)";
			// 
			// BtnSubmit
			// 
			this.BtnSubmit.BackColor = System.Drawing.SystemColors.Control;
			this.BtnSubmit.IsTransparent = false;
			this.BtnSubmit.Location = new System.Drawing.Point(481, 405);
			this.BtnSubmit.Name = "BtnSubmit";
			this.BtnSubmit.Size = new System.Drawing.Size(96, 26);
			this.BtnSubmit.TabIndex = 5;
			this.BtnSubmit.Click += new System.EventHandler(this.BtnSubmit_Click);
			// 
			// FormEnroll
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = global::Activate.Properties.Resources.EWBG;
			this.ClientSize = new System.Drawing.Size(598, 443);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.link_GotoLogin);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.Edit_Confirm);
			this.Controls.Add(this.Edit_Password);
			this.Controls.Add(this.Edit_Username);
			this.Controls.Add(this.label_Confirm);
			this.Controls.Add(this.label_Password);
			this.Controls.Add(this.label_Username);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.BtnSubmit);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormEnroll";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "用户注册";
			this.Load += new System.EventHandler(this.FormEnroll_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public FormEnroll()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// dlgResult is set to DLG_OK first, so closing the window without submitting or using the
		/// link reports DLG_OK.
		/// </summary>
		private void FormEnroll_Load(object sender, System.EventArgs e)
		{
			Program.dlgResult = (int)Program.DLG_RESULT.DLG_OK;

			//-------------
			this.Text             = Program.GetMsg("ENROLL_TITLE");
			this.label1.Text      = Program.GetMsg("ENROLL_L1");
			this.label2.Text      = Program.GetMsg("ENROLL_L2");
			this.label5.Text      = Program.GetMsg("ENROLL_L5");
			this.label3.Text      = Program.GetMsg("ENROLL_L3");
			this.label_Username.Text = Program.GetMsg("ENROLL_EMAIL");
			this.label_Password.Text = Program.GetMsg("ENROLL_PWD");
			this.label_Confirm.Text  = Program.GetMsg("ENROLL_CONFIRM");
			this.label6.Text = Program.GetMsg("ENROLL_L6");
			this.link_GotoLogin.Text = Program.GetMsg("ENROLL_GOTOLOGIN");
			this.label7.Text = Program.GetMsg("ENROLL_L7");
			this.label8.Text = Program.GetMsg("ENROLL_L8");
			this.BtnSubmit.Text = Program.GetMsg("ENROLL_SUBMIT");
			// These values replace the designer values: client size 598x443 becomes 600x445, and
			// the button moves from (481,405) to (485,404).
			this.ClientSize = new System.Drawing.Size(600, 445);
			this.BtnSubmit.Size = new System.Drawing.Size(96, 26);
			this.BtnSubmit.FocusImage = Properties.Resources.StdBtn_Focus;
			this.BtnSubmit.UnfocusImage = Properties.Resources.StdBtn_Unfocus;
			this.BtnSubmit.DisableImage = Properties.Resources.StdBtn_Disable;
			this.BtnSubmit.TransparentKey = System.Drawing.Color.Red;
			this.BtnSubmit.BackColor = System.Drawing.Color.Transparent;
			this.BtnSubmit.IsShowText = true;
			this.BtnSubmit.UnfocusColor = System.Drawing.Color.FromArgb(0, 0, 0);
			this.BtnSubmit.FocusColor = System.Drawing.Color.FromArgb(0, 0, 0);
			this.BtnSubmit.DisableColor = System.Drawing.Color.FromArgb(105, 105, 105);
			this.BtnSubmit.Left = 485;
			this.BtnSubmit.Top = 404;
		}

		/// <summary>
		/// Checks run in this order: empty email, empty password, empty confirmation, password
		/// shorter than 6, mismatch. The first failure shows its message and returns; for example
		/// "abc12" typed twice fails with PWD_SHORT.
		/// </summary>
		private void BtnSubmit_Click(object sender, System.EventArgs e)
		{
			sUsername = Edit_Username.Text;
			sPassword = Edit_Password.Text;
			string sConfirm = Edit_Confirm.Text;

			if( sUsername == null || sUsername.Length == 0 )
			{
				MessageBox.Show( Program.GetMsg("FILL_EMAIL"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error );
				return;
			}
			if( sPassword == null || sPassword.Length == 0 )
			{
				MessageBox.Show( Program.GetMsg("FILL_PWD"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error );
				return;
			}
			if( sConfirm == null || sConfirm.Length == 0 )
			{
				MessageBox.Show( Program.GetMsg("FILL_CONFIRM"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error );
				return;
			}
			if( sPassword.Length < 6 )
			{
				MessageBox.Show( Program.GetMsg("PWD_SHORT"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error );
				return;
			}
			if( sConfirm != sPassword )
			{
				MessageBox.Show( Program.GetMsg("NOTMATCH"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error );
				return;
			}

			frmProgress = new FormProgress();

			ThreadReturn = 0;
			EnrollThread = new Thread( new ThreadStart( OnlineEnrollThreadProc ) );
			EnrollThread.Start();
			// ShowDialog blocks this handler until the progress form closes, which the worker
			// triggers through bExit at its end, so ThreadReturn is read after the worker has set
			// it.
			frmProgress.ShowDialog();

			//保存Email帐户到注册代码中
			if( ThreadReturn == 0 )
			{
				// The email is saved only after both online steps succeed. A false return turns
				// the result into -1, so the user sees ENROLL_FAIL.
				if( WS3LicenseSupport.License.SaveUserEmail( this.sUsername ) == false )
					ThreadReturn = -1;
			}

			// Codes 0 and 1 close the form with DLG_ENROLL or DLG_TO_LOGIN. Codes 2, -1 and -2
			// show an error and keep the form open for another try.
			switch( ThreadReturn )
			{
				case 0:
					Program.dlgResult = (int)Program.DLG_RESULT.DLG_ENROLL;
					this.Close();
					break;
				case 1:
					MessageBox.Show( this, Program.GetMsg("GOTO_LOGIN"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error );
					Program.dlgResult = (int)Program.DLG_RESULT.DLG_TO_LOGIN;
					this.Close();
					break;
				case 2:
					MessageBox.Show( this, Program.GetMsg("EMAIL_INVALID"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error );
					break;
				case -1:
					MessageBox.Show( this, Program.GetMsg("ENROLL_FAIL"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error );
					break;
				case -2:
					MessageBox.Show( this, Program.GetMsg("NET_FAIL"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error );
					break;
			}
		}

		/// <summary>
		/// 在线注册的线程程序
		/// </summary>
		private void OnlineEnrollThreadProc()
		{
			int		iRet = 0;
			string	strInfo = "";
			bool	bErr = false;
			string	MsgCode;

			RegistryKey regLocalMachine;
			RegistryKey regSub1;
			RegistryKey regSub2;
			string sn = "";

			ThreadReturn = 0;

			//Step1. 获取序列号
			try 
			{
				// The parent key is opened writable so CreateSubKey can make sure "Activate"
				// exists; it is then reopened read-only to read SN, which defaults to "". If the
				// parent key is absent, OpenSubKey returns null and the next call throws, giving
				// -1.
				regLocalMachine = Registry.LocalMachine;
				regSub1 = regLocalMachine.OpenSubKey( "software\\cymelor\\360dws", true);
				regSub1.CreateSubKey( "Activate" ).Close();
				regSub2 = regSub1.OpenSubKey( "Activate" , false );
				sn = (string)regSub2.GetValue( "SN", "" );
				regSub2.Close();
				regSub1.Close();
			}
			catch( Exception ) 
			{
				bErr = true;	//读写注册表发生错误
				ThreadReturn = -1;
			}

			//Step2. 注册用户
			if( bErr == false )
			{
				//Run (Service, OK)
				try
				{
					// An empty language code falls back to "en-us".
					MsgCode = Program.GetMsg("ACTIVATE_LANG");		//取得消息码, 表明语言类型
					if( String.IsNullOrEmpty(MsgCode) == true )
					{
						MsgCode = "en-us";
					}
                    iRet = WSWebService.RegisterOnline(sUsername, sPassword, sn, MsgCode, out strInfo);
				}
				catch( System.Net.WebException )
				{
					ThreadReturn = -2;
					bErr = true;
				}
				catch( System.Threading.ThreadAbortException )
				{
					ThreadReturn = -1;
					bErr = true;
				}
				catch( Exception e1)
				{
					// Any other exception has its message shown before the result becomes -1.
					MessageBox.Show( e1.Message );
					ThreadReturn = -1;
					bErr = true;
				}//try

				// After a caught exception iRet is still 0, so case 0 keeps the code set by the
				// catch. Service codes 1 and 2 pass through unchanged, and every other value
				// becomes -1.
				switch( iRet )
				{
					case 0:
						break;
					case 1:
						ThreadReturn = 1;
						bErr = true;
						break;
					case 2:
						ThreadReturn = 2;
						bErr = true;
						break;
					case -1:
					default:	//Other Failed
						ThreadReturn = -1;
						bErr = true;
						break;
				}//switch
			}//if

			//Step3. 写入序列号对应的激活码，需要联网使用
			if( bErr == false )
			{
				// An empty info string counts as code 2, and activation is not attempted.
				if( strInfo == null || strInfo.Length == 0 )
				{
					ThreadReturn = 2;
				}//if
				else
				{
					try
					{
						string strMsg;
						// iRet is reset to -1 so that an exception thrown before assignment leaves
						// it non-zero. The else branch then keeps the -2 or -1 set by the catch.
						iRet = -1;
                        iRet = WSWebService.OnlineActivateX(strInfo, sn, out strMsg);
					}
					catch( System.Net.WebException )
					{
						ThreadReturn = -2;
					}
					catch( System.Threading.ThreadAbortException )
					{
						ThreadReturn = -1;
					}
					catch( Exception )
					{
						ThreadReturn = -1;
					}//try

					if( iRet == 0 )
					{
						// The license status is set to Activate only when OnlineActivateX returns
						// 0.
						WS3LicenseSupport.License.SetServerCheckLicenseStatus( LicenseCheckServerStatus.Activate );
					}//if
					else if( ThreadReturn == 0 )	//keep -2 or -1 from the call
					{
						ThreadReturn = -1;
					}//else
				}//else
			}//if

			// This is reached on every path, including registry and service failures, so the
			// dialog is always told to close.
			if( this.frmProgress != null )
				this.frmProgress.bExit = true;//通知子窗体强制退出

		}//OnlineEnrollThreadProc

		/// <summary>
		/// Closes the form with DLG_TO_LOGIN without running any registration.
		/// </summary>
		private void link_GotoLogin_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Program.dlgResult = (int)Program.DLG_RESULT.DLG_TO_LOGIN;
			this.Close();
		}
	}
}
