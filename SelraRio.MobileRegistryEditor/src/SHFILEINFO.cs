/*
 * Managed form of the Win32 shell SHFILEINFO structure, holding icon handle, icon index,
 * attributes and names.
 */
using System;

namespace SelraRio.MobileRegistryEditor
{
  public struct SHFILEINFO
  { 
    public IntPtr hIcon; 
    public int    iIcon; 
    public int    dwAttributes; 
    public string szDisplayName; 
    public String szTypeName; 
  }
	
}
