/*
 * Signature for handlers notified when a registry key query finishes.
 */
namespace SelraRio.MobileRegistryEditor
{
  public delegate void RegistryKeyQueryFinishedEventHandler(object sender, RegistryKeyQueryFinishedEventArgs e);
}
