/*
 * Declares the registry functions of rapi.dll, the Windows CE Remote API, under Win32-style names
 * mapped to its Ce-prefixed entry points, plus the status and access constants CERegistryKey
 * compares against. Each function returns its status as an int, 0 on success. CERegistryKey turns
 * other statuses into exceptions, apart from the end-of-list and missing-item cases it checks.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace SelraRio.MobileRegistryEditor
{
	[SuppressUnmanagedCodeSecurity]
	public class NativeMethods
	{

		/// <summary>
		/// 259 ends the enumeration loops in GetSubKeyNames and GetValueNames.
		/// </summary>
		public const int ERROR_NO_MORE_ITEMS	= 259;	
		public const int ERROR_MORE_DATA		= 234;

		/// <summary>
		/// STANDARD_RIGHTS_READ together with the six KEY_ rights below adds up to 0x2003F, the
		/// mask OpenSubKey passes.
		/// </summary>
		public const uint STANDARD_RIGHTS_READ	= 0x00020000;
		public const uint SYNCHRONIZE			= 0x00100000;
		public const uint KEY_QUERY_VALUE		= 0x0001;
		public const uint KEY_SET_VALUE			= 0x0002;
		public const uint KEY_CREATE_SUB_KEY	= 0x0004;
		public const uint KEY_ENUMERATE_SUB_KEYS= 0x0008;
		public const uint KEY_NOTIFY			= 0x0010;
		public const uint KEY_CREATE_LINK		= 0x0020;
		
		public const uint KEY_WOW64_32KEY		= 0x00000200;
		public const uint KEY_WOW64_64KEY		= 0x00000100;
		public const uint KEY_WOW64_RES			= 0x00000300;

		[DllImport("rapi.dll",EntryPoint="CeRegOpenKeyEx",CharSet=CharSet.Unicode,SetLastError=true)]
		public static extern int RegOpenKeyEx(uint hKey, string lpSubKey, int ulOptions, uint samDesired, ref uint phkResult);

		[DllImport("rapi.dll",EntryPoint="CeRegCreateKeyEx",CharSet=CharSet.Unicode,SetLastError=true)]
		public static extern int RegCreateKeyEx(uint hKey, string lpSubKey, int lpReserved, string lpClass,int dwOptions, int samDesired, IntPtr lpSecurityAttributes, ref uint phkResult, ref uint lpdwDisposition);

		/// <summary>
		/// The key name length is in characters: the buffer capacity going in, the name length
		/// coming out; class name and time are skipped with null and zeros.
		/// </summary>
		[DllImport("rapi.dll",EntryPoint="CeRegEnumKeyEx",CharSet=CharSet.Unicode,SetLastError=true)]
		public static extern int RegEnumKeyEx(uint hKey, int iIndex, char[] sKeyName, ref int iKeyNameLen, int iReservedZero, byte[] sClassName, int iClassNameLenZero, int iFiletimeZero);

		[DllImport("rapi.dll",EntryPoint="CeRegEnumValue",CharSet=CharSet.Unicode,SetLastError=true)]
		public static extern int CeRegEnumValue(uint hKey, uint iIndex, char[] sValueName, ref uint iValueNameLen, uint iReservedZero, ref uint iTypeZero, byte[] byData, uint iDataLenZero);

		[DllImport("rapi.dll",EntryPoint="CeRegQueryInfoKey",CharSet=CharSet.Unicode,SetLastError=true)]
		public static extern int RegQueryInfoKey(uint hKey,char[] lpClass,ref int lpcbClass,int reservedZero,out int cSubkey,out int iMaxSubkeyLen,out int lpcbMaxSubkeyClassLen,out int cValueNames,out int iMaxValueNameLen,out int iMaxValueLen,int securityDescriptorZero,int lastWriteTimeZero);

		/// <summary>
		/// lpcbData is a byte count: the buffer capacity going in, the bytes written coming out,
		/// which GetValue uses to size its copy.
		/// </summary>
		[DllImport("rapi.dll",EntryPoint="CeRegQueryValueEx",CharSet=CharSet.Unicode,SetLastError=true)]
		public static extern int RegQueryValueEx(uint hKey, string lpValueName , int lpReserved , out ValType lpType , byte[] lpData, ref int lpcbData);

		[DllImport("rapi.dll",EntryPoint="CeRegSetValueEx",CharSet=CharSet.Unicode,SetLastError=true)]
		public static extern int RegSetValueEx(uint hKey, string lpValueName , int lpReserved , ValType lpType , byte[] lpData , int lpcbData);

		/// <summary>
		/// No CharSet is needed since only a handle is passed.
		/// </summary>
		[DllImport("rapi.dll",EntryPoint="CeRegCloseKey",SetLastError=true)]
		public static extern int RegCloseKey(uint hKey);

		[DllImport("rapi.dll",EntryPoint="CeRegDeleteKey",CharSet=CharSet.Unicode,SetLastError=true)]
		public static extern int RegDeleteKey(uint hKey,string keyName);

		[DllImport("rapi.dll",EntryPoint="CeRegDeleteValue",CharSet=CharSet.Unicode,SetLastError=true)]
		public static extern int RegDeleteValue(uint hKey,string valueName);
	}
}
