using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelraRio.Windows.Forms
{
	public class SplitterEx : System.Windows.Forms.Splitter
	{
		private SplitterState	currentState;
		private bool			isMouseOverButton;
		private Color			highlightColor;
		private Form			parentForm;
		private Rectangle		buttonRect;
		private int				stateButtonHeight;
		private Control			targetControl;

        public bool IsCollapsed
        {
            get
            {
                Refresh();
                // With no target control this reports collapsed; reading it forces a repaint.
                return targetControl != null ? !targetControl.Visible : true;
            }

        }
        public Control TargetControl
        {
            get => targetControl;
            set => targetControl = value;
        }

        public SplitterEx()
        {
            currentState = SplitterState.Expanded;
            Width = 8;
			stateButtonHeight = 80;
			// Mixes 70/255 of the highlight with the window color, about 27% highlight.
			highlightColor = CalculateColor(SystemColors.Highlight, SystemColors.Window, 70);
			
			SetStyle(ControlStyles.ResizeRedraw, true);
        }

        protected override void OnHandleCreated(System.EventArgs e) 
		{
			base.OnHandleCreated(e);

			parentForm = FindForm();

			if ( targetControl != null )
				currentState = targetControl.Visible ? SplitterState.Expanded : SplitterState.Collapsed;
		}

		protected override void OnMouseLeave(System.EventArgs e)
		{
			base.OnMouseLeave(e);

			isMouseOverButton = false;
			Invalidate(buttonRect);
		}

		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			if(targetControl == null)
				return;

			// A right press on the button while expanded is ignored; while collapsed, presses
			// never start a drag.
			if(targetControl.Visible && isMouseOverButton && e.Button == MouseButtons.Right)
				return;

			// Dragging is allowed only when the target is visible and the pointer is off the
			// button.
			if(targetControl.Visible && !isMouseOverButton)
				base.OnMouseDown(e);
		}

		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			// Mono's Splitter ends a drag on every release it captured and sets the target's width
			// from a drag that never began; end only the drags that OnMouseDown let begin.
			if(targetControl != null && targetControl.Visible && !isMouseOverButton)
				base.OnMouseUp(e);
		}

		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// buttonRect is placed by OnPaint.
			if(buttonRect.Contains(e.X ,e.Y))
			{
				if(!isMouseOverButton)
				{
					isMouseOverButton = true;
					Cursor = Cursors.Hand;
					Invalidate(buttonRect);
				}
			}
			else
			{
				Cursor = Cursors.Default;
				if(isMouseOverButton)
				{
					isMouseOverButton = false;
					Invalidate(buttonRect);
				}
				
				// Off the button the cursor becomes a split cursor only when there is a target to
				// resize.
				if(targetControl != null)
					Cursor = Cursors.VSplit;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// The button spans the splitter's width, stateButtonHeight tall, centred on its height.
			buttonRect = new Rectangle(0, (Height - stateButtonHeight) / 2, Width, stateButtonHeight);
			if(isMouseOverButton)
			{
				using(SolidBrush brush = new SolidBrush(highlightColor))
					e.Graphics.FillRectangle(brush, buttonRect);
			}
			ControlPaint.DrawBorder3D(e.Graphics, buttonRect, Border3DStyle.RaisedInner);
		}

		protected override void OnClick(System.EventArgs e) 
		{
			base.OnClick(e);

			if(targetControl != null	&& 	isMouseOverButton)
				Toggle();
		}

        /// <summary>
        /// Throws if TargetControl is null; OnClick checks for this first, direct callers must too.
        /// </summary>
        public void Toggle()
        {
            if (targetControl.Visible)
            {
                currentState = SplitterState.Collapsed;
                targetControl.Visible = false;
            }
            else
            {
                currentState = SplitterState.Expanded;
                targetControl.Visible = true;
            }
        }

        /// <summary>
        /// Calculates a simple color interpolation between the specified 
        /// 'front' color and 'back' color, given the specified alpha value.
        /// However, the alpha value transparency is ignored and the resulting
        /// color's alpha is always set to 255. The alpha value is considered
        /// a percentage from 0 to 255. The specified alpha simply determines
        /// the percentage of influence the front color has against the back 
        /// color, where 255 means the front color is opaque.
        /// </summary>
        private static Color CalculateColor(Color front, Color back, 
         int alpha)
        {
         Color frontColor = Color.FromArgb(255, front);
         Color backColor  = Color.FromArgb(255, back);

         float frontRed   = frontColor.R;
         float frontGreen = frontColor.G;
         float frontBlue  = frontColor.B;
         float backRed   = backColor.R;
         float backGreen = backColor.G;
         float backBlue  = backColor.B;

         // Example: front 255, back 0, alpha 70 gives 255*70/255 + 0 = 70.0, cast to 70; alpha is
         // expected in 0 to 255.
         float fRed = frontRed * alpha / 255f + backRed * ((255-alpha) / 255f);
         byte newRed = (byte)fRed;
         float fGreen = frontGreen * alpha / 255f + backGreen* ((255-alpha) / 255f);
         byte newGreen = (byte)fGreen;
         float fBlue = frontBlue* alpha / 255f + backBlue * ((255-alpha) / 255f);
         byte newBlue = (byte)fBlue;

         return Color.FromArgb(255, newRed, newGreen, newBlue);
        }
	}
}
