using System;

namespace SelraRio.MobileRegistryEditor
{
	/// <summary>
	/// Raised with the exception caught during background registry work.
	/// </summary>
	public delegate void ExceptionOccurredEventHandler(object snder, System.Exception ex);
}
