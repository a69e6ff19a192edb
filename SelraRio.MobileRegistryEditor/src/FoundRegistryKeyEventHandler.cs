/*
 * Signature for handlers called with a RegistryKeyInfo describing a found registry key.
 */
namespace SelraRio.MobileRegistryEditor
{
  public delegate void FoundRegistryKeyEventHandler(object sender, RegistryKeyInfo keyInfo);
}
