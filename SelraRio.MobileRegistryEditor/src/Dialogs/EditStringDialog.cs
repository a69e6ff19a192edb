/*
 * Dialog for a string registry value. The constructor shows the current data. Each key release
 * recomputes the byte count as UTF-16 length plus a 2-byte terminator. OK hands the text to
 * SaveValue exactly as typed, with no trimming, and closes with OK only when that call does not
 * throw.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using OpenNETCF.Desktop.Communication;

namespace SelraRio.MobileRegistryEditor.Dialogs
{
	/// <summary>
	/// Summary description for EditStringDialog.
	/// </summary>
	public class EditStringDialog : EditValueDialog
	{
		private Label lblValueData;
		private System.Windows.Forms.TextBox txtValueData;
		private System.ComponentModel.IContainer components = null;

		public EditStringDialog() : base()
		{
			InitializeComponent();
		}

		public EditStringDialog(string fullName, ValType valType)
            : base(fullName, valType)
		{
			InitializeComponent();
		}

		public EditStringDialog(string fullName, string valueName, ValType valType, object data, byte[] dataBuffer)
            : base(fullName, valueName, valType, data, dataBuffer)
		{
			InitializeComponent();

			// Null data shows an empty box, so a new value starts blank.
			if(data != null)
				this.txtValueData.Text = data.ToString();
			else
				this.txtValueData.Text = "";

			this.txtValueData.Focus();
			this.txtValueData.Select();

            statusBar.Panels[0].ToolTipText = "For strings byte count includes the 2 byte NULL terminator";
		}

		#region Event Handlers
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				// A failure here goes to the message box below, and the dialog stays open with the
				// text intact.
				SaveValue(this.txtValueName.Text, valType, this.txtValueData.Text);

				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			catch(Exception exp)
			{
				MessageBox.Show(this, exp.Message, "Error Setting Value", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Wired to Load in InitializeComponent but empty; focus is set in the constructor.
		/// </summary>
		private void EditStringDialog_Load(object sender, System.EventArgs e)
		{
		}
		#endregion

		private void txtValueData_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			try
			{
				// UTF-16 uses 2 bytes per char, so "abc" gives 6, then 8 with the terminator. An
				// empty box stays at 0 because no terminator is added.
				int byteCount = System.Text.Encoding.Unicode.GetBytes(this.txtValueData.Text).Length;

				if(this.txtValueData.Text.Length != 0)
					byteCount += 2; // add 2 for the NULL terminator
				
				this.UpdateByteCount(byteCount);
			}
			catch(Exception)
			{
			}		
		}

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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EditStringDialog));
            this.lblValueData = new System.Windows.Forms.Label();
            this.txtValueData = new System.Windows.Forms.TextBox();
            this.pnlBody.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 8;
            // 
            // btnOK
            // 
            this.btnOK.Name = "btnOK";
            this.btnOK.TabIndex = 6;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // txtValueName
            // 
            this.txtValueName.Name = "txtValueName";
            this.txtValueName.Size = new System.Drawing.Size(392, 20);
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 169);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(404, 22);
            // 
            // pnlBody
            // 
            this.pnlBody.Controls.Add(this.txtValueData);
            this.pnlBody.Controls.Add(this.lblValueData);
            this.pnlBody.DockPadding.Left = 1;
            this.pnlBody.DockPadding.Right = 1;
            this.pnlBody.DockPadding.Top = 5;
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Size = new System.Drawing.Size(394, 43);
            // 
            // lblValueData
            // 
            this.lblValueData.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblValueData.Location = new System.Drawing.Point(1, 5);
            this.lblValueData.Name = "lblValueData";
            this.lblValueData.Size = new System.Drawing.Size(392, 16);
            this.lblValueData.TabIndex = 500;
            this.lblValueData.Text = "Value Data:";
            // 
            // txtValueData
            // 
            this.txtValueData.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtValueData.Location = new System.Drawing.Point(1, 21);
            this.txtValueData.Name = "txtValueData";
            this.txtValueData.Size = new System.Drawing.Size(392, 20);
            this.txtValueData.TabIndex = 4;
            this.txtValueData.Text = "";
            this.txtValueData.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtValueData_KeyUp);
            // 
            // EditStringDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(404, 191);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditStringDialog";
            this.Load += new System.EventHandler(this.EditStringDialog_Load);
            this.pnlBody.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
