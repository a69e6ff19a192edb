#region Using Directives
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using SelraRio.Windows.Forms;
#endregion

namespace SelraRio.Windows.Forms
{
	public class ListViewEx : ListView
	{
		#region Declarations
		private const int LVM_GETHEADER = 0x1000 + 31;
		private bool		isWindowsXPOrLater;
		private int			previousColumnIndex;
		private SortOrder	currentColumnSort;
		private bool		showColumnSortGlyph;
		#endregion

		#region DLLImports
		[DllImport("user32.dll")] 
		public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam,  int lParam);
		[DllImport("user32.dll")] 
		public static extern int SendMessage(IntPtr hWnd, HeaderMessage msg, int wParam,  ref HeaderItem HeaderItem);
		#endregion

		#region Constructors
		public ListViewEx()
		{
			// Version 5.1 or later is required for header sort arrows.
			if(Environment.OSVersion.Version >= new Version(5, 1)) 
				isWindowsXPOrLater = true;
			else
				isWindowsXPOrLater = false;
			
			previousColumnIndex = -1;
			showColumnSortGlyph = true;
		}
		#endregion

		#region Properties
		public SortOrder CurrentColumnSort
		{
			get => currentColumnSort;
        }

		public bool ShowColumnSortGlyph
		{
			get => showColumnSortGlyph;
            set => showColumnSortGlyph = value;
        }
		#endregion

		#region Functions
		private void SetColumnSortingGlyph(int columnIndex, SortOrder sortOrder)
		{
			if (!isWindowsXPOrLater)
				return;

			IntPtr columnHeader = SendMessage(this.Handle, LVM_GETHEADER, 0, 0);
			HeaderItem hdItem = new HeaderItem();
			hdItem.mask = HeaderInfo.HDI_FORMAT;
			SendMessage(columnHeader, HeaderMessage.HDM_GETITEMW, columnIndex, ref hdItem);
			// The mask clears only the up and down arrow bits before a new one is set; the text,
			// image and alignment bits stay.
			hdItem.fmt = hdItem.fmt & HeaderFormat.HDF_NOSORT; //Without this, the arrow wont turn around. Also, we need to remove the previous before drawing another one.
			if(sortOrder== SortOrder.Ascending)
				hdItem.fmt = hdItem.fmt | HeaderFormat.HDF_SORTUP;
			else if(sortOrder== SortOrder.Descending)
				hdItem.fmt = hdItem.fmt | HeaderFormat.HDF_SORTDOWN;

			SendMessage(columnHeader, HeaderMessage.HDM_SETITEMW, columnIndex, ref hdItem);
		}

		public void SetColumn(int columnIndex, SortOrder sortOrder)
		{
			if(showColumnSortGlyph)
			{
				bool settingTheSameColumn = previousColumnIndex == columnIndex;
				// Clicking the same column again flips the order; any other column starts at the
				// order passed in.
				if(currentColumnSort == SortOrder.Ascending && settingTheSameColumn != false)
					currentColumnSort = SortOrder.Descending;
				else if(currentColumnSort == SortOrder.Descending && settingTheSameColumn !=false)
					currentColumnSort = SortOrder.Ascending;
				else
					currentColumnSort = settingTheSameColumn ? SortOrder.Ascending : sortOrder;

				// The arrow is removed from the old column first, so only one column shows an
				// arrow.
				if(previousColumnIndex != -1)
					SetColumnSortingGlyph(previousColumnIndex, SortOrder.None);
				SetColumnSortingGlyph(columnIndex, currentColumnSort);
				previousColumnIndex = columnIndex;
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Ctrl+A selects every item before normal key handling; with no items, nothing
			// happens.
			if (Items.Count > 0 && e.KeyCode == Keys.A && e.Control)
			{
				foreach (ListViewItem lvi in Items)
					lvi.Selected = true;
			}

			base.OnKeyDown (e);
		}

		protected override void OnColumnClick(ColumnClickEventArgs e)
		{
			// A new column starts at Ascending; SetColumn flips the order on the same column.
			SetColumn(e.Column, SortOrder.Ascending);
			base.OnColumnClick (e);
		}
		#endregion

	} // end LISTVIEWEX
}
