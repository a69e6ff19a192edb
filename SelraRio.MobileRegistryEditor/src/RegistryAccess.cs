/*
 * Access masks as uint, where Read and Write equal Win32 KEY_READ and KEY_WRITE.
 */
namespace SelraRio.MobileRegistryEditor
{
  public enum RegistryAccess: uint
  {
    Read = 0x20019,
    Write = 0x20006,
    All = 0x2007f
  }
}
