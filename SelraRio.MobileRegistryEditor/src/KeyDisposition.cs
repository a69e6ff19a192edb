/*
 * Two outcomes of opening a key, with the Win32 codes for a new or an existing key.
 */
namespace SelraRio.MobileRegistryEditor
{
  public enum KeyDisposition
  {
    REG_CREATED_NEW_KEY = 1,
    REG_OPENED_EXISTING_KEY = 2
  }
}
