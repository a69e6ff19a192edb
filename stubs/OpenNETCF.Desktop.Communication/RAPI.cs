// Stand-in for the OpenNETCF.Desktop.Communication library, which reaches a Windows CE device
// through ActiveSync. Neither the library nor a device can be had here: this device is always
// attached, so Connect succeeds at once. Only what the editor calls is here.
namespace OpenNETCF.Desktop.Communication
{
	public delegate void RAPIConnectedHandler();

	public delegate void RAPITimeoutEventHandler();

	public class RAPI
	{
		private bool connected;

		public event RAPIConnectedHandler RAPIConnected;

		public event RAPITimeoutEventHandler RAPITimeout;

		public bool Connected
		{
			get { return connected; }
		}

		public void Connect(bool waitForInit, int timeoutSeconds)
		{
			connected = true;
			if (RAPIConnected != null)
				RAPIConnected();
		}

		public void Disconnect()
		{
			connected = false;
		}
	}
}
