namespace SelraRio.MobileRegistryEditor
{
	public sealed class CERegistry
	{
		/// <summary>
		/// Root keys are built with the predefined handle values and flagged as root keys, so Close
		/// never releases them and they stay usable for the whole process.
		/// </summary>
		public static readonly CERegistryKey LocalMachine=new CERegistryKey(0x80000002,"\\HKEY_LOCAL_MACHINE",true,true);
		public static readonly CERegistryKey CurrentUser=new CERegistryKey(0x80000001,"\\HKEY_CURRENT_USER",true,true);
		public static readonly CERegistryKey ClassesRoot=new CERegistryKey(0x80000000,"\\HKEY_CLASSES_ROOT",true,true);
		public static readonly CERegistryKey Users=new CERegistryKey(0x80000003,"\\HKEY_USERS",true,true);
	}
}
