/*
 * Dialog for entering a 32-bit unsigned registry value as decimal text. The constructor shows any
 * existing data. Each key release parses the text again to refresh the byte count or put an error
 * in the status bar. OK parses once more and passes the number to the inherited SaveValue. Parsing
 * allows surrounding whitespace and group separators but no sign or hex prefix, so an empty box
 * saves 0, and text such as "-1" or "4294967296" is rejected.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using OpenNETCF.Desktop.Communication;

namespace SelraRio.MobileRegistryEditor.Dialogs
{
	/// <summary>
	/// Summary description for EditDWordDialog.
	/// </summary>
	public class EditDWordDialog : EditValueDialog
	{
		private Label lblValueData;
		private System.Windows.Forms.TextBox txtValueData;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Group separators follow the current culture, so "1,000" parses to 1000 where the comma
		/// is the group separator. Without AllowLeadingSign a minus sign is a format error rather
		/// than an overflow.
		/// </summary>
		System.Globalization.NumberStyles acceptedNumberStyles = 
				System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowThousands;

		public EditDWordDialog() : base()
		{
			InitializeComponent();
		}

		public EditDWordDialog(string fullName, ValType valType)
            : base(fullName, valType)
		{
			InitializeComponent();
		}

		public EditDWordDialog(string fullName, string valueName, ValType valType, object data, byte[] dataBuffer)
            : base(fullName, valueName, valType, data, dataBuffer)
		{
			InitializeComponent();

            // The number is shown back in plain decimal, which the same parse accepts on OK.
            if (data != null) this.txtValueData.Text = data.ToString();

			this.txtValueData.Focus();
			this.txtValueData.Select();
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
                uint valueDataUint;

                // An empty box is treated as 0 instead of letting the parse fail.
                if (txtValueData.Text.Length == 0)
                {
                    valueDataUint = 0;
                }
                else
                {
                    // Throws FormatException or OverflowException on bad text. The catch below
                    // shows that message and leaves the dialog open.
                    valueDataUint = uint.Parse(txtValueData.Text, acceptedNumberStyles);
                }

				// DialogResult and Close are reached only if both the parse and SaveValue return
				// without throwing.
				SaveValue(this.txtValueName.Text, valType, valueDataUint);

				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			catch(Exception exp)
			{
				MessageBox.Show(this, exp.Message, "Error Setting Value", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void EditDWordDialog_Load(object sender, System.EventArgs e)
		{					
			this.txtValueData.Focus();
		}

		private void txtValueData_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			try
			{
                int byteCount;

                if (txtValueData.Text.Length == 0)
                {
                    byteCount = 0;
                }
                else
                {
                    uint valueDataUint = uint.Parse(txtValueData.Text, acceptedNumberStyles);

                    // GetBytes of a uint always returns 4 bytes, so any parsable entry shows 4 and
                    // an empty box shows 0.
                    byteCount = BitConverter.GetBytes(valueDataUint).Length;
                }

				this.UpdateByteCount(byteCount);
			}
			catch(Exception exp)
			{
                // Overflow means the digits exceed uint.MaxValue, 4294967295, which the message
                // prints with group separators. Non-numeric text gives FormatException, and
                // anything else shows its own message.
                if (exp is System.OverflowException)
                {
                    statusBar.Panels[0].Text = string.Format(
                        "Error: Value to large for DWORD. Valid Range is from 0 to {0:###,###,###,###}",
                        uint.MaxValue);
                }
                else if (exp is System.FormatException)
                {
                    statusBar.Panels[0].Text = "Error: Value is not a number.";
                }
                else
                {
                    statusBar.Panels[0].Text = "Error: " + exp.Message;
                }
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EditDWordDialog));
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
            this.lblValueData.TabIndex = 0;
            this.lblValueData.Text = "Value Data:";
            // 
            // txtValueData
            // 
            this.txtValueData.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtValueData.Location = new System.Drawing.Point(1, 21);
            this.txtValueData.Name = "txtValueData";
            this.txtValueData.Size = new System.Drawing.Size(392, 20);
            this.txtValueData.TabIndex = 0;
            this.txtValueData.Text = "";
            this.txtValueData.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtValueData_KeyUp);
            // 
            // EditDWordDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(404, 191);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditDWordDialog";
            this.Load += new System.EventHandler(this.EditDWordDialog_Load);
            this.pnlBody.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
