/*
 * Two icon sizes, Large and Small, taking default values zero and one.
 */
namespace SelraRio.MobileRegistryEditor
{
  public enum IconSize
  {
    Large,
    Small
  }
}
