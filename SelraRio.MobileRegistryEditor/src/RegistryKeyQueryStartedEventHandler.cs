/*
 * Signature for handlers notified when a registry key query starts.
 */
namespace SelraRio.MobileRegistryEditor
{
  public delegate void RegistryKeyQueryStartedEventHandler(object sender, RegistryKeyQueryStartedEventArgs e);
}
