/*
 * Shows a modal progress dialog while a RAPI connection to a device is attempted. The constructor
 * hooks the connected and timeout events and sizes the progress bar to the timeout in seconds.
 * Loading the form starts a one-second timer and calls Connect with that timeout. A connection
 * fills the bar and sets the result to OK, and a timeout sets it to Abort and closes the dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using OpenNETCF.Desktop.Communication;

namespace SelraRio.MobileRegistryEditor.Dialogs
{
	public class ConnectionDialog : Form
	{
		private Button btnCancel;
		private ProgressBar progressBar1;
		private Panel pnlMainWindowSpacer;
		private Panel pnlButtonSpacer;
		private Timer timer;

		private RAPI rapi;
		private int timeoutSeconds;
		private System.ComponentModel.Container components = null;

		public ConnectionDialog(RAPI rapi, int timeoutSeconds)
		{

			try
			{
				InitializeComponent();
				this.rapi				= rapi;
				this.timeoutSeconds		= timeoutSeconds;
				this.rapi.RAPIConnected += new OpenNETCF.Desktop.Communication.RAPIConnectedHandler(Rapi_RAPIConnected);
				this.rapi.RAPITimeout	+= new RAPITimeoutEventHandler(Rapi_RAPITimeout);


				// One step per one-second tick, so a 10-second timeout fills the bar after ten
				// ticks.
				progressBar1.Maximum	= this.timeoutSeconds;
				progressBar1.Step		= 1;

				timer					= new Timer();
				timer.Interval			= 1000;
				timer.Tick				+= new EventHandler(timer_Tick);
				// The timer stops with the dialog, however it closes.
				this.Closed				+= (sender, e) => timer.Dispose();

			}
			catch(Exception e)
			{
				// Setup errors are shown in a message box and the dialog is still created.
				MessageBox.Show(e.Message);
			}
		}
		private void ConnectionDialog_Load(object sender, EventArgs e)
		{
			timer.Start();
			String deviceName = Common.GetDeviceName();
			// Without a device name the designer's title stays.
			if(deviceName != null)
			{
				this.Text = "Connecting to " + deviceName;
			}
			timer.Start();
			// Uses the same timeout that sized the progress bar.
			this.rapi.Connect(false, timeoutSeconds);
			
		}
		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}
		private void Rapi_RAPIConnected()
		{
			//Cheesy. Just to make it look good;
			for(int i = 0; i < 4; i++)
			{
				System.Threading.Thread.Sleep(250);
				if(i == 3)
				{
					// Fills the bar only on the last pass, after about a second of sleeps.
					progressBar1.Value = progressBar1.Maximum;
				}
			}
			// Setting DialogResult on a modal form closes it.
			this.DialogResult			= DialogResult.OK;			
		}
		
		private void timer_Tick(Object sender, EventArgs e)
		{
			progressBar1.PerformStep();
		}
		private void Rapi_RAPITimeout()
		{
			// Abort lets the caller tell a timeout apart from Cancel.
			this.DialogResult = DialogResult.Abort;
			this.Close();
		}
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


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnCancel = new System.Windows.Forms.Button();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.pnlMainWindowSpacer = new System.Windows.Forms.Panel();
			this.pnlButtonSpacer = new System.Windows.Forms.Panel();
			this.pnlMainWindowSpacer.SuspendLayout();
			this.pnlButtonSpacer.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Dock = System.Windows.Forms.DockStyle.Top;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(100, 0);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(64, 23);
			this.btnCancel.TabIndex = 0;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// progressBar1
			// 
			this.progressBar1.Dock = System.Windows.Forms.DockStyle.Top;
			this.progressBar1.Location = new System.Drawing.Point(10, 15);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(264, 18);
			this.progressBar1.TabIndex = 1;
			// 
			// pnlMainWindowSpacer
			// 
			this.pnlMainWindowSpacer.Controls.Add(this.pnlButtonSpacer);
			this.pnlMainWindowSpacer.Controls.Add(this.progressBar1);
			this.pnlMainWindowSpacer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlMainWindowSpacer.DockPadding.Left = 10;
			this.pnlMainWindowSpacer.DockPadding.Right = 10;
			this.pnlMainWindowSpacer.DockPadding.Top = 15;
			this.pnlMainWindowSpacer.Location = new System.Drawing.Point(0, 0);
			this.pnlMainWindowSpacer.Name = "pnlMainWindowSpacer";
			this.pnlMainWindowSpacer.Size = new System.Drawing.Size(284, 76);
			this.pnlMainWindowSpacer.TabIndex = 2;
			// 
			// pnlButtonSpacer
			// 
			this.pnlButtonSpacer.Controls.Add(this.btnCancel);
			this.pnlButtonSpacer.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlButtonSpacer.DockPadding.Left = 100;
			this.pnlButtonSpacer.DockPadding.Right = 100;
			this.pnlButtonSpacer.Location = new System.Drawing.Point(10, 44);
			this.pnlButtonSpacer.Name = "pnlButtonSpacer";
			this.pnlButtonSpacer.Size = new System.Drawing.Size(264, 32);
			this.pnlButtonSpacer.TabIndex = 2;
			// 
			// ConnectionDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(284, 76);
			this.Controls.Add(this.pnlMainWindowSpacer);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConnectionDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Connecting to device...";
			this.Load += new System.EventHandler(this.ConnectionDialog_Load);
			this.pnlMainWindowSpacer.ResumeLayout(false);
			this.pnlButtonSpacer.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
