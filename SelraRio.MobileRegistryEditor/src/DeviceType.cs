/*
 * Names three device kinds with fixed numeric values zero through two.
 */
namespace SelraRio.MobileRegistryEditor
{
  public enum DeviceType
  {
    PocketPC = 0,
    PocketPCPhone = 1,
    Phone = 2,
  }
}
