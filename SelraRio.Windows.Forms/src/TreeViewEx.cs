/*
 * Right-clicking selects the node under the pointer, or clears the selection over empty space,
 * before base mouse-down handling runs.
 */
using System.Windows.Forms;

namespace SelraRio.Windows.Forms
{
	public class TreeViewEx : TreeView
	{
		public TreeViewEx()
		{
		}

		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
				SelectedNode = GetNodeAt(e.X, e.Y);

			base.OnMouseDown (e);
		}
	}
}
