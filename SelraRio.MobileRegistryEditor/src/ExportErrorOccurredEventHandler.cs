/*
 * Signature for handlers of export errors, with the details carried in ExportErrorEventArgs.
 */
namespace SelraRio.MobileRegistryEditor
{
  public delegate void ExportErrorOccurredEventHandler(object sender, ExportErrorEventArgs e);
}
