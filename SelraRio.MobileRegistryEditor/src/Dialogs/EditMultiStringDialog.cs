/*
 * Dialog for a multi-string registry value, edited as one string per line in a multiline box. The
 * constructor joins the existing array with CRLF. Each key release splits the text on line breaks
 * and shows the length of the buffer that CERegistryKey.GetValueBuffer builds for the array. OK
 * splits the text the same way, saves through SaveValue and then stores the array in valueData.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using OpenNETCF.Desktop.Communication;

namespace SelraRio.MobileRegistryEditor.Dialogs
{
	/// <summary>
	/// Summary description for EditMultiStringDialog.
	/// </summary>
	public class EditMultiStringDialog : EditValueDialog
	{
		private Label lblValueData;
		private System.Windows.Forms.TextBox txtValueData;
		private System.ComponentModel.IContainer components = null;

		public EditMultiStringDialog() : base()
		{
			InitializeComponent();
		}

		public EditMultiStringDialog(string fullName, ValType valType)
            : base(fullName, valType)
		{
			InitializeComponent();
		}

		public EditMultiStringDialog(string fullName, string valueName, ValType valType, object data, byte[] dataBuffer)
            : base(fullName, valueName, valType, data, dataBuffer)
		{
			InitializeComponent();

			if(data != null)
			{
				// For this dialog, data is expected to be a string array; any other non-null
				// object throws InvalidCastException from the constructor.
				string[] valueStringData = (string[])data;
			
				for(int i = 0; i < valueStringData.Length; i++)
				{
					txtValueData.Text += valueStringData[i];
				
					// The separator goes only between items, so ["a","b"] shows as "a\r\nb" with
					// no trailing break, and splitting that text on OK gives back the same two
					// strings.
					if(( i + 1) != valueStringData.Length) txtValueData.Text += "\r\n";
				}
			}

			txtValueData.Focus();
			txtValueData.Select();

            statusBar.Panels[0].ToolTipText = "For MultiStrings (arrays) byte count includes the 4 byte NULL terminator.";
		}

		#region Event Handlers
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				string[] valueDataStrings;

				// "\r?\n" splits on both CRLF and bare LF. A trailing break adds a final empty
				// string, so "a\r\n" gives ["a", ""]. Singleline has no effect, since the pattern
				// has no dot.
				if(txtValueData.Text.Length > 0)
					valueDataStrings = Regex.Split(this.txtValueData.Text, "\r?\n", RegexOptions.Singleline);
				else
				{
					// An empty box saves an array holding one empty string, not an empty array.
					valueDataStrings = new String[]{""};
				}

				SaveValue(this.txtValueName.Text, valType, valueDataStrings);

                // Set only after SaveValue returns, so a save that throws leaves valueData as it
                // was.
                valueData = valueDataStrings;

				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			catch(Exception exp)
			{
				MessageBox.Show(this, exp.Message, "Error Setting Value", MessageBoxButtons.OK, MessageBoxIcon.Error);	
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
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EditMultiStringDialog));
            this.lblValueData = new System.Windows.Forms.Label();
            this.txtValueData = new System.Windows.Forms.TextBox();
            this.pnlBody.SuspendLayout();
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
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 260);
            this.statusBar.Name = "statusBar";
            // 
            // pnlBody
            // 
            this.pnlBody.Controls.Add(this.txtValueData);
            this.pnlBody.Controls.Add(this.lblValueData);
            this.pnlBody.DockPadding.Left = 1;
            this.pnlBody.DockPadding.Right = 1;
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Size = new System.Drawing.Size(390, 134);
            // 
            // lblValueData
            // 
            this.lblValueData.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblValueData.Location = new System.Drawing.Point(1, 0);
            this.lblValueData.Name = "lblValueData";
            this.lblValueData.Size = new System.Drawing.Size(388, 16);
            this.lblValueData.TabIndex = 1;
            this.lblValueData.Text = "Value Data:";
            // 
            // txtValueData
            // 
            this.txtValueData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtValueData.Location = new System.Drawing.Point(1, 16);
            this.txtValueData.Multiline = true;
            this.txtValueData.Name = "txtValueData";
            this.txtValueData.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtValueData.Size = new System.Drawing.Size(388, 118);
            this.txtValueData.TabIndex = 2;
            this.txtValueData.Text = "";
            this.txtValueData.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtValueData_KeyUp);
            // 
            // EditMultiStringDialog
            // 
            this.AcceptButton = null;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(400, 282);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditMultiStringDialog";
            this.pnlBody.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		private void txtValueData_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			try
			{
				string[] valueDataStrings = Regex.Split(this.txtValueData.Text, "\r?\n", RegexOptions.Singleline);

				// Unlike OK, this splits even an empty box, which gives one empty string. The
				// count shown is whatever GetValueBuffer returns for that array.
				this.UpdateByteCount(CERegistryKey.GetValueBuffer(valType, valueDataStrings).Length);
			}
			catch(Exception exp)
			{
                statusBar.Panels[0].Text = "Error: " + exp.Message;
			}
		}
	}
}
