/*
 * Shows a product activation dialog that takes a serial number in four groups of five characters
 * and activates it either online on a worker thread or by a telephone request and answer exchange.
 * The constructor reads a stored install serial from the local machine registry and fills the
 * control texts through Program.GetMsg. Load styles the buttons and builds the TReqs and TAnss
 * arrays that the telephone handlers index. BtnActivate_Click checks the serial, disables input,
 * and then either runs the telephone path inline or starts ActivThread, which sends message boxes
 * and UI resets back to the UI thread with Invoke. A successful path sets m_bActivated and closes
 * the form through ActivateFinish.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Text;
using System.Net;

using WS3LicenseSupport;
using WSHelper;  //HelperFucntions.ShellExecute
using Microsoft.Win32;
using IniFileOp; //IniFiles

namespace Activate
{
	/// <summary>
	/// Summary description for FormActivate.
	/// </summary>
	
	public partial class FormActivate : Form
	{
		#region Windows Form Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private ButtonDemo.clsTranButton BtnActivate;
		private ButtonDemo.clsTranButton BtnCancel;
		private ButtonDemo.clsTranButton BtnBuyNow;
		private TextBox SNEdit1;
		private TextBox SNEdit2;
		private TextBox SNEdit3;
		private TextBox SNEdit4;
		private Label label_SN;
		private ProgressBar ActivPgBar;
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
		private Label labelTRequest;
		private Label labelTAnswer;
		private TextBox TAns0;
		private TextBox TAns1;
		private TextBox TAns2;
		private TextBox TAns3;
		private Label lbDescTelephone;
		private LinkLabel link_FaceWeb;
		private Label label5;
		private Label label4;
		private Label label2;
		

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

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
            this.link_FaceWeb = new System.Windows.Forms.LinkLabel();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // SNEdit1
            // 
            this.SNEdit1.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.SNEdit1.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SNEdit1.Location = new System.Drawing.Point(48, 117);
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
            this.SNEdit2.Location = new System.Drawing.Point(109, 117);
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
            this.SNEdit3.Location = new System.Drawing.Point(170, 117);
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
            this.SNEdit4.Location = new System.Drawing.Point(231, 117);
            this.SNEdit4.MaxLength = 5;
            this.SNEdit4.Name = "SNEdit4";
            this.SNEdit4.Size = new System.Drawing.Size(45, 21);
            this.SNEdit4.TabIndex = 3;
            // 
            // label_SN
            // 
            this.label_SN.AutoSize = true;
            this.label_SN.BackColor = System.Drawing.Color.Transparent;
            this.label_SN.Location = new System.Drawing.Point(46, 98);
            this.label_SN.Name = "label_SN";
            this.label_SN.Size = new System.Drawing.Size(76, 13);
            this.label_SN.TabIndex = 3;
            this.label_SN.Text = "Serial Number:";
            // 
            // ActivPgBar
            // 
            this.ActivPgBar.BackColor = System.Drawing.Color.White;
            this.ActivPgBar.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.ActivPgBar.Location = new System.Drawing.Point(63, 344);
            this.ActivPgBar.Name = "ActivPgBar";
            this.ActivPgBar.Size = new System.Drawing.Size(481, 25);
            this.ActivPgBar.Step = 20;
            this.ActivPgBar.TabIndex = 9;
            // 
            // rbOnline
            // 
            this.rbOnline.AutoSize = true;
            this.rbOnline.BackColor = System.Drawing.Color.Transparent;
            this.rbOnline.Checked = true;
            this.rbOnline.Location = new System.Drawing.Point(49, 146);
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
            this.rbTelephone.Location = new System.Drawing.Point(49, 519);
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
            this.lbDescription.Location = new System.Drawing.Point(25, 75);
            this.lbDescription.Name = "lbDescription";
            this.lbDescription.Size = new System.Drawing.Size(363, 13);
            this.lbDescription.TabIndex = 12;
            this.lbDescription.Text = "Please enter your Serial Number and select the way to activate the product.";
            // 
            // TReq1
            // 
            this.TReq1.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TReq1.Location = new System.Drawing.Point(134, 593);
            this.TReq1.Name = "TReq1";
            this.TReq1.ReadOnly = true;
            this.TReq1.Size = new System.Drawing.Size(45, 21);
            this.TReq1.TabIndex = 6;
            // 
            // TReq2
            // 
            this.TReq2.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TReq2.Location = new System.Drawing.Point(194, 593);
            this.TReq2.Name = "TReq2";
            this.TReq2.ReadOnly = true;
            this.TReq2.Size = new System.Drawing.Size(45, 21);
            this.TReq2.TabIndex = 7;
            // 
            // TReq3
            // 
            this.TReq3.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TReq3.Location = new System.Drawing.Point(255, 593);
            this.TReq3.Name = "TReq3";
            this.TReq3.ReadOnly = true;
            this.TReq3.Size = new System.Drawing.Size(45, 21);
            this.TReq3.TabIndex = 8;
            // 
            // TReq4
            // 
            this.TReq4.AcceptsReturn = true;
            this.TReq4.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TReq4.Location = new System.Drawing.Point(316, 593);
            this.TReq4.Name = "TReq4";
            this.TReq4.ReadOnly = true;
            this.TReq4.Size = new System.Drawing.Size(45, 21);
            this.TReq4.TabIndex = 9;
            // 
            // TReq5
            // 
            this.TReq5.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TReq5.Location = new System.Drawing.Point(378, 593);
            this.TReq5.Name = "TReq5";
            this.TReq5.ReadOnly = true;
            this.TReq5.Size = new System.Drawing.Size(45, 21);
            this.TReq5.TabIndex = 10;
            // 
            // TReq6
            // 
            this.TReq6.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TReq6.Location = new System.Drawing.Point(438, 593);
            this.TReq6.Name = "TReq6";
            this.TReq6.ReadOnly = true;
            this.TReq6.Size = new System.Drawing.Size(45, 21);
            this.TReq6.TabIndex = 11;
            // 
            // TReq7
            // 
            this.TReq7.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TReq7.Location = new System.Drawing.Point(499, 593);
            this.TReq7.Name = "TReq7";
            this.TReq7.ReadOnly = true;
            this.TReq7.Size = new System.Drawing.Size(45, 21);
            this.TReq7.TabIndex = 12;
            // 
            // TReq0
            // 
            this.TReq0.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TReq0.Location = new System.Drawing.Point(73, 593);
            this.TReq0.Name = "TReq0";
            this.TReq0.ReadOnly = true;
            this.TReq0.Size = new System.Drawing.Size(45, 21);
            this.TReq0.TabIndex = 5;
            // 
            // labelTRequest
            // 
            this.labelTRequest.AutoSize = true;
            this.labelTRequest.BackColor = System.Drawing.Color.Transparent;
            this.labelTRequest.Location = new System.Drawing.Point(69, 577);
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
            this.labelTAnswer.Location = new System.Drawing.Point(69, 622);
            this.labelTAnswer.MaximumSize = new System.Drawing.Size(510, 0);
            this.labelTAnswer.Name = "labelTAnswer";
            this.labelTAnswer.Size = new System.Drawing.Size(99, 13);
            this.labelTAnswer.TabIndex = 15;
            this.labelTAnswer.Text = "Telephone Answer:";
            // 
            // TAns0
            // 
            this.TAns0.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TAns0.Location = new System.Drawing.Point(73, 638);
            this.TAns0.MaxLength = 5;
            this.TAns0.Name = "TAns0";
            this.TAns0.Size = new System.Drawing.Size(45, 21);
            this.TAns0.TabIndex = 13;
            this.TAns0.TextChanged += new System.EventHandler(this.TAns0_TextChanged);
            // 
            // TAns1
            // 
            this.TAns1.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TAns1.Location = new System.Drawing.Point(133, 638);
            this.TAns1.MaxLength = 5;
            this.TAns1.Name = "TAns1";
            this.TAns1.Size = new System.Drawing.Size(45, 21);
            this.TAns1.TabIndex = 14;
            this.TAns1.TextChanged += new System.EventHandler(this.TAns1_TextChanged);
            // 
            // TAns2
            // 
            this.TAns2.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TAns2.Location = new System.Drawing.Point(194, 638);
            this.TAns2.MaxLength = 5;
            this.TAns2.Name = "TAns2";
            this.TAns2.Size = new System.Drawing.Size(45, 21);
            this.TAns2.TabIndex = 15;
            this.TAns2.TextChanged += new System.EventHandler(this.TAns2_TextChanged);
            // 
            // TAns3
            // 
            this.TAns3.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TAns3.Location = new System.Drawing.Point(255, 638);
            this.TAns3.MaxLength = 5;
            this.TAns3.Name = "TAns3";
            this.TAns3.Size = new System.Drawing.Size(45, 21);
            this.TAns3.TabIndex = 16;
            // 
            // lbDescTelephone
            // 
            this.lbDescTelephone.AutoSize = true;
            this.lbDescTelephone.BackColor = System.Drawing.Color.Transparent;
            this.lbDescTelephone.Location = new System.Drawing.Point(69, 545);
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
            this.BtnCancel.Location = new System.Drawing.Point(487, 404);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(96, 26);
            this.BtnCancel.TabIndex = 19;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // BtnActivate
            // 
            this.BtnActivate.BackColor = System.Drawing.SystemColors.Control;
            this.BtnActivate.IsTransparent = false;
            this.BtnActivate.Location = new System.Drawing.Point(384, 404);
            this.BtnActivate.Name = "BtnActivate";
            this.BtnActivate.Size = new System.Drawing.Size(96, 26);
            this.BtnActivate.TabIndex = 18;
            this.BtnActivate.Click += new System.EventHandler(this.BtnActivate_Click);
            // 
            // BtnBuyNow
            // 
            this.BtnBuyNow.BackColor = System.Drawing.SystemColors.Control;
            this.BtnBuyNow.IsTransparent = false;
            this.BtnBuyNow.Location = new System.Drawing.Point(278, 404);
            this.BtnBuyNow.Name = "BtnBuyNow";
            this.BtnBuyNow.Size = new System.Drawing.Size(96, 26);
            this.BtnBuyNow.TabIndex = 17;
            this.BtnBuyNow.Click += new System.EventHandler(this.BtnBuyNow_Click);
            // 
            // link_FaceWeb
            // 
            this.link_FaceWeb.AutoSize = true;
            this.link_FaceWeb.BackColor = System.Drawing.Color.Transparent;
            this.link_FaceWeb.Location = new System.Drawing.Point(66, 270);
            this.link_FaceWeb.Name = "link_FaceWeb";
            this.link_FaceWeb.Size = new System.Drawing.Size(136, 13);
            this.link_FaceWeb.TabIndex = 25;
            this.link_FaceWeb.TabStop = true;
            this.link_FaceWeb.Text = "http://www.product-site.example";
            this.link_FaceWeb.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link_FaceWeb_LinkClicked);
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Location = new System.Drawing.Point(64, 240);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(450, 30);
            this.label5.TabIndex = 24;
            this.label5.Text = "3.如果您想获得免费的序列号，请点击如下链接访问凹凸辨脸官方网站获得。";
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Location = new System.Drawing.Point(64, 208);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(450, 30);
            this.label4.TabIndex = 23;
            this.label4.Text = "2.如果您想购买正版序列号，请点击“购买”。";
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(42, 180);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(231, 17);
            this.label2.TabIndex = 22;
            this.label2.Text = "提示：";
            // 
            // FormActivate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::Activate.Properties.Resources.EWBG;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(600, 445);
            this.Controls.Add(this.link_FaceWeb);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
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
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormActivate";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "360 Degree Web FACE Activate";
            this.Load += new System.EventHandler(this.FormActivate_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormActivate_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		#region member functions and variables definition

		private ButtonDemo.clsTranButton btnClose = new ButtonDemo.clsTranButton();

		//title
		private readonly Rectangle REC_TITLEBAR = new Rectangle
			(0,0,546,40);
		private const int WM_NCHITTEST = 0x0084;
		private const int HTCLIENT = 1;
		private const int HTCAPTION = 2;
		private const int HTZOOM = 9;

		private const int WM_SYSCOMMAND = 0x0112;
		private const uint SC_MAXIMIZE = 0xF032;

		/// <summary>
		/// Worker running OnlineActivateThreadProc. It stays null until the first online attempt,
		/// and both BtnCancel_Click and FormActivate_FormClosing abort it while it is alive.
		/// </summary>
		private Thread ActivThread;
		/// <summary>
		/// Set to true only after a successful online or telephone activation. Once it is set,
		/// BtnActivate_Click returns at once, so the user cannot activate twice.
		/// </summary>
		private bool m_bActivated;
		/// <summary>
		/// Holds the server response after an online success, or the typed answer code after a
		/// telephone success; StartWebLockSmith appends it to its address.
		/// </summary>
		private string m_strResponse;
		/// <summary>
		/// Serial read from the registry in the constructor, sent to the online service alongside
		/// the typed serial.
		/// </summary>
		private string m_InstallSN;
		/// <summary>
		/// 0 selects the online path and 1 the telephone path; the radio handlers set it and Load
		/// resets it to 0.
		/// </summary>
		private int nActivateType;

		/// <summary>
		/// Telephone request code with its dashes removed; rbTelephone_CheckedChanged sets it and
		/// DoTelephoneActivate passes it on.
		/// </summary>
		private string TeleReq;

		// 在线激活线程进行界面操作使用
		delegate void ShowStatusMessageInvoker(
		string Msg, string Title, MessageBoxButtons b, MessageBoxIcon icon);
		
		/// <summary>
		/// Used with Invoke so the worker thread can close the form on the UI thread.
		/// </summary>
		delegate void ActivateFinishCallback();
		delegate void SetUINotBusy();
		
		/// <summary>
		/// Eight read-only boxes in on-screen order, each showing five characters of TeleReq; TAnss
		/// holds the four answer boxes in order.
		/// </summary>
		private TextBox [] TReqs;
		private TextBox [] TAnss;

		public FormActivate()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			string strSN = "";
			
			try
			{
				RegistryKey pLocalMachine = Registry.LocalMachine;
				// Opened writable so CreateSubKey can add "Activate" if it is missing. Any failure
				// in this block is swallowed and leaves strSN empty.
				RegistryKey pWin32App = pLocalMachine.OpenSubKey("software\\cymelor\\360dws",true);
				pWin32App.CreateSubKey("Activate");
				RegistryKey pWin32Action =pWin32App.OpenSubKey("Activate",false);
				strSN = (string)pWin32Action.GetValue("SN", "");
				if(pWin32Action != null) pWin32Action.Close();
				if(pWin32App != null) pWin32App.Close();
			}
			catch (System.Exception )
			{
			}

			// Localized texts from Program.GetMsg replace the designer's default texts.
			this.Text = Program.GetMsg("TITLE");
			label_SN.Text = Program.GetMsg("LB_SN");
			lbDescription.Text = Program.GetMsg("LB_DESC_1");
			rbOnline.Text = Program.GetMsg("LB_RB_ONLINE");
			rbTelephone.Text = Program.GetMsg("LB_RB_TELEPHONE");

			string strDescTelephone1 = Program.GetMsg("LB_DESC_TELEPHONE1");
			string strDescTelephone2 = Program.GetMsg("LB_DESC_TELEPHONE2");
			// The two telephone description strings are shown on two lines.
			lbDescTelephone.Text = strDescTelephone1 + "\n" + strDescTelephone2;

			labelTRequest.Text = Program.GetMsg("LB_TELE_REQUEST");
			labelTAnswer.Text = Program.GetMsg("LB_TELE_ANSWER");

			BtnCancel.Text = Program.GetMsg("BTN_CANCEL");
			BtnBuyNow.Text = Program.GetMsg("BTN_BUY");
			BtnActivate.Text = Program.GetMsg("BTN_ACTIVATE");

			label2.Text = Program.GetMsg("A_LABEL_2");
			label4.Text = Program.GetMsg("A_LABEL_4");
			label5.Text = Program.GetMsg("A_LABEL_5");
			link_FaceWeb.Text = Program.GetMsg("A_LINK_WEB");
			
			m_InstallSN = strSN;

			// The stored serial is kept only in m_InstallSN; the serial boxes always start empty.
			SNEdit1.Text = "";
			SNEdit2.Text = "";
			SNEdit3.Text = "";
			SNEdit4.Text = "";
		}

		private void FormActivate_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (ActivThread != null && ActivThread.IsAlive)
			{
				ActivThread.Abort();
			}
		}

		private void BtnCancel_Click(object sender, System.EventArgs e)
		{

			if (ActivThread != null && ActivThread.IsAlive)
			{
				ActivThread.Abort();
			}
			Close();
		}

		private void BtnBuyNow_Click(object sender, System.EventArgs e)
		{
			string strBuyURL = Program.GetBuyWebAddress();

			HelperFucntions.ShellExecute(IntPtr.Zero, "open",strBuyURL,"","",HelperFucntions.ShowCommands.SW_SHOWNORMAL);

		}

		/// <summary>
		/// Stops early if already activated or if the serial fails clsSN.wssn_parse, and only then
		/// locks the UI and picks the path from nActivateType.
		/// </summary>
		private void BtnActivate_Click(object sender, System.EventArgs e)
		{
			if( m_bActivated == true ) 
			{
				return;
			}

			
			// The boxes force upper case, so five-character groups give a serial such as
			// "ABCDE-FGHIJ-KLMNO-PQRST".
			string strInputSN = SNEdit1.Text + "-" + SNEdit2.Text + "-" + SNEdit3.Text + "-" + SNEdit4.Text;

			WSSN WSSN;
			
			int rc = clsSN.wssn_parse(strInputSN, out WSSN);
			
			if(rc != 0)
			{
				MessageBox.Show(Program.GetMsg("SN_INVALID"),this.Text,MessageBoxButtons.OK,MessageBoxIcon.Hand);
				return;
			}

			UI_Busy();

			// The telephone path runs on the UI thread, so the UI is unlocked right after it. The
			// online path leaves unlocking to the worker thread.
			if ( 1 == nActivateType)
			{
				DoTelephoneActivate();
				UI_Not_Busy();
				return;
			}
			
			ActivThread = new Thread( new ThreadStart( OnlineActivateThreadProc) );
			ActivThread.Start();
		}

		/// <summary>
		/// The marquee style animates by itself, so nothing has to update Value during the wait.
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

		private void ShowStatusMessage(string Msg, string Title, MessageBoxButtons b, MessageBoxIcon icon)
		{
			MessageBox.Show(this, Msg, Title, b, icon);
		}

		/// <summary>
		/// The bar stays visible but is reset to an empty block bar.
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

		/// <summary>
		/// Calls the web service, turns any exception into a message box, unlocks the UI, and then
		/// classifies the result. Every UI call goes through Invoke, which blocks until the UI
		/// thread has run it.
		/// </summary>
		private void OnlineActivateThreadProc()
		{
			// 进行网络操作
			int rc = 0;

			string strSN = SNEdit1.Text + "-" + SNEdit2.Text + "-" + SNEdit3.Text + "-" + SNEdit4.Text;
			string strResponse;
			string strMessage;

			strResponse = "";
			strMessage = "";

			try
			{
				rc = WSWebService.OnlineActivateMsg(strSN, this.m_InstallSN, out strResponse, out strMessage );
			}
			catch (System.Net.WebException )
			{
				ShowStatusMessageInvoker d = new ShowStatusMessageInvoker(ShowStatusMessage);
				this.Invoke(d, new object[] {Program.GetMsg("CHECK_NET"), Program.GetMsg("TITLE"),MessageBoxButtons.OK,MessageBoxIcon.Hand});
			}
			catch (ThreadAbortException )
			{
				// 激活线程终止
			}
			catch (System.Exception e)
			{
				// 弹出激活错误对话框
				ShowStatusMessageInvoker d = new ShowStatusMessageInvoker(ShowStatusMessage);
				this.Invoke(d, new object[] { e.Message, Program.GetMsg("TITLE"),MessageBoxButtons.OK,MessageBoxIcon.Hand});
			}

			// 在界面线程调用界面函数
			this.Invoke( new SetUINotBusy(UI_Not_Busy));
			
			// A zero rc with an empty response counts as failure. This also happens after a caught
			// exception, because rc and strResponse keep their initial 0 and empty values.
			if ( rc == 0 && ( strResponse == null || strResponse.Length == 0 )) 
			{ 
				rc = 9; 
				ShowStatusMessageInvoker d = new ShowStatusMessageInvoker(ShowStatusMessage);
				this.Invoke(d, new object[] { Program.GetMsg("ERROR_ACTIVATE_FAIL"), Program.GetMsg("TITLE"),MessageBoxButtons.OK,MessageBoxIcon.Hand});
					
			}
			else
			{
				MessageBoxIcon icon;
				if ( 0 == rc )
				{
					m_bActivated = true;
					m_strResponse = strResponse;
					icon = MessageBoxIcon.Asterisk;
				}
				else
				{
					icon = MessageBoxIcon.Hand;
				}
				ShowStatusMessageInvoker d = new ShowStatusMessageInvoker(ShowStatusMessage);
				// The service's own message is shown on both success and failure; only the icon
				// differs.
				this.Invoke(d, new object[] { strMessage, Program.GetMsg("TITLE"),MessageBoxButtons.OK,icon});

			}
			
			// 激活成功
			if (m_bActivated)
				ActivateFinish();
		}
		
		/// <summary>
		/// Runs synchronously from BtnActivate_Click. It needs four full answer groups and the
		/// TeleReq produced earlier by rbTelephone_CheckedChanged.
		/// </summary>
		private void DoTelephoneActivate()
		{
			int rc = 0;
			string strLicenseCode;
			string strInstallSN;

			Microsoft.Win32.RegistryKey pLocalMachine;
			Microsoft.Win32.RegistryKey pWin32App;
			Microsoft.Win32.RegistryKey pWin32Action;
			
			string strSN = SNEdit1.Text + "-" + SNEdit2.Text + "-" + SNEdit3.Text + "-" + SNEdit4.Text;
			// MaxLength caps each answer box at 5 characters, so this check rejects any group that
			// is not yet full.
			if(TAnss[0].Text.Length != 5 || TAnss[1].Text.Length != 5
				|| TAnss[2].Text.Length != 5 || TAnss[3].Text.Length != 5)
			{
				MessageBox.Show(Program.GetMsg("ENTER_ANS"));
				return;
			}
			
			strLicenseCode = TAnss[0].Text + "-" + TAnss[1].Text + "-" + TAnss[2].Text + "-" + TAnss[3].Text;
			strInstallSN="";
			
			//读取安装文件中保存的SN
			try
			{
				pLocalMachine = Registry.LocalMachine;
				pWin32App = pLocalMachine.OpenSubKey("software\\cymelor\\360dws",true);
				pWin32App.CreateSubKey("Activate");
				pWin32Action =pWin32App.OpenSubKey("Activate",false);
				strInstallSN = (string)pWin32Action.GetValue("SN", "");
				pWin32Action.Close();
				pWin32App.Close();
			}
			catch (System.Exception )
			{
			}
			
			// 23 is four groups of five plus three dashes. Any other length, or a failed registry
			// read, is replaced by a fixed fallback of the same shape.
			if (strInstallSN == null ||strInstallSN.Length != 23 )
				strInstallSN = "00000-00000-00000-00000";


			try
			{
				rc = WS3LicenseSupport.License.TelephoneActivate(strSN, strInstallSN, TeleReq , strLicenseCode);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, Program.GetMsg("TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}

			// A return of 0 means success, 1 means the serial was rejected, and any other value
			// means the answer was rejected.
			if ( rc == 0)
			{
				MessageBox.Show(Program.GetMsg("ERROR_ACTIVATE_OK"),Program.GetMsg("TITLE"),MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				m_bActivated = true;
				m_strResponse = strLicenseCode;
			}
			else if ( 1 == rc )
			{
				MessageBox.Show(Program.GetMsg("SN_INVALID"));
			}
			else
			{
				MessageBox.Show(Program.GetMsg("ANS_INVALID"));
			}
			
			if (m_bActivated)
				ActivateFinish();
		}

		/// <summary>
		/// From the worker thread, it re-invokes itself on the UI thread before closing, because
		/// Close must run on the thread that owns the form.
		/// </summary>
		private void ActivateFinish()
		{
			// 如果在另外的一个线程中
			if ( this.InvokeRequired )
			{
				ActivateFinishCallback call = new ActivateFinishCallback(ActivateFinish);
				this.Invoke( call );
				return;
			}
			Close();
		}

		/// <summary>
		/// Moves focus to the next box once five characters are typed. SNEdit4 has no such handler,
		/// so focus stays in the last group.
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

		/// <summary>
		/// Resets the activation state and styles the custom buttons. It also builds the box
		/// arrays, which the telephone handlers need before they run.
		/// </summary>
		private void FormActivate_Load(object sender, EventArgs e)
		{
			m_bActivated = false;
			nActivateType = 0;
			

			System.Drawing.Bitmap bgImage = global::Activate.Properties.Resources.EWBG;

			this.BackgroundImage = bgImage;
			ClientSize = new Size(600,445);

			BtnActivate.Size = new System.Drawing.Size(96, 26);
			BtnActivate.FocusImage = global::Activate.Properties.Resources.StdBtn_Focus;
			BtnActivate.UnfocusImage = global::Activate.Properties.Resources.StdBtn_Unfocus;
			BtnActivate.DisableImage = global::Activate.Properties.Resources.StdBtn_Disable;
			BtnActivate.TransparentKey = System.Drawing.Color.Red;
			BtnActivate.BackColor = System.Drawing.Color.Transparent;
			BtnActivate.IsShowText = true;
			BtnActivate.UnfocusColor = System.Drawing.Color.FromArgb(0,0,0);
			BtnActivate.FocusColor = System.Drawing.Color.FromArgb(0,0,0);
			BtnActivate.DisableColor = System.Drawing.Color.FromArgb(105,105,105);
			// These positions override the designer's positions: 380 instead of 384 here, 490
			// instead of 487 for Cancel, and 270 instead of 278 for Buy.
			BtnActivate.Left = 380;
			BtnActivate.Top = 404;

			BtnCancel.Size = new System.Drawing.Size(96, 26);
			BtnCancel.FocusImage = global::Activate.Properties.Resources.StdBtn_Focus;
			BtnCancel.UnfocusImage = global::Activate.Properties.Resources.StdBtn_Unfocus;
			BtnCancel.DisableImage = global::Activate.Properties.Resources.StdBtn_Disable;
			BtnCancel.TransparentKey = System.Drawing.Color.Red;
			BtnCancel.BackColor = System.Drawing.Color.Transparent;
			BtnCancel.IsTransparent = true;
			BtnCancel.UnfocusColor = System.Drawing.Color.FromArgb(0,0,0);
			BtnCancel.FocusColor = System.Drawing.Color.FromArgb(0,0,0);
			BtnCancel.DisableColor = System.Drawing.Color.FromArgb(105,105,105);
			BtnCancel.Left = 490;
			BtnCancel.Top = 404;

			BtnBuyNow.Size = new System.Drawing.Size(96, 26);
			BtnBuyNow.FocusImage = global::Activate.Properties.Resources.BtnBuy_Focus;
			BtnBuyNow.UnfocusImage = global::Activate.Properties.Resources.BtnBuy_Unfocus;
			BtnBuyNow.DisableImage = global::Activate.Properties.Resources.BtnBuy_Disable;
			BtnBuyNow.TransparentKey = System.Drawing.Color.Red;
			BtnBuyNow.BackColor = System.Drawing.Color.Transparent;
			BtnBuyNow.IsShowText = true;
			BtnBuyNow.UnfocusColor = System.Drawing.Color.FromArgb(255,255,255);
			BtnBuyNow.FocusColor = System.Drawing.Color.FromArgb(255,255,255);
			BtnBuyNow.DisableColor = System.Drawing.Color.FromArgb(105,105,105);
			BtnBuyNow.Left = 270;
			BtnBuyNow.Top = 404;
			
			// Stays hidden until UI_Busy shows it.
			ActivPgBar.Visible = false;
			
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

			// A value of 0 hides every telephone control, and 0 is also passed as the INI default.
			// rbOnline stays checked from the designer, so nActivateType stays 0.
			if (0 == GetOption("TelephoneActivate"))
			{
				
				foreach (TextBox tb in TReqs)
				{
					tb.Visible = false;
				}
				foreach(TextBox ta in TAnss)
				{
					ta.Visible = false;
				}
				rbTelephone.Visible = false;
				lbDescTelephone.Visible = false;
				labelTRequest.Visible = false;
				labelTAnswer.Visible = false;
			}

		}

		/// <summary>
		/// Reads InstallFolder from the registry and appends "Data\\WSOption.ini" with no
		/// separator. A folder such as "C:\App\" therefore gives "C:\App\Data\WSOption.ini". If the
		/// registry read fails, the path becomes relative.
		/// </summary>
		public static int GetOption(string ValueName)
		{
			string strPath="";
			RegistryKey pLocalMachine;
			RegistryKey pWin32App;

			try
			{
				pLocalMachine = Registry.LocalMachine;
				pWin32App = pLocalMachine.OpenSubKey("software\\cymelor\\360dws",true);
				strPath = (string)pWin32App.GetValue("InstallFolder", "");
				pWin32App.Close();
				pWin32App.Close();
			}
			catch (System.Exception )
			{
			}

			IniFiles wsOption = new IniFiles(strPath + "Data\\WSOption.ini" );

			if( wsOption != null )
			{
				// Reads an integer key from the ACTIVATE section, with 0 as the default.
				return wsOption.ReadInteger("ACTIVATE", ValueName, 0);
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Appends m_strResponse to a registration address and opens it through the shell.
		/// </summary>
		private void StartWebLockSmith()
		{
			string strWebAddress = "http://register.product-site.example/wsregister/redirect.aspx?LicenseCode=" + m_strResponse;

			//Opens the browser.
			HelperFucntions.ShellExecute(IntPtr.Zero, "open", strWebAddress,
				"", "", HelperFucntions.ShowCommands.SW_SHOWNORMAL);
		}

		/// <summary>
		/// Runs on both check and uncheck. Unchecking makes the answer boxes read-only again.
		/// Checking unlocks them, generates the request code, and switches to telephone mode.
		/// </summary>
		private void rbTelephone_CheckedChanged(object sender, EventArgs e)
		{
			

			if ( rbTelephone.Checked ==  false)
			{
				for (int i = 0; i < 4; i++)
					TAnss[i].ReadOnly = true;

				return;
			}
			for (int i = 0; i < 4; i++)
				TAnss[i].ReadOnly = false;

			//获取电话请求码..
			StringBuilder licencode = new StringBuilder(1024);
			
			if (WS3LicenseSupport.LicenseCode.GenLicenseRequestCode_Telephone(licencode) == 0)
			{
				licencode.Replace("-", "");
				TeleReq = licencode.ToString();
				// Only a 40-character code is shown, in eight groups of five; for example, i = 3
				// shows Substring(15, 5). Otherwise the request boxes keep their current text.
				if(TeleReq.Length == 40)
				{
					for (int i = 0; i < 8; i++)
						TReqs[i].Text = TeleReq.Substring(i * 5, 5);
				}
			}
			TAnss[0].Focus();
			
			this.nActivateType = 1;

		}

		/// <summary>
		/// Runs whenever rbOnline changes state, checked or not. It selects online mode and clears
		/// the request boxes, and only rbTelephone_CheckedChanged sets mode 1.
		/// </summary>
		private void rbOnline_CheckedChanged(object sender, EventArgs e)
		{
			this.nActivateType = 0;
			foreach (TextBox tf in TReqs)
			{
				tf.Text = "";
			}
		}

		/// <summary>
		/// The answer boxes advance the same way as the serial boxes, and TAns3 has no handler.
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
			if (TAns1.Text.Length == 5)
			{
				TAns2.Focus();
				TAns2.SelectAll();
			}
		}

		private void TAns2_TextChanged(object sender, EventArgs e)
		{
			if (TAns2.Text.Length == 5)
			{
				TAns3.Focus();
				TAns3.SelectAll();
			}
		}

		private void link_FaceWeb_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Opens the address from Program.GetTryWebAddress in the default handler, as
			// BtnBuyNow_Click does for the buy address.
			string strWebAddress = Program.GetTryWebAddress();
			HelperFucntions.ShellExecute(IntPtr.Zero, "open", strWebAddress,
				"", "", HelperFucntions.ShowCommands.SW_SHOWNORMAL);
		}

		#endregion

	}
}
