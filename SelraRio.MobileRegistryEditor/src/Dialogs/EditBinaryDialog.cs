/*
 * Shows a binary registry value as hex text that can be edited, or viewed read-only in a
 * ByteViewer, with radio buttons switching between the two. The data constructor formats the
 * value's buffer as hex pairs. GetBytes parses the current text back into bytes whenever the byte
 * count, the viewer or the save needs them. Parse errors go to the status bar while the user is
 * typing, and to a message box when OK is clicked.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

namespace SelraRio.MobileRegistryEditor.Dialogs
{
	public class EditBinaryDialog : EditValueDialog
	{
		private System.Windows.Forms.TextBox txtValueData;
		private System.Windows.Forms.Panel pnlBody_Top;
		private System.Windows.Forms.RadioButton rdoEdit;
		private System.Windows.Forms.RadioButton rdoView;
		private System.Windows.Forms.Label lblValueData;
		private System.Windows.Forms.Panel pnlBody_Bottom;
		private ByteViewer byteViewer;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public EditBinaryDialog() : base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public EditBinaryDialog(string fullName, ValType valType) : base(fullName, valType)
		{
			InitializeComponent();
			// The viewer shares the bottom panel with the text box and stays hidden until View is
			// checked, so only one of the two fills the panel at a time.
			byteViewer = new ByteViewer();
			byteViewer.Dock = DockStyle.Fill;
			byteViewer.Visible = false;
			pnlBody_Bottom.Controls.Add(byteViewer);
		}

		public EditBinaryDialog(string fullName, string valueName, ValType valType, object data, byte[] dataBuffer)
			: base(fullName, valueName, valType, data, dataBuffer)
		{
			InitializeComponent();

			byteViewer = new ByteViewer();
			byteViewer.Dock = DockStyle.Fill;
			byteViewer.Visible = false;
			pnlBody_Bottom.Controls.Add(byteViewer);

			if(data != null)
			{
				StringBuilder text = new StringBuilder();
				// Formats each byte as two hex digits plus a space, adds an extra space after
				// every 8th byte and a line break after every 16th. For example, bytes 0x00 to
				// 0x10 give "00 … 07  08 … 0f  \r\n10 ".
				for(int i= 0; i < valueDataBuffer.Length; i++)
				{
					text.AppendFormat("{0:x2} ", valueDataBuffer[i]);
					if(i != 0)
					{
						if((i + 1) % 8 == 0)
							text.Append(" ");
						if((i + 1) % 16 == 0)
							text.Append("\r\n");
					}
				}
				txtValueData.Text = text.ToString();
			}
		}

		private byte[] GetBytes()
		{
			byte[] dataBytes = null;
			// \w\w takes word-character pairs left to right and skips separators, so "0a1b" gives
			// two bytes and "0a1" drops the trailing "1". Empty text gives an empty array, and a
			// non-hex pair such as "zz" makes byte.Parse throw FormatException.
			MatchCollection matches = Regex.Matches(txtValueData.Text.Trim(), @"\w\w", RegexOptions.Singleline);
			dataBytes = new byte[matches.Count];
			for(int m = 0; m < matches.Count; m++)
			{
				dataBytes[m] = byte.Parse(matches[m].Value, System.Globalization.NumberStyles.HexNumber);
			}
			return dataBytes;
		}

		private void rdoEdit_CheckedChanged(object sender, System.EventArgs e)
		{
			if(rdoEdit.Checked)
			{
				txtValueData.Visible = true;
				byteViewer.Visible = false;
			}
		}

		private void rdoView_CheckedChanged(object sender, System.EventArgs e)
		{
			if(rdoView.Checked)
			{
				txtValueData.Visible = false;
				byteViewer.Visible = true;
				try
				{
					// The viewer is rebuilt from the text on every switch to View; if parsing
					// fails, SetBytes is never reached.
					byteViewer.SetBytes(GetBytes());
				}
				catch(Exception ex)
				{
					statusBar.Panels[0].Text = "Error: " + ex.Message;
				}
			}
		}

		private void txtValueData_KeyUp(object sender, KeyEventArgs e)
		{
			try
			{
				// Recounts on every key release, so the byte count follows each edit.
				this.UpdateByteCount(GetBytes().Length);
			}
			catch(Exception ex)
			{
				if(ex is System.FormatException)
					statusBar.Panels[0].Text = "Error: Invalid hexadecimal characters.";
				else
					statusBar.Panels[0].Text = "Error: " + ex.Message;
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Parsing comes before SaveValue, so bad hex aborts the save and keeps the dialog
				// open.
				byte[] dataBytes = GetBytes();
				SaveValue(txtValueName.Text, valType, dataBytes);
				DialogResult = DialogResult.OK;
				Close();
			}
			catch(Exception ex)
			{
				MessageBox.Show(this, ex.Message, "Error Setting Value", MessageBoxButtons.OK, MessageBoxIcon.Error);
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EditBinaryDialog));
			this.txtValueData = new System.Windows.Forms.TextBox();
			this.pnlBody_Top = new System.Windows.Forms.Panel();
			this.lblValueData = new System.Windows.Forms.Label();
			this.rdoView = new System.Windows.Forms.RadioButton();
			this.rdoEdit = new System.Windows.Forms.RadioButton();
			this.pnlBody_Bottom = new System.Windows.Forms.Panel();
			this.pnlBody.SuspendLayout();
			this.pnlBody_Top.SuspendLayout();
			this.pnlBody_Bottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Name = "btnCancel";
			// 
			// btnOK
			// 
			this.btnOK.Name = "btnOK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// txtValueName
			// 
			this.txtValueName.Name = "txtValueName";
			this.txtValueName.Size = new System.Drawing.Size(632, 20);
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 334);
			this.statusBar.Name = "statusBar";
			this.statusBar.Size = new System.Drawing.Size(644, 22);
			// 
			// pnlBody
			// 
			this.pnlBody.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.pnlBody_Bottom,
																				  this.pnlBody_Top});
			this.pnlBody.DockPadding.Left = 1;
			this.pnlBody.DockPadding.Right = 1;
			this.pnlBody.Name = "pnlBody";
			this.pnlBody.Size = new System.Drawing.Size(634, 208);
			// 
			// txtValueData
			// 
			this.txtValueData.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtValueData.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.txtValueData.Location = new System.Drawing.Point(0, 0);
			this.txtValueData.Multiline = true;
			this.txtValueData.Name = "txtValueData";
			this.txtValueData.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtValueData.Size = new System.Drawing.Size(632, 180);
			this.txtValueData.TabIndex = 0;
			this.txtValueData.Text = "";
			this.txtValueData.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtValueData_KeyUp);
			// 
			// pnlBody_Top
			// 
			this.pnlBody_Top.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.lblValueData,
																					 this.rdoView,
																					 this.rdoEdit});
			this.pnlBody_Top.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlBody_Top.Location = new System.Drawing.Point(1, 0);
			this.pnlBody_Top.Name = "pnlBody_Top";
			this.pnlBody_Top.Size = new System.Drawing.Size(632, 28);
			this.pnlBody_Top.TabIndex = 1;
			// 
			// lblValueData
			// 
			this.lblValueData.AutoSize = true;
			this.lblValueData.Location = new System.Drawing.Point(2, 6);
			this.lblValueData.Name = "lblValueData";
			this.lblValueData.Size = new System.Drawing.Size(63, 16);
			this.lblValueData.TabIndex = 2;
			this.lblValueData.Text = "Value Data:";
			// 
			// rdoView
			// 
			this.rdoView.Location = new System.Drawing.Point(116, 2);
			this.rdoView.Name = "rdoView";
			this.rdoView.Size = new System.Drawing.Size(68, 24);
			this.rdoView.TabIndex = 1;
			this.rdoView.Text = "View";
			this.rdoView.CheckedChanged += new System.EventHandler(this.rdoView_CheckedChanged);
			// 
			// rdoEdit
			// 
			this.rdoEdit.Checked = true;
			this.rdoEdit.Location = new System.Drawing.Point(68, 2);
			this.rdoEdit.Name = "rdoEdit";
			this.rdoEdit.Size = new System.Drawing.Size(44, 24);
			this.rdoEdit.TabIndex = 0;
			this.rdoEdit.TabStop = true;
			this.rdoEdit.Text = "Edit";
			this.rdoEdit.CheckedChanged += new System.EventHandler(this.rdoEdit_CheckedChanged);
			// 
			// pnlBody_Bottom
			// 
			this.pnlBody_Bottom.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this.txtValueData});
			this.pnlBody_Bottom.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlBody_Bottom.Location = new System.Drawing.Point(1, 28);
			this.pnlBody_Bottom.Name = "pnlBody_Bottom";
			this.pnlBody_Bottom.Size = new System.Drawing.Size(632, 180);
			this.pnlBody_Bottom.TabIndex = 2;
			// 
			// EditBinaryDialog
			// 
			this.AcceptButton = null;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(644, 356);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditBinaryDialog";
			this.pnlBody.ResumeLayout(false);
			this.pnlBody_Top.ResumeLayout(false);
			this.pnlBody_Bottom.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
