/*
 * Root keys as uint, with the Win32 values for HKEY_CLASSES_ROOT through HKEY_USERS.
 */
using System.Xml.Serialization;

namespace SelraRio.MobileRegistryEditor
{
  internal enum RootKeys: uint
  {
    ClassesRoot = 0x80000000,
    CurrentUser = 0x80000001,
    LocalMachine = 0x80000002,
    Users = 0x80000003
  }
}
