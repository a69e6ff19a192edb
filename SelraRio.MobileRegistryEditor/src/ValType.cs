/*
 * Value types with the Win32 codes REG_SZ, REG_EXPAND_SZ, REG_BINARY, REG_DWORD and REG_MULTI_SZ.
 */
using System;

namespace SelraRio.MobileRegistryEditor
{

  public enum ValType
  {
    String       = 1,
    ExpandString = 2,
    Binary       = 3,
    DWord        = 4,
    MultiString  = 7
  }
}
