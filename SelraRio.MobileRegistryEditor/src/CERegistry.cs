/*
 * Holds the four shared root keys, each built from a RootKeys handle and a full name such as
 * \HKEY_USERS, marked writable and as a root so Close never releases them.
 */
namespace SelraRio.MobileRegistryEditor
{
	public sealed class CERegistry
	{
		public static readonly CERegistryKey LocalMachine=new CERegistryKey((uint)RootKeys.LocalMachine,"\\HKEY_LOCAL_MACHINE",true,true);
		public static readonly CERegistryKey CurrentUser=new CERegistryKey((uint)RootKeys.CurrentUser,"\\HKEY_CURRENT_USER",true,true);
		public static readonly CERegistryKey ClassesRoot=new CERegistryKey((uint)RootKeys.ClassesRoot,"\\HKEY_CLASSES_ROOT",true,true);
		public static readonly CERegistryKey Users=new CERegistryKey((uint)RootKeys.Users,"\\HKEY_USERS",true,true);
	}
}
