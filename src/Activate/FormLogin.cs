/*
 * Login page for an already-enrolled user: the typed e-mail and password go to a worker thread
 * that reads the serial number from the registry, logs in through WSWebService and activates
 * online with the info the server returns. Meanwhile the UI thread waits in a modal FormProgress
 * that the worker's finally releases via bExit. The outcome comes back in ThreadReturn, which the
 * click handler turns into saving the e-mail and closing, or an error box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Win32;
using WS3LicenseSupport;

namespace Activate
{
	/// <summary>
	/// Login of an already-enrolled user, then online activation with the login info.
	/// </summary>
	public class FormLogin : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private ButtonDemo.clsTranButton BtnLogin;
		private System.Windows.Forms.Label label_Title;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label_Username;
		private System.Windows.Forms.Label label_Password;
		private System.Windows.Forms.TextBox Edit_Username;
		private System.Windows.Forms.TextBox Edit_Password;

		private Thread LoginThread;

		//0 ok, -1 fail, -2 network error
		private int ThreadReturn;		//线程返回值

		private FormProgress frmProgress;

		/// <summary>
		/// Copies of the text boxes taken on the UI thread, so the worker never reads controls from
		/// its own thread.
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
			this.label_Title = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label_Username = new System.Windows.Forms.Label();
			this.label_Password = new System.Windows.Forms.Label();
			this.Edit_Username = new System.Windows.Forms.TextBox();
			this.Edit_Password = new System.Windows.Forms.TextBox();
			this.BtnLogin = new ButtonDemo.clsTranButton();
			this.SuspendLayout();
			// 
			// label_Title
			// 
			this.label_Title.BackColor = System.Drawing.Color.Transparent;
			this.label_Title.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label_Title.Location = new System.Drawing.Point(53, 81);
			this.label_Title.Name = "label_Title";
			this.label_Title.Size = new System.Drawing.Size(440, 29);
			this.label_Title.TabIndex = 0;
			this.label_Title.Text = "User Login";
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Location = new System.Drawing.Point(53, 125);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(440, 45);
			this.label1.TabIndex = 0;
			this.label1.Text = "label1";
			// 
			// label_Username
			// 
			this.label_Username.BackColor = System.Drawing.Color.Transparent;
			this.label_Username.Location = new System.Drawing.Point(42, 206);
			this.label_Username.Name = "label_Username";
			this.label_Username.Size = new System.Drawing.Size(134, 16);
			this.label_Username.TabIndex = 0;
			this.label_Username.Text = "E-mail address";
			this.label_Username.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label_Password
			// 
			this.label_Password.BackColor = System.Drawing.Color.Transparent;
			this.label_Password.Location = new System.Drawing.Point(42, 240);
			this.label_Password.Name = "label_Password";
			this.label_Password.Size = new System.Drawing.Size(134, 16);
			this.label_Password.TabIndex = 0;
			this.label_Password.Text = "Password";
			this.label_Password.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Edit_Username
			// 
			this.Edit_Username.Location = new System.Drawing.Point(182, 203);
			this.Edit_Username.Name = "Edit_Username";
			this.Edit_Username.Size = new System.Drawing.Size(200, 21);
			this.Edit_Username.TabIndex = 1;
			// 
			// Edit_Password
			// 
			this.Edit_Password.Location = new System.Drawing.Point(182, 237);
			this.Edit_Password.Name = "Edit_Password";
			this.Edit_Password.PasswordChar = '*';
			this.Edit_Password.Size = new System.Drawing.Size(200, 21);
			this.Edit_Password.TabIndex = 2;
			// 
			// BtnLogin
			// 
			this.BtnLogin.BackColor = System.Drawing.SystemColors.Control;
			this.BtnLogin.IsTransparent = false;
			this.BtnLogin.Location = new System.Drawing.Point(485, 404);
			this.BtnLogin.Name = "BtnLogin";
			this.BtnLogin.Size = new System.Drawing.Size(96, 26);
			this.BtnLogin.TabIndex = 3;
			this.BtnLogin.Click += new System.EventHandler(this.BtnLogin_Click);
			// 
			// FormLogin
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = global::Activate.Properties.Resources.EWBG;
			this.ClientSize = new System.Drawing.Size(600, 445);
			this.Controls.Add(this.Edit_Password);
			this.Controls.Add(this.Edit_Username);
			this.Controls.Add(this.label_Password);
			this.Controls.Add(this.label_Username);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label_Title);
			this.Controls.Add(this.BtnLogin);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormLogin";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "User Login";
			this.Load += new System.EventHandler(this.FormLogin_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public FormLogin()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void FormLogin_Load(object sender, System.EventArgs e)
		{
			Program.dlgResult = (int)Program.DLG_RESULT.DLG_OK;

			//-------------
			this.Text                = Program.GetMsg("LOGIN_TITLE");
			this.label_Title.Text    = Program.GetMsg("LOGIN_HEAD");
			this.label1.Text         = Program.GetMsg("LOGIN_L1");
			this.label_Username.Text = Program.GetMsg("ENROLL_EMAIL");
			this.label_Password.Text = Program.GetMsg("ENROLL_PWD");
			this.BtnLogin.Text       = Program.GetMsg("LOGIN_SUBMIT");
			this.ClientSize = new System.Drawing.Size(600, 445);
			this.BtnLogin.Size = new System.Drawing.Size(96, 26);
			this.BtnLogin.FocusImage = Properties.Resources.StdBtn_Focus;
			this.BtnLogin.UnfocusImage = Properties.Resources.StdBtn_Unfocus;
			this.BtnLogin.DisableImage = Properties.Resources.StdBtn_Disable;
			this.BtnLogin.TransparentKey = System.Drawing.Color.Red;
			this.BtnLogin.BackColor = System.Drawing.Color.Transparent;
			this.BtnLogin.IsShowText = true;
			this.BtnLogin.UnfocusColor = System.Drawing.Color.FromArgb(0, 0, 0);
			this.BtnLogin.FocusColor = System.Drawing.Color.FromArgb(0, 0, 0);
			this.BtnLogin.DisableColor = System.Drawing.Color.FromArgb(105, 105, 105);
			this.BtnLogin.Left = 485;
			this.BtnLogin.Top = 404;
		}

		private void BtnLogin_Click(object sender, System.EventArgs e)
		{
			sUsername = Edit_Username.Text;
			sPassword = Edit_Password.Text;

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

			frmProgress = new FormProgress();

			// Reset before each attempt so a 0 left by an earlier try can't be read as success if
			// this one ends otherwise.
			ThreadReturn = -1;
			LoginThread = new Thread( new ThreadStart( OnlineLoginThreadProc ) );
			LoginThread.Start();
			// Returns once the worker sets bExit and the progress form's 100 ms timer sees it,
			// even if that happened before the dialog showed; ThreadReturn is set by then.
			frmProgress.ShowDialog();

			switch( ThreadReturn )
			{
				case 0:
					//保存Email帐户到注册代码中
					WS3LicenseSupport.License.SaveUserEmail( this.sUsername );
					// Only success closes the form, reporting DLG_ENROLL to Program; the other
					// cases keep it open for another try.
					Program.dlgResult = (int)Program.DLG_RESULT.DLG_ENROLL;
					this.Close();
					break;
				case -2:
					MessageBox.Show( this, Program.GetMsg("NET_FAIL"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error );
					break;
				default:
					MessageBox.Show( this, Program.GetMsg("ENROLL_FAIL"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error );
					break;
			}
		}

		/// <summary>
		/// 在线登录并激活的线程程序
		/// </summary>
		private void OnlineLoginThreadProc()
		{
			RegistryKey regLocalMachine;
			RegistryKey regSub1;
			RegistryKey regSub2;
			string sn = "";
			string strInfo = "";
			string strMsg;
			int iRet;

			ThreadReturn = -1;

			try
			{
				//Step1. 获取序列号
				regLocalMachine = Registry.LocalMachine;
				// Opened writable so the next line can create the Activate subkey; if the product
				// key is missing this returns null and the following call throws, ending in the
				// general catch with -1.
				regSub1 = regLocalMachine.OpenSubKey( "software\\cymelor\\360dws", true);
				regSub1.CreateSubKey( "Activate" ).Close();
				// CreateSubKey above guarantees the subkey exists, so this read-only open doesn't
				// return null; an absent SN value reads as empty.
				regSub2 = regSub1.OpenSubKey( "Activate" , false );
				sn = (string)regSub2.GetValue( "SN", "" );
				regSub2.Close();
				regSub1.Close();

				//Step2. 用户登录
				iRet = WSWebService.LoginOnline( sUsername, sPassword, sn, out strInfo );

				//Step3. 写入序列号对应的激活码
				if( iRet == 0 && strInfo != null && strInfo.Length > 0 )
				{
					// Runs only when login returned 0 with non-empty info; a non-zero code from
					// either call leaves ThreadReturn at -1.
					iRet = WSWebService.OnlineActivateX( strInfo, sn, out strMsg );
					if( iRet == 0 )
					{
						WS3LicenseSupport.License.SetServerCheckLicenseStatus( LicenseCheckServerStatus.Activate );
						ThreadReturn = 0;
					}
				}
			}
			catch( System.Net.WebException )
			{
				ThreadReturn = -2;
			}
			catch( Exception )
			{
				ThreadReturn = -1;	//registry error, refusal or any other failure
			}
			finally
			{
				// Runs on every path, including exceptions, so the modal wait dialog can't be left
				// open.
				if( this.frmProgress != null )
					this.frmProgress.bExit = true;//通知子窗体强制退出
			}
		}//OnlineLoginThreadProc
	}
}
