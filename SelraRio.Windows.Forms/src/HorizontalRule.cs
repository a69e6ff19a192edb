#region Using Directives
using System;
using System.Windows.Forms;

#endregion

namespace SelraRio.Windows.Forms
{
	/// <summary>
	/// A label whose native window is restyled into an etched horizontal line; its text is not
	/// drawn.
	/// </summary>
	public class HorizontalRule : Label
	{
		#region Constants
		public const Int32 SS_ETCHEDHORZ = 0x10;
		public const Int32 SS_ETCHEDVERT = 0x11;

        public const int WS_CHILD = 0x40000000;
        public const int WS_VISIBLE = 0x10000000;

		#endregion
		
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="HorizontalRule"/> class.
		/// </summary>
		public HorizontalRule() 
		{
		}
		
		#endregion

		#region Properties
		
		/// <summary>
		/// Gets the create params.
		/// </summary>
		protected override CreateParams CreateParams 
		{
			get 
			{
				CreateParams createParams = base.CreateParams; 

				// The style is replaced rather than OR-ed, so any style bits from the base label
				// are dropped and the native static control draws only the etched line.
				createParams.Style = WS_VISIBLE | WS_CHILD | SS_ETCHEDHORZ;
				
				return createParams; 
			} 
		}
		#endregion
	}

}
