/*
 * Exercises the SelraRio.Windows.Forms controls. It covers the splitter's collapse button, the
 * list view's sort toggling and Ctrl+A, the tree view's right-click selection, the item comparer's
 * ordering by type and direction, the gradient label's painting and border, and colour blending.
 * Small subclasses call the protected On handlers directly, so each test can raise mouse and key
 * events in a set order without a real pointer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SelraRio.Windows.Forms;
using Xunit;

namespace SelraRio.Tests
{
    /// <summary>
    /// The SelraRio.Windows.Forms controls; the subclasses hand the tests the events that the
    /// mouse and keyboard would raise.
    /// </summary>
    [Collection("Device")]
    public class LibraryTests
    {
        private class Splitter : SplitterEx
        {
            /// <summary>
            /// Raises one left click in the order a real click gives it: a move to the point, a
            /// press, the click and the release.
            /// </summary>
            public void ClickAt(int x, int y)
            {
                MouseEventArgs press = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
                OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
                OnMouseDown(press);
                Capture = true; // as the window system captures a pressed control
                OnClick(EventArgs.Empty);
                OnMouseUp(press);
                Capture = false;
            }
        }

        /// <summary>
        /// Gives the tests the protected column-click and key-down handlers.
        /// </summary>
        private class ListView : ListViewEx
        {
            public void ClickColumn(int column) { OnColumnClick(new ColumnClickEventArgs(column)); }
            public void Press(Keys keys) { OnKeyDown(new KeyEventArgs(keys)); }
        }

        private class TreeView : TreeViewEx
        {
            public void Press(MouseButtons button, int x, int y) { OnMouseDown(new MouseEventArgs(button, 1, x, y, 0)); }
        }

        private class Label : LabelEx
        {
            public void PaintBackground(Graphics graphics, Rectangle clip) { OnPaintBackground(new PaintEventArgs(graphics, clip)); }
        }

        [Fact]
        public void SplitterButtonCollapsesAndExpandsItsTarget()
        {
            using (Form form = new Form { ClientSize = new Size(400, 300) })
            {
                Panel target = new Panel { Dock = DockStyle.Left, Width = 100 };
                // The target is added after the splitter and is docked first, so it sits at the
                // left edge with the splitter to its right.
                Splitter splitter = new Splitter { Dock = DockStyle.Left, TargetControl = target };
                form.Controls.Add(splitter);
                form.Controls.Add(target);
                form.Show();
                splitter.PerformLayout(); // the layout that a resized window gives it
                splitter.Refresh();

                // y 150 is the middle of the 300-pixel height. A click there hides the target and
                // a second one restores it at its old width of 100, while a click at y 10 leaves
                // it shown.
                splitter.ClickAt(4, 150);
                Assert.False(target.Visible);
                Assert.True(splitter.IsCollapsed);
                splitter.ClickAt(4, 150);
                Assert.True(target.Visible);
                Assert.Equal(100, target.Width);
                splitter.ClickAt(4, 10);
                Assert.True(target.Visible);
                form.Close();
            }
        }

        [Fact]
        public void ListViewSortOrderTogglesOnTheSameColumnAndCtrlASelectsAll()
        {
            using (ListView list = new ListView())
            {
                list.Items.Add("a");
                list.Items.Add("b");
                // The first click on a column sorts ascending and a second click on the same
                // column turns it descending. A different column starts again at ascending.
                list.ClickColumn(0);
                Assert.Equal(SortOrder.Ascending, list.CurrentColumnSort);
                list.ClickColumn(0);
                Assert.Equal(SortOrder.Descending, list.CurrentColumnSort);
                list.ClickColumn(1);
                Assert.Equal(SortOrder.Ascending, list.CurrentColumnSort);

                // A alone selects nothing, while Ctrl+A selects both items.
                list.Press(Keys.A);
                Assert.Equal(0, list.SelectedIndices.Count);
                list.Press(Keys.Control | Keys.A);
                Assert.Equal(2, list.SelectedIndices.Count);
            }
            // Clearing the old arrow keeps the header's text and image.
            HeaderFormat shown = HeaderFormat.HDF_STRING | HeaderFormat.HDF_IMAGE;
            // NOSORT is used as an & mask, so it must keep every bit except the two sort arrows.
            // The same holds for both flag enums.
            Assert.Equal(shown, (shown | HeaderFormat.HDF_SORTUP) & HeaderFormat.HDF_NOSORT);
            Assert.Equal(HDF.STRING | HDF.IMAGE, (HDF.STRING | HDF.IMAGE | HDF.SORTDOWN) & HDF.NOSORT);
        }

        [Fact]
        public void TreeViewRightClickSelectsTheNodeUnderThePointer()
        {
            using (Form form = new Form())
            {
                TreeView tree = new TreeView { Dock = DockStyle.Fill };
                tree.Nodes.Add("first");
                TreeNode second = tree.Nodes.Add("second");
                form.Controls.Add(tree);
                form.Show();
                Rectangle bounds = second.Bounds;
                // The point lies two pixels inside the second node. A left press leaves the
                // selection alone, and a right press selects that node.
                tree.Press(MouseButtons.Left, bounds.X + 2, bounds.Y + 2);
                Assert.NotSame(second, tree.SelectedNode);
                tree.Press(MouseButtons.Right, bounds.X + 2, bounds.Y + 2);
                Assert.Same(second, tree.SelectedNode);
                form.Close();
            }
        }

        /// <summary>
        /// Only the sign of the result is kept, so each check depends on order alone. The column is
        /// 0.
        /// </summary>
        private static int Compare(ComparerType type, SortOrder order, string x, string y)
        {
            return Math.Sign(new ListViewItemComparer(0, type, order).Compare(new ListViewItem(x), new ListViewItem(y)));
        }

        [Fact]
        public void ComparerSortsByTypeAndDescendingWithEmptyCellsLast()
        {
            Assert.Equal(0, Compare(ComparerType.StringCaseInsensitive, SortOrder.Ascending, "abc", "ABC"));
            Assert.NotEqual(0, Compare(ComparerType.StringCaseSensitive, SortOrder.Ascending, "abc", "ABC"));
            // Integer cells compare as numbers, so "9" comes before "10", unlike string order.
            // Long handles 10000000000, which is past the int range.
            Assert.Equal(-1, Compare(ComparerType.Integer, SortOrder.Ascending, "9", "10"));
            Assert.Equal(1, Compare(ComparerType.Long, SortOrder.Ascending, "10000000000", "9"));
            Assert.Equal(-1, Compare(ComparerType.Float, SortOrder.Ascending, "1.5", "2.25"));
            Assert.Equal(-1, Compare(ComparerType.DateTime, SortOrder.Ascending, "2001-01-01", "2002-01-01"));
            // Descending flips the result: 9 against 10 now gives 1.
            Assert.Equal(1, Compare(ComparerType.Integer, SortOrder.Descending, "9", "10"));
            // Empty cells go last in both orders; a row without the column counts as empty.
            Assert.Equal(1, Compare(ComparerType.StringCaseInsensitive, SortOrder.Ascending, "", "a"));
            Assert.Equal(1, Compare(ComparerType.Integer, SortOrder.Descending, "", "5"));
            // Row "b" has no column 1, so it counts as empty and goes after the row holding 5.
            Assert.Equal(-1, new ListViewItemComparer(1, ComparerType.Integer, SortOrder.Descending).Compare(
                new ListViewItem(new[] { "a", "5" }), new ListViewItem("b")));
            // A cell that does not parse still orders the same way in both directions.
            Assert.Equal(-Compare(ComparerType.Integer, SortOrder.Descending, "n/a", "5"), Compare(ComparerType.Integer, SortOrder.Ascending, "n/a", "5"));
            // Two dates that do not parse compare as equal.
            Assert.Equal(0, Compare(ComparerType.DateTime, SortOrder.Ascending, "never", "never"));
        }

        [Fact]
        public void LabelExPaintsOneGradientOverTheLabelAndKeepsASetBorder()
        {
            using (Label label = new Label { Size = new Size(100, 20), GradientMode = LinearGradientMode.Horizontal })
            using (Bitmap bitmap = new Bitmap(100, 20))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                // Repainting the right half gives it the colours that a full paint gives it.
                label.PaintBackground(graphics, label.ClientRectangle);
                // The pixel at x 52 lies in the right half that the second paint repaints.
                Color painted = bitmap.GetPixel(52, 10);
                label.PaintBackground(graphics, new Rectangle(50, 0, 50, 20));
                Assert.Equal(painted, bitmap.GetPixel(52, 10));
                // An empty clip is painted without an exception.
                label.PaintBackground(graphics, Rectangle.Empty);

                label.DrawBorder = true;
                // Once set, DrawBorder differs from its default, so the designer writes it out.
                Assert.True(TypeDescriptor.GetProperties(label)["DrawBorder"].ShouldSerializeValue(label));
            }
        }

        [Fact]
        public void CalculateColorBlendsByAlpha()
        {
            // The first colour gets weight alpha/255 and the second the rest. Red gets 255 ×
            // 70/255 = 70, blue gets 255 × 185/255 = 185, and alpha stays 255. At 255 the result
            // is the first colour alone.
            Assert.Equal(Color.FromArgb(255, 70, 0, 185), Common.CalculateColor(Color.FromArgb(255, 0, 0), Color.FromArgb(0, 0, 255), 70));
            Assert.Equal(Color.FromArgb(255, 255, 0, 0), Common.CalculateColor(Color.Red, Color.Blue, 255));
        }
    }
}
