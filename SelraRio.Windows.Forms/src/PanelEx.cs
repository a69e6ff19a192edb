/*
 * Paints a panel whose background is a linear gradient between two colours, with an optional 3D
 * border drawn along the client rectangle. Each appearance property stores its value and calls
 * Refresh, and a resize forces a full repaint so the gradient always spans the current size.
 * Painting errors are swallowed inside OnPaintBackground. A designer component container is
 * created in InitializeComponent and released in Dispose.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace SelraRio.Windows.Forms
{
	public class PanelEx : System.Windows.Forms.Panel
	{
		/// <summary>
		/// Created by InitializeComponent and disposed in Dispose(true).
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Public field; writing it directly skips the Refresh done by the DrawBorder setter.
		/// </summary>
		public bool _DrawBorder = true;
		private Color _GradientColorOne = Color.White;
		private Color _GradientColorTwo = Color.Blue;
		private LinearGradientMode _GradientMode = LinearGradientMode.Horizontal;
		private Border3DStyle _BorderStyle = Border3DStyle.Flat;

		/// <summary>
		/// Adding the panel to the given container means it is disposed along with that container.
		/// </summary>
		public PanelEx(System.ComponentModel.IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
			InitializeComponent();
		}

		public PanelEx()
		{
			InitializeComponent();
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
				return _DrawBorder;
			}
			set 
			{
				_DrawBorder = value;
				Refresh();
			}
		}

		[
		Category("Appearance"),Description("The first gradient color."),DefaultValue(typeof(Color),"White")
		]
		public Color GradientColorOne 
		{
			get => _GradientColorOne;
            set
			{
				_GradientColorOne = value;
				Refresh();
			}
		}

		[
		Category("Appearance"),Description("The second gradient color."),DefaultValue(typeof(Color),"Blue")
		]
		public Color GradientColorTwo 
		{
			get => _GradientColorTwo;
            set
			{
				_GradientColorTwo = value;
				Refresh();
			}
		}

		[
		Category("Appearance"),Description("Gradient Mode"), DefaultValue(LinearGradientMode.Horizontal)
		]
		public LinearGradientMode GradientMode 
		{
			get => _GradientMode;
            set
			{
				_GradientMode = value;
				Refresh();
			}
		}

		
		[
		Category("Appearance"), Description("BorderStyle"), DefaultValue(Border3DStyle.Flat)
		]
		public Border3DStyle BorderStyle 
		{
			get => _BorderStyle;
            set
			{
				_BorderStyle = value;
				Refresh();
			}
		}

		
		[
		Browsable(false), EditorBrowsable(EditorBrowsableState.Never),
		]
		public override Color BackColor
		{
			// Always reports Transparent and drops every assignment, since the gradient covers the
			// whole background.
			get => Color.Transparent;
            set
			{
			}
		}

		protected override void OnPaint( PaintEventArgs e )
		{
			base.OnPaint( e );
		}

		/// <summary>
		/// The gradient stretches across ClientRectangle, so the whole panel is repainted on each
		/// resize; otherwise only newly exposed strips would repaint and the old gradient would no
		/// longer line up.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			Refresh();
			base.OnResize( e );
		}

		

		protected override void OnPaintBackground( PaintEventArgs pevent )
		{
			// Any exception from building the brush or drawing is swallowed, leaving the
			// background unpainted for that pass instead of failing the paint.
			try
			{ 
				Rectangle	rect = ClientRectangle;
				Graphics	g = pevent.Graphics;
				using (LinearGradientBrush br = new LinearGradientBrush(rect, _GradientColorOne, _GradientColorTwo, _GradientMode))
					g.FillRectangle(br, rect);

			

				if ( _DrawBorder == true )
					ControlPaint.DrawBorder3D(g, rect, _BorderStyle );
			}
			catch
			{
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not when called from a
			// finalizer.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
