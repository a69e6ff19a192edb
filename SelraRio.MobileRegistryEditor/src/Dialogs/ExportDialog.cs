/*
 * Shows the progress of a registry key export that runs off the dialog's thread. On Load it counts
 * the chosen key's direct subkeys to size the progress bar, then starts the export asynchronously.
 * Exporter events pass label updates and progress steps back to the dialog's thread through
 * Invoke. An error shows a message and cancels the export, and the completion callback ends the
 * export and closes the dialog.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace SelraRio.MobileRegistryEditor.Dialogs {
	/// <summary>
	/// Summary description for ExportDialog.
	/// </summary>
	public class ExportDialog : System.Windows.Forms.Form {
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Panel pnlMainWindowSpacer;
		private System.Windows.Forms.Panel pnlButtonSpacer;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// These are passed to Invoke so that the exporter's thread can update the label and
		/// progress bar on the dialog's thread.
		/// </summary>
		private delegate void PerformStepDelegate();
		private delegate void UpdateInterfaceDelegate(string keyName);

		private AppSettings    appSettings;
		private CERegistryKeyExporter exporter;
		private string fullName;
		/// <summary>
		/// Keys are the full names of the exported key's direct subkeys. The stored value is only a
		/// placeholder, and a lookup here decides whether a found key advances the progress bar.
		/// </summary>
		private Hashtable registryKeys;
		private PerformStepDelegate performStepDelegate;
		private UpdateInterfaceDelegate updateInterfaceDelegate;
		private System.Windows.Forms.Label lblKeyName;

		public ExportDialog( string fullName, string fileName, AppSettings appSettings ) {
			InitializeComponent();
			this.fullName    = fullName;
			this.appSettings = appSettings;

			this.exporter = new CERegistryKeyExporter( fullName, fileName, null );

			this.exporter.FoundRegistryKey   += new FoundRegistryKeyEventHandler( exporter_FoundRegistryKey );
			this.exporter.ExportErrorOccurred += new ExportErrorOccurredEventHandler( exporter_ExportErrorOccurred );


			performStepDelegate  = new PerformStepDelegate( PerformStep );
			updateInterfaceDelegate = new UpdateInterfaceDelegate( UpdateInterface );
		}

		private void ExportDialog_Load(object sender, System.EventArgs e) {
			try {
				AsyncCallback callback = new AsyncCallback( ExportCallBack );

				#region Count sub keys
				CERegistryKey baseKey = CERegistryKey.GetBaseKey( fullName );
				// The key path is opened under its base key only to list its subkeys, and it is
				// closed once they are counted.
				CERegistryKey tempKey = baseKey.OpenSubKey( CERegistryKey.GetKeyPath( fullName ) );
				registryKeys = new Hashtable();

				foreach( string subKeyName in tempKey.GetSubKeyNames() ) {
					CERegistryKey subKey = tempKey.OpenSubKey( subKeyName );

					try {
						RegistryKeyInfo keyInfo = subKey.GetKeyInfo();
						// The check skips a repeated full name, since Hashtable.Add throws on a
						// duplicate key.
						if (!registryKeys.ContainsKey(keyInfo.FullName))
						{
							registryKeys.Add(keyInfo.FullName, false);
						}
					}
					finally {
						if( subKey != null ) {
							subKey.Dispose();
						}
					}
				}

				// If the key has 3 direct subkeys, the bar needs 3 steps of 1, so deeper keys
				// found later change only the label.
				progressBar1.Maximum = registryKeys.Count;

				tempKey.Close();
				#endregion

				exporter.SortKeysAndValues = false;
				// The export starts once the dialog's window is made (Mono raises Load before that),
				// so the exporter's Invoke calls reach this thread. BeginExport returns at once.
				// ExportCallBack runs when the export ends and closes the dialog.
				BeginInvoke( new MethodInvoker( () => exporter.BeginExport( callback ) ) );
			}
			catch( Exception ex ) {
				// A failure while opening or counting shows the message and closes the dialog
				// before any export starts.
				MessageBox.Show( this, ex.Message, "Error Exporting Key", MessageBoxButtons.OK, MessageBoxIcon.Error );
				Close();
			}
		}

		/// <summary>
		/// Runs on the exporter's thread: an error that ends the export is reported like the
		/// others, and the dialog is closed on its own thread.
		/// </summary>
		private void ExportCallBack( IAsyncResult ar ) {
			try {
				exporter.EndExport( ar );
			}
			catch( Exception ex ) {
				// The key and value are null here, so the message shows only the exception text.
				exporter_ExportErrorOccurred( exporter, new SelraRio.MobileRegistryEditor.ExportErrorEventArgs( null, null, ex ) );
			}
			// This runs off the dialog's thread, so Close is queued to the dialog's thread rather
			// than called directly.
			BeginInvoke( new MethodInvoker( Close ) );
		}

		private void btnCancel_Click(object sender, System.EventArgs e) {
			// This only asks the exporter to stop, and the dialog closes later when ExportCallBack
			// runs.
			this.exporter.Cancel();
		}

		private void PerformStep() {
			this.progressBar1.PerformStep();
		}

		private void UpdateInterface( string keyName ) {
			// For example, "\\HKLM\\Software\\Foo" becomes "HKLM\\Software\\Foo", so slashIndex is
			// 4 and the label shows "\\Software\\Foo" with the root name dropped. A name with no
			// backslash is shown whole.
			keyName = keyName.TrimStart( '\\' );
			int slashIndex = keyName.IndexOf( "\\" );
			if( slashIndex != -1 ) {
				this.lblKeyName.Text = keyName.Substring( slashIndex, keyName.Length - slashIndex );
			}
			else {
				this.lblKeyName.Text = keyName;
			}
		}

		private void exporter_FoundRegistryKey(object sender, RegistryKeyInfo keyInfo) {
			// Invoke blocks the exporter's thread until the label has been updated.
			Invoke( updateInterfaceDelegate, new object[]{ keyInfo.FullName } );

			// Only names counted in ExportDialog_Load advance the bar, which keeps the step count
			// within Maximum.
			if( this.registryKeys.ContainsKey( keyInfo.FullName ) ) {
				Invoke( performStepDelegate );
			}
		}

		private void exporter_ExportErrorOccurred(object sender, SelraRio.MobileRegistryEditor.ExportErrorEventArgs e) {
			string errorString;

			// Key and value names are added only when both are set, and otherwise only the
			// exception message is shown.
			if( e.RegistryKey != null && e.RegistryValue != null ) {
				errorString = string.Format( "{0} : {1} ({2})", e.RegistryKey.Name, e.RegistryValue.Name, e.Exception.Message );
			}
			else {
				errorString = e.Exception.Message;
			}

			// The message is shown on the dialog's thread. Cancelling stops the export after the
			// first error, and ExportCallBack then closes the dialog.
			Invoke( new MethodInvoker( () => MessageBox.Show( this, "Error: " + errorString, "Error while exporting key.", MessageBoxButtons.OK ) ) );
			// Invoke waits until the message box is dismissed, so the export stays paused until
			// then.
			exporter.Cancel();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if( components != null ) {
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
		private void InitializeComponent() {
			this.btnCancel = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.pnlMainWindowSpacer = new System.Windows.Forms.Panel();
            this.lblKeyName = new System.Windows.Forms.Label();
            this.pnlButtonSpacer = new System.Windows.Forms.Panel();
            this.pnlMainWindowSpacer.SuspendLayout();
            this.pnlButtonSpacer.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancel.Location = new System.Drawing.Point(145, 10);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar1.Location = new System.Drawing.Point(10, 24);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(370, 18);
            this.progressBar1.Step = 1;
            this.progressBar1.TabIndex = 1;
            // 
            // pnlMainWindowSpacer
            // 
            this.pnlMainWindowSpacer.Controls.Add(this.lblKeyName);
            this.pnlMainWindowSpacer.Controls.Add(this.progressBar1);
            this.pnlMainWindowSpacer.Controls.Add(this.pnlButtonSpacer);
            this.pnlMainWindowSpacer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMainWindowSpacer.DockPadding.Left = 10;
            this.pnlMainWindowSpacer.DockPadding.Right = 10;
            this.pnlMainWindowSpacer.DockPadding.Top = 6;
            this.pnlMainWindowSpacer.Location = new System.Drawing.Point(0, 0);
            this.pnlMainWindowSpacer.Name = "pnlMainWindowSpacer";
            this.pnlMainWindowSpacer.Size = new System.Drawing.Size(390, 82);
            this.pnlMainWindowSpacer.TabIndex = 2;
            // 
            // lblKeyName
            // 
            this.lblKeyName.AutoSize = true;
            this.lblKeyName.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblKeyName.Location = new System.Drawing.Point(10, 6);
            this.lblKeyName.Name = "lblKeyName";
            this.lblKeyName.Size = new System.Drawing.Size(88, 16);
            this.lblKeyName.TabIndex = 3;
            this.lblKeyName.Text = "Starting Export...";
            // 
            // pnlButtonSpacer
            // 
            this.pnlButtonSpacer.Controls.Add(this.btnCancel);
            this.pnlButtonSpacer.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtonSpacer.DockPadding.Left = 145;
            this.pnlButtonSpacer.DockPadding.Right = 145;
            this.pnlButtonSpacer.DockPadding.Top = 10;
            this.pnlButtonSpacer.Location = new System.Drawing.Point(10, 42);
            this.pnlButtonSpacer.Name = "pnlButtonSpacer";
            this.pnlButtonSpacer.Size = new System.Drawing.Size(370, 40);
            this.pnlButtonSpacer.TabIndex = 2;
            // 
            // ExportDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(390, 82);
            this.Controls.Add(this.pnlMainWindowSpacer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(396, 114);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(396, 114);
            this.Name = "ExportDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Exporting...";
            this.Load += new System.EventHandler(this.ExportDialog_Load);
            this.pnlMainWindowSpacer.ResumeLayout(false);
            this.pnlButtonSpacer.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
