/*
 * Builds a 320 by 200 form and stacks three controls down its left side: a panel shaded top to
 * bottom from white to steel blue, a label shaded left to right with the same colours reversed,
 * and a horizontal rule. It runs this form as its own application.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SelraRio.Windows.Forms.Example
{
	/// <summary>
	/// The library's one short example: a PanelEx, a LabelEx and a HorizontalRule on a form.
	/// </summary>
	public class ExampleForm : Form
	{
		public ExampleForm()
		{
			Text = "SelraRio.Windows.Forms example";
			ClientSize = new Size(320, 200);

			PanelEx panel = new PanelEx();
			panel.Location = new Point(10, 10);
			panel.Size = new Size(300, 80);
			panel.GradientColorOne = Color.White;
			panel.GradientColorTwo = Color.SteelBlue;
			panel.GradientMode = LinearGradientMode.Vertical;

			LabelEx label = new LabelEx();
			label.Location = new Point(10, 110);
			label.Size = new Size(300, 30);
			label.Text = "LabelEx";
			label.GradientColorOne = Color.SteelBlue;
			label.GradientColorTwo = Color.White;
			label.GradientMode = LinearGradientMode.Horizontal;

			HorizontalRule rule = new HorizontalRule();
			rule.Location = new Point(10, 160);
			rule.Width = 300;

			// None of the three controls overlap, because their rectangles span y 10 to 90, 110 to
			// 140 and from 160. The order of adding them therefore changes nothing on screen.
			Controls.Add(panel);
			Controls.Add(label);
			Controls.Add(rule);
		}

		[STAThread]
		public static void Main()
		{
			Application.Run(new ExampleForm());
		}
	}
}
