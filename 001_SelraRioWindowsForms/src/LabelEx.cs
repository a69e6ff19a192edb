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
		public bool _DrawBorder = false;

		public LabelEx()
		{
			// Set here to match the DefaultValue on TextAlign, so the designer does not serialize
			// the default.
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
        DefaultValue(true)
        ]
		public bool DrawBorder 
		{
			get 
			{
				// Reading this property forces a repaint, so reading it inside a paint handler
				// repaints again.
				Refresh();
				return _DrawBorder;
			}
			set 
			{
				_DrawBorder = value;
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
			// The background comes from the gradient, so BackColor always reads as empty and
			// writes are ignored.
			get => Color.Empty;
            set
			{
			}
		}

		protected override void OnPaint( PaintEventArgs e )
		{
			base.OnPaint( e );
		}

		/// <summary>
		/// The gradient fills only the clip rectangle, so a partial repaint stretches the full
		/// gradient across just the invalidated area.
		/// </summary>
		protected override void OnPaintBackground( PaintEventArgs e )
		{
			Graphics g = e.Graphics;
			
			Rectangle	r = e.ClipRectangle;

			using (LinearGradientBrush br = new LinearGradientBrush(r, gradientColorOne, gradientColorTwo, lgm))
				g.FillRectangle(br, r);

			// The border is drawn on the clip rectangle too, so it follows the invalidated area
			// rather than the control's bounds.
			if ( _DrawBorder == true )
				ControlPaint.DrawBorder3D(g, r, b3dstyle );
		}
	}
}
