/*
 * Asks the user for a registry key name in a small modal dialog. KeyName reads and writes the text
 * box directly. The OK button, which is also the AcceptButton and so answers to Enter, sets
 * DialogResult to OK, and this closes the dialog when it is shown modally.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelraRio.MobileRegistryEditor.Dialogs {
	/// <summary>
	/// Summary description for GotoDialog.
	/// </summary>
	public class GotoDialog : System.Windows.Forms.Form {
		private System.Windows.Forms.TextBox txtKeyName;
		private System.Windows.Forms.Button btnOK;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Setting this before showing the dialog pre-fills the box. Reading it afterwards returns
		/// the typed text as is, with no trimming or checks.
		/// </summary>
		public string KeyName {
			get { return this.txtKeyName.Text; }
			set { this.txtKeyName.Text = value; }
		}
		
		public GotoDialog() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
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
            this.txtKeyName = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtKeyName
            // 
            this.txtKeyName.Location = new System.Drawing.Point(6, 15);
            this.txtKeyName.Name = "txtKeyName";
            this.txtKeyName.Size = new System.Drawing.Size(274, 20);
            this.txtKeyName.TabIndex = 0;
            this.txtKeyName.Text = "";
            // 
            // btnOK
            // 
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnOK.Location = new System.Drawing.Point(286, 14);
            this.btnOK.Name = "btnOK";
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // GotoDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(366, 52);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtKeyName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GotoDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Go to key";
            this.ResumeLayout(false);

        }
		#endregion


		private void btnOK_Click(object sender, System.EventArgs e) {
			// Setting DialogResult closes the modal form, and the name is not validated first.
			DialogResult = DialogResult.OK;
		}
	}
}
