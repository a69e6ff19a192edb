/*
 * A dialog form that shows a registry key path and value name, reports the value's data size in a
 * status bar, and writes the value through CERegistryKey. The constructor picks the mode from the
 * given name: an empty name means a new value, "(default)" in any letter case means the key's
 * default value, and any other name means an existing value. SaveValue uses the key path and
 * default flag the constructor stored, so the dialog must be built with a key path before saving.
 */
using System;
using SelraRio.MobileRegistryEditor;

namespace SelraRio.MobileRegistryEditor.Dialogs
{
	
	/// <summary>
	/// Base dialog for creating or editing a registry value.
	/// </summary>
	public class EditValueDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel pnlMainWindowSpacer;
		private System.Windows.Forms.Panel pnlBottom;
		public System.Windows.Forms.Button btnCancel;
		public System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Label lblValueName;
		protected System.Windows.Forms.TextBox txtValueName;
		private System.Windows.Forms.Panel pnlTop2;
		private System.Windows.Forms.Panel pnlTop1;
		private System.Windows.Forms.TextBox txtKeyName;
		private System.Windows.Forms.Label lblKeyName;
		public System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.StatusBarPanel statusBarPanel1;
		/// <summary>
		/// Fills the space between the name rows and the button row and holds nothing here; it is
		/// protected, so derived dialogs can reach it.
		/// </summary>
		protected System.Windows.Forms.Panel pnlBody;
		private System.Windows.Forms.Panel pnlBottom_Left;
		private System.Windows.Forms.Panel pnlBottom_Right2;
		private System.Windows.Forms.Panel pnlBottom_Right1;

		/// <summary>
		/// The data as an object and as raw bytes; SaveValue rebuilds the bytes from the object.
		/// </summary>
		protected object valueData;
		protected byte[] valueDataBuffer;
		public object ValueData{ get{ return valueData; } }
		public byte[] ValueDataBuffer{ get{ return valueDataBuffer; } }

		protected string valueName;
		public string ValueName{ get{ return valueName; } }
    
		protected ValType valType;
		public ValType ValType{ get{ return valType; } }
		protected string valueFullName;
		public string ValueFullName{ get{ return valueFullName; } }

		/// <summary>
		/// Only the constructor sets these flags, and a null name sets neither.
		/// </summary>
		protected bool isNewValue;
		protected bool isDefault;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public EditValueDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();			
		}

		public void Create( string keyFullName, ValType valType )
		{
		}

		/// <summary>
		/// Passes an empty value name, so this dialog always opens as a new value with no data.
		/// </summary>
		public EditValueDialog( string fullName, ValType valType ):this( fullName, "", valType, null, null ){}

		public EditValueDialog( string fullName, string valueName, ValType valType, object data, byte[] dataBuffer)
			:this()
		{
			if(valueName!=null && valueName.Length==0)
				isNewValue = true;
			if(valueName!=null && valueName.ToLower()=="(default)")
				isDefault = true;
			
			valueFullName = fullName;
			this.valueName = valueName;
			this.valType = valType;
			valueData = data;
			valueDataBuffer = dataBuffer;
			txtKeyName.Text = fullName;
			txtValueName.Text = valueName;

			// New, default and null-named values show 0 bytes; any other name reads
			// dataBuffer.Length, so dataBuffer must not be null then.
			if( this.valueName==null || this.valueName.ToLower()=="(default)" || isNewValue)
				UpdateByteCount( 0 );
			else
				UpdateByteCount( dataBuffer.Length );

			// Only a new value's name can be typed; otherwise the box stays read-only as the
			// designer set it.
			if( isNewValue == true )
			{
				txtValueName.ReadOnly = false;
				txtValueName.BackColor = System.Drawing.Color.White;
				this.Text = "New " + GetTitle( valType );
				txtValueName.Focus();
				txtValueName.Select();
			}
			else
				this.Text = "Edit " + GetTitle( valType );

		}

		public void UpdateByteCount( int byteCount )
		{
			// Thousands are grouped, so 4096 shows "4,096 bytes", 1 shows "1 byte" and 0 shows "0
			// bytes"; 4097 or more shows the error text.
			if( byteCount > 4096 )
				statusBarPanel1.Text = "Error: Windows CE value data is limited to 4K (4,096 Bytes)";
			else if( byteCount == 1 )
				statusBarPanel1.Text = String.Format( "{0:###,###,##0} byte", byteCount );
			else
				statusBarPanel1.Text = String.Format( "{0:###,###,##0} bytes", byteCount );
		} // UpdateByteCount

		private string GetTitle( ValType valType )
		{
			switch( valType )
			{
				case ValType.Binary:
					return "Binary";
				case ValType.DWord:
					return "DWORD";
				case ValType.ExpandString:
					return "Expanded String";
				case ValType.String:
					return "String";
				case ValType.MultiString:
					return "Multi String";
			}
			// Any type not listed gets the generic title.
			return "Value";			
		}

		public void SaveValue( string name, ValType valueType, object valueData )
		{
			// Only an empty string is rejected; a null name passes.
			if( name != null && name.Length == 0 )
				throw new ApplicationException( "Value name cannot be blank" );
			this.valueName = name;
			this.valType = valueType;
			this.valueData = valueData;
			// The fields are updated before the key is opened, so they hold the new data even if
			// the write then throws.
			this.valueDataBuffer = CERegistryKey.GetValueBuffer( valueType, valueData );
			
			CERegistryKey baseKey = CERegistryKey.GetBaseKey( valueFullName );
			// The root key and subkey path both come from valueFullName; the using block disposes
			// the opened key after the write.
			using( CERegistryKey cek = baseKey.OpenSubKey( CERegistryKey.GetKeyPath( valueFullName )))
			{
				// For the default value, null is passed as the name instead of the "(default)"
				// label.
				if( isDefault )
					cek.SetValue(null, valType, this.valueData);
				else
					cek.SetValue( valueName, valType, this.valueData);
			}
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on explicit disposal; the base form is
			// disposed in both cases.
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
			this.pnlMainWindowSpacer = new System.Windows.Forms.Panel();
			this.pnlBody = new System.Windows.Forms.Panel();
			this.pnlTop2 = new System.Windows.Forms.Panel();
			this.txtValueName = new System.Windows.Forms.TextBox();
			this.lblValueName = new System.Windows.Forms.Label();
			this.pnlTop1 = new System.Windows.Forms.Panel();
			this.txtKeyName = new System.Windows.Forms.TextBox();
			this.lblKeyName = new System.Windows.Forms.Label();
			this.pnlBottom = new System.Windows.Forms.Panel();
			this.pnlBottom_Left = new System.Windows.Forms.Panel();
			this.pnlBottom_Right1 = new System.Windows.Forms.Panel();
			this.btnOK = new System.Windows.Forms.Button();
			this.pnlBottom_Right2 = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.statusBarPanel1 = new System.Windows.Forms.StatusBarPanel();
			this.pnlMainWindowSpacer.SuspendLayout();
			this.pnlTop2.SuspendLayout();
			this.pnlTop1.SuspendLayout();
			this.pnlBottom.SuspendLayout();
			this.pnlBottom_Right1.SuspendLayout();
			this.pnlBottom_Right2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).BeginInit();
			this.SuspendLayout();
			// 
			// pnlMainWindowSpacer
			// 
			this.pnlMainWindowSpacer.Controls.Add(this.pnlBody);
			this.pnlMainWindowSpacer.Controls.Add(this.pnlTop2);
			this.pnlMainWindowSpacer.Controls.Add(this.pnlTop1);
			this.pnlMainWindowSpacer.Controls.Add(this.pnlBottom);
			this.pnlMainWindowSpacer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlMainWindowSpacer.DockPadding.Left = 5;
			this.pnlMainWindowSpacer.DockPadding.Right = 5;
			this.pnlMainWindowSpacer.DockPadding.Top = 5;
			this.pnlMainWindowSpacer.Location = new System.Drawing.Point(0, 0);
			this.pnlMainWindowSpacer.Name = "pnlMainWindowSpacer";
			this.pnlMainWindowSpacer.Size = new System.Drawing.Size(400, 181);
			this.pnlMainWindowSpacer.TabIndex = 0;
			// 
			// pnlBody
			// 
			this.pnlBody.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlBody.DockPadding.Left = 1;
			this.pnlBody.DockPadding.Right = 1;
			this.pnlBody.Location = new System.Drawing.Point(5, 88);
			this.pnlBody.Name = "pnlBody";
			this.pnlBody.Size = new System.Drawing.Size(390, 55);
			this.pnlBody.TabIndex = 3;
			// 
			// pnlTop2
			// 
			this.pnlTop2.Controls.Add(this.txtValueName);
			this.pnlTop2.Controls.Add(this.lblValueName);
			this.pnlTop2.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlTop2.DockPadding.Left = 1;
			this.pnlTop2.DockPadding.Right = 1;
			this.pnlTop2.Location = new System.Drawing.Point(5, 46);
			this.pnlTop2.Name = "pnlTop2";
			this.pnlTop2.Size = new System.Drawing.Size(390, 42);
			this.pnlTop2.TabIndex = 1;
			// 
			// txtValueName
			// 
			this.txtValueName.BackColor = System.Drawing.SystemColors.Control;
			this.txtValueName.Dock = System.Windows.Forms.DockStyle.Top;
			this.txtValueName.Location = new System.Drawing.Point(1, 16);
			this.txtValueName.Name = "txtValueName";
			this.txtValueName.ReadOnly = true;
			this.txtValueName.Size = new System.Drawing.Size(388, 20);
			this.txtValueName.TabIndex = 2;
			this.txtValueName.Text = "BugRunnerText";
			// 
			// lblValueName
			// 
			this.lblValueName.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblValueName.Location = new System.Drawing.Point(1, 0);
			this.lblValueName.Name = "lblValueName";
			this.lblValueName.Size = new System.Drawing.Size(388, 16);
			this.lblValueName.TabIndex = 0;
			this.lblValueName.Text = "Value Name:";
			// 
			// pnlTop1
			// 
			this.pnlTop1.Controls.Add(this.txtKeyName);
			this.pnlTop1.Controls.Add(this.lblKeyName);
			this.pnlTop1.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlTop1.DockPadding.Left = 1;
			this.pnlTop1.DockPadding.Right = 1;
			this.pnlTop1.Location = new System.Drawing.Point(5, 5);
			this.pnlTop1.Name = "pnlTop1";
			this.pnlTop1.Size = new System.Drawing.Size(390, 41);
			this.pnlTop1.TabIndex = 2;
			// 
			// txtKeyName
			// 
			this.txtKeyName.BackColor = System.Drawing.SystemColors.Control;
			this.txtKeyName.Dock = System.Windows.Forms.DockStyle.Top;
			this.txtKeyName.Location = new System.Drawing.Point(1, 16);
			this.txtKeyName.Name = "txtKeyName";
			this.txtKeyName.ReadOnly = true;
			this.txtKeyName.Size = new System.Drawing.Size(388, 20);
			this.txtKeyName.TabIndex = 55;
			this.txtKeyName.TabStop = false;
			this.txtKeyName.Text = "HKEY_LOCAL_MACHINE\\Comm\\CommManager\\foo";
			// 
			// lblKeyName
			// 
			this.lblKeyName.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblKeyName.Location = new System.Drawing.Point(1, 0);
			this.lblKeyName.Name = "lblKeyName";
			this.lblKeyName.Size = new System.Drawing.Size(388, 16);
			this.lblKeyName.TabIndex = 4;
			this.lblKeyName.Text = "Key Name:";
			// 
			// pnlBottom
			// 
			this.pnlBottom.Controls.Add(this.pnlBottom_Left);
			this.pnlBottom.Controls.Add(this.pnlBottom_Right1);
			this.pnlBottom.Controls.Add(this.pnlBottom_Right2);
			this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlBottom.DockPadding.Bottom = 3;
			this.pnlBottom.DockPadding.Top = 3;
			this.pnlBottom.Location = new System.Drawing.Point(5, 143);
			this.pnlBottom.Name = "pnlBottom";
			this.pnlBottom.Size = new System.Drawing.Size(390, 38);
			this.pnlBottom.TabIndex = 0;
			// 
			// pnlBottom_Left
			// 
			this.pnlBottom_Left.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlBottom_Left.Location = new System.Drawing.Point(0, 3);
			this.pnlBottom_Left.Name = "pnlBottom_Left";
			this.pnlBottom_Left.Size = new System.Drawing.Size(235, 32);
			this.pnlBottom_Left.TabIndex = 0;
			// 
			// pnlBottom_Right1
			// 
			this.pnlBottom_Right1.Controls.Add(this.btnOK);
			this.pnlBottom_Right1.Dock = System.Windows.Forms.DockStyle.Right;
			this.pnlBottom_Right1.DockPadding.Bottom = 4;
			this.pnlBottom_Right1.DockPadding.Right = 5;
			this.pnlBottom_Right1.DockPadding.Top = 5;
			this.pnlBottom_Right1.Location = new System.Drawing.Point(235, 3);
			this.pnlBottom_Right1.Name = "pnlBottom_Right1";
			this.pnlBottom_Right1.Size = new System.Drawing.Size(80, 32);
			this.pnlBottom_Right1.TabIndex = 2;
			// 
			// btnOK
			// 
			this.btnOK.Dock = System.Windows.Forms.DockStyle.Fill;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(0, 5);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "OK";
			// 
			// pnlBottom_Right2
			// 
			this.pnlBottom_Right2.Controls.Add(this.btnCancel);
			this.pnlBottom_Right2.Dock = System.Windows.Forms.DockStyle.Right;
			this.pnlBottom_Right2.DockPadding.Bottom = 4;
			this.pnlBottom_Right2.DockPadding.Top = 5;
			this.pnlBottom_Right2.Location = new System.Drawing.Point(315, 3);
			this.pnlBottom_Right2.Name = "pnlBottom_Right2";
			this.pnlBottom_Right2.Size = new System.Drawing.Size(75, 32);
			this.pnlBottom_Right2.TabIndex = 1;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(0, 5);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 181);
			this.statusBar.Name = "statusBar";
			this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						 this.statusBarPanel1});
			this.statusBar.ShowPanels = true;
			this.statusBar.Size = new System.Drawing.Size(400, 22);
			this.statusBar.TabIndex = 1;
			// 
			// statusBarPanel1
			// 
			this.statusBarPanel1.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.statusBarPanel1.Text = "234 bytes";
			this.statusBarPanel1.Width = 384;
			// 
			// EditValueDialog
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(400, 203);
			this.Controls.Add(this.pnlMainWindowSpacer);
			this.Controls.Add(this.statusBar);
			this.Name = "EditValueDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.pnlMainWindowSpacer.ResumeLayout(false);
			this.pnlTop2.ResumeLayout(false);
			this.pnlTop1.ResumeLayout(false);
			this.pnlBottom.ResumeLayout(false);
			this.pnlBottom_Right1.ResumeLayout(false);
			this.pnlBottom_Right2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
