/*
 * Paints a label whose background is a linear gradient between two colours, optionally framed by a
 * 3D border, with the text drawn over it by the base Label. Each appearance property stores its
 * value and calls Refresh, so changes show at once. BackColor is hidden and fixed, because
 * OnPaintBackground fills the whole client area itself.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

namespace SelraRio.Windows.Forms
{
	public class LabelEx : Label
	{
			
		protected Color gradientColorOne = Color.White;
		protected Color gradientColorTwo = Color.Blue;
		protected LinearGradientMode lgm = LinearGradientMode.ForwardDiagonal;
		protected Border3DStyle b3dstyle = Border3DStyle.Bump;
		/// <summary>
		/// Public field; writing it directly skips the Refresh that the DrawBorder setter does, so
		/// the change only appears at the next repaint.
		/// </summary>
		public bool _DrawBorder = false;

		public LabelEx()
		{
			// Matches the DefaultValue on TextAlign below, so the designer does not serialize
			// MiddleLeft as a change.
			base.TextAlign = ContentAlignment.MiddleLeft;
		}

		[DefaultValue(typeof(ContentAlignment), "MiddleLeft")]
		public override ContentAlignment TextAlign
		{
			get => base.TextAlign;
            set => base.TextAlign = value;
        }

        [
        Category("Appearance"),
        Description("Draw a border."),
        DefaultValue(false)
        ]
		public bool DrawBorder 
		{
			get 
			{
				return _DrawBorder;
			}
			set 
			{
				_DrawBorder = value;
				// Refresh repaints synchronously, so the border shows or hides at once.
				Refresh();
			}
		}
        
        [
        Category("Appearance"),
        Description("BorderStyle"),
        DefaultValue( Border3DStyle.Bump )
        ]
		public Border3DStyle BorderStyle 
		{
			get => b3dstyle;
            set
			{
				b3dstyle = value;
				Refresh();
			}
		}

		[
		Category("Appearance"),
		Description("Gradient Mode"), 
		DefaultValue(LinearGradientMode.ForwardDiagonal)
		]
		public LinearGradientMode GradientMode 
		{
			get => lgm;
            set
			{
				lgm = value;
				Refresh();
			}
		}

		[
		Category("Appearance"),
		Description("The second gradient color."),
		DefaultValue(typeof(Color),"Blue")
		]
		public Color GradientColorTwo 
		{
			get => gradientColorTwo;
            set
			{
				gradientColorTwo = value;
				Refresh();
			}
		}

		[
		Category("Appearance"),
		Description("The first gradient color."),
		DefaultValue(typeof(Color),"White")
		]
		public Color GradientColorOne 
		{
			get => gradientColorOne;
            set
			{
				gradientColorOne = value;
				Refresh();
			}
		}

		

		[	Browsable(false),
			EditorBrowsable(EditorBrowsableState.Never),
		]
		public override Color BackColor
		{
			// Always reports Color.Empty and drops every assignment, since the gradient replaces
			// any background colour.
			get => Color.Empty;
            set
			{
			}
		}

		/// <summary>
		/// Only the base drawing runs here, which puts the text over the gradient laid down in
		/// OnPaintBackground.
		/// </summary>
		protected override void OnPaint( PaintEventArgs e )
		{
			base.OnPaint( e );
		}

		/// <summary>
		/// The gradient spans the whole label, so a partial repaint draws the same colours as a
		/// full one.
		/// </summary>
		protected override void OnPaintBackground( PaintEventArgs e )
		{
			Graphics g = e.Graphics;
			
			Rectangle	r = ClientRectangle;

			// The brush is disposed as soon as the fill ends; the gradient runs from
			// gradientColorOne to gradientColorTwo in the lgm direction.
			using (LinearGradientBrush br = new LinearGradientBrush(r, gradientColorOne, gradientColorTwo, lgm))
				g.FillRectangle(br, r);

			// The border follows the control's bounds too.
			if ( _DrawBorder == true )
				ControlPaint.DrawBorder3D(g, r, b3dstyle );
		}
	}
}
