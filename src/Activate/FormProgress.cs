using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Activate
{
	/// <summary>
	/// Small modal "please wait" dialog shown while a worker thread talks to the server.
	/// The worker sets bExit to true when it ends; the timer then ends the modal dialog.
	/// </summary>
	public class FormProgress : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label_Wait;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Timer timerExit;

		//Set by the worker thread when it has finished (may be set before ShowDialog)
		public volatile bool bExit = false;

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
			this.components = new System.ComponentModel.Container();
			this.label_Wait = new System.Windows.Forms.Label();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.timerExit = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// label_Wait
			// 
			this.label_Wait.BackColor = System.Drawing.Color.Transparent;
			this.label_Wait.Location = new System.Drawing.Point(20, 18);
			this.label_Wait.Name = "label_Wait";
			this.label_Wait.Size = new System.Drawing.Size(320, 30);
			this.label_Wait.TabIndex = 0;
			this.label_Wait.Text = "Please wait...";
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(20, 56);
			this.progressBar1.MarqueeAnimationSpeed = 30;
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(320, 20);
			this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			this.progressBar1.TabIndex = 1;
			// 
			// timerExit
			// 
			this.timerExit.Interval = 100;
			this.timerExit.Tick += new System.EventHandler(this.timerExit_Tick);
			// 
			// FormProgress
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(360, 96);
			this.ControlBox = false;
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.label_Wait);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormProgress";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Please wait";
			this.Load += new System.EventHandler(this.FormProgress_Load);
			this.ResumeLayout(false);

		}
		#endregion

		public FormProgress()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void FormProgress_Load(object sender, System.EventArgs e)
		{
			//dlgResult is not touched here: the calling form owns it
			this.Text            = Program.GetMsg("PROGRESS_TITLE");
			this.label_Wait.Text = Program.GetMsg("PROGRESS_WAIT");
			this.timerExit.Start();
		}

		private void timerExit_Tick(object sender, System.EventArgs e)
		{
			if( bExit )
			{
				this.timerExit.Stop();
				this.DialogResult = DialogResult.OK;
			}
		}
	}
}
