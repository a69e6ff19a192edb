/*
 * Signature for handlers told of an exception, receiving the sender and the exception object.
 */
using System;

namespace SelraRio.MobileRegistryEditor
{
	public delegate void ExceptionOccurredEventHandler(object sender, System.Exception ex);
}
