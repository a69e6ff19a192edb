/*
 * Shows a progress dialog while processes named wcescomm and wcesmgr are killed, a set pause
 * passes, and each is started again from its own executable path. Load starts a one-second timer
 * that advances the bar and a worker thread that does the restart. When the worker finishes, it
 * fills the bar and sets DialogResult to OK on the dialog's thread. Cancel closes the form but
 * leaves the worker running.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using OpenNETCF.Desktop.Communication;

namespace SelraRio.MobileRegistryEditor.Dialogs
{
	/// <summary>
	/// Summary description for RestartActiveSyncDialog.
	/// </summary>
	public class RestartActiveSyncDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Panel pnlMainWindowSpacer;
		private System.Windows.Forms.Panel pnlButtonSpacer;
		private System.Windows.Forms.Timer timer;

		private int timeoutSeconds;
		private int sleepSeconds;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// timeoutSeconds sets how many one-second ticks fill the bar; sleepSeconds is the pause
		/// between killing and restarting.
		/// </summary>
		public RestartActiveSyncDialog(int timeoutSeconds, int sleepSeconds)
		{
			try 
			{
				InitializeComponent();
				this.timeoutSeconds = timeoutSeconds;
				this.sleepSeconds = sleepSeconds;

				// Maximum in seconds with Step 1 means each 1000 ms tick is one second; for
				// example, 10 fills after ten ticks.
				progressBar1.Maximum = this.timeoutSeconds;
				progressBar1.Step = 1;

				timer = new System.Windows.Forms.Timer();
				timer.Interval = 1000;
				timer.Tick += new EventHandler(timer_Tick);
				// The timer stops with the dialog, however it closes.
				this.Closed += (sender, e) => timer.Dispose();
			}
			catch (Exception e)
			{
				// Errors here are only reported, and the form is still returned to the caller.
				MessageBox.Show(e.Message);
			}
		}

		private void RestartActiveSyncDialog_Load(object sender, System.EventArgs e)
		{
			timer.Start();
			this.Text = "Restarting ActiveSync...";

			// The restart runs off the UI thread so timer ticks and Cancel clicks are still
			// handled during the sleeps.
			Thread t = new Thread(new ThreadStart(RestartActiveSync));
			t.Start();
		}

		private void RestartActiveSync()
		{
			ArrayList activeSyncModules = new ArrayList();
			int index;
			try
			{
				foreach(Process p in Process.GetProcessesByName("wcescomm"))
				{
					// The path is read before Kill so the same executable can be started again
					// later.
					activeSyncModules.Add(p.MainModule.FileName);
					p.Kill();
				}
				foreach(Process p in Process.GetProcessesByName("wcesmgr"))
				{
					activeSyncModules.Add(p.MainModule.FileName);
					p.Kill();
				}

				// For example, sleepSeconds 3 pauses 3000 ms.
				Thread.Sleep(sleepSeconds * 1000);

				foreach(string name in activeSyncModules)
				{
					// If no matching process was found, the list is empty and nothing is started.
					Process.Start(name);
				}
			}
			catch (Exception e)
			{
				MessageBox.Show("Could not restart ActiveSync\r\n" + e.Message);
			}
			finally
			{
				// This runs in finally, so even after a failure there is a pause of four 350 ms
				// sleeps (1.4 s), and the bar is filled on the last pass before the OK result.
				// This thread is not the dialog's, so both are set on the dialog's thread. A dialog
				// already closed with Cancel can have no window left, and then nothing is set.
				for(index = 0; index < 4; index++)
				{
					Thread.Sleep(350);
					if(index == 3 && IsHandleCreated)
					{
						BeginInvoke(new MethodInvoker(() => progressBar1.Value = progressBar1.Maximum));
					}
				}
				if(IsHandleCreated)
					BeginInvoke(new MethodInvoker(() => DialogResult = DialogResult.OK));
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Closing does not stop the worker, which still restarts the processes.
			Close();
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			// PerformStep adds Step and does not pass Maximum.
			progressBar1.PerformStep();
		}

		#region Windows Form Designer generated code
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
			this.btnCancel.Dock = System.Windows.Forms.DockStyle.Left;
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
			this.progressBar1.Dock = System.Windows.Forms.DockStyle.Left;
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
			// RestartActiveSyncDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(284, 76);
			this.Controls.Add(this.pnlMainWindowSpacer);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConnectionDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Connecting to device...";
			this.Load += new System.EventHandler(this.RestartActiveSyncDialog_Load);
			this.pnlMainWindowSpacer.ResumeLayout(false);
			this.pnlButtonSpacer.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
