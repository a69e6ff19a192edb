/*
 * Wraps one registry key handle opened through NativeMethods and offers key-level operations:
 * opening, creating and deleting subkeys, enumerating subkey and value names, and reading, writing
 * and deleting values. Each instance pairs its handle with a backslash-separated full name such as
 * \HKEY_LOCAL_MACHINE\Software. The static helpers parse that name to pick one of the four shared
 * roots in CERegistry and open paths below it. Subkeys returned by OpenSubKey and CreateSubKey
 * hold new handles the caller must Close or Dispose, while Close leaves root keys open. Most
 * methods throw ObjectDisposedException once Close has released the handle.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Text;
using System.Windows.Forms;

namespace SelraRio.MobileRegistryEditor
{	
	public class CERegistryKey : IDisposable,IComparable
	{
		/// <summary>
		/// For roots this is the RootKeys value; for other keys it is the handle from the open or
		/// create call, released by Close.
		/// </summary>
		private uint	handle;
		private string  fullName;
		private string  name;
		/// <summary>
		/// Only DeleteValue checks this flag; CreateSubKey hands it on to the new key.
		/// </summary>
		private bool	isWritable;
		/// <summary>
		/// Shared root instances set this, so Close never releases their handles.
		/// </summary>
		private bool    isRootKey=false;
		private bool    isClosed =false;

		internal CERegistryKey(uint handle,string fullName,bool writable,bool isRootKey)
		{
			this.handle		= handle;
			this.isWritable = writable;
			this.fullName	= fullName;
			this.isRootKey	= isRootKey;
			// Name is the text after the last backslash, so \HKEY_LOCAL_MACHINE\Software gives
			// Software; with no backslash idx is -1 and the whole string is kept.
			int idx	= this.fullName.LastIndexOf("\\");
			this.name	= this.fullName.Substring(idx+1,this.fullName.Length-idx-1);
		}
							

		public CERegistryKey BaseKey
		{
			get
			{
				return CERegistryKey.GetBaseKey(this.fullName);
			}
		}

		public uint Handle
		{
			get
			{
				return this.handle;
			}
		}

		public string FullName
		{
			get
			{
				return this.fullName;
			}
		}

		public string Name
		{
			get
			{
				return this.name;
			}
		}

		public string Path
		{
			get
			{
				return CERegistryKey.GetKeyPath(this.fullName);
			}
		}

		public int SubKeyCount
		{
			get
			{
				return this.GetKeyInfo().SubKeyCount;
			}
		}

		public int ValueCount
		{
			get
			{
				return this.GetKeyInfo().ValueCount;
			}
		}

		public override string ToString()
		{
			if(this.isClosed)
				return "";
			return this.fullName;
		}

		/// <summary>
		/// Every call queries the device afresh, as do the SubKeyCount and ValueCount properties;
		/// only the subkey and value counts reach the result, and a nonzero status becomes a
		/// Win32Exception.
		/// </summary>
		public RegistryKeyInfo GetKeyInfo()
		{
			if(this.isClosed)
				throw new ObjectDisposedException("The registry key is closed.");
			
			char[] KeyNameBuff	= new char[256];
			int NameBuffSize	= KeyNameBuff.Length;
			int subCount;
			int maxSubLength;
			int classLength;
			int valueCount;
			int maxValueNameLength;
			int maxValueLength;

			int status	= NativeMethods.RegQueryInfoKey(this.handle, KeyNameBuff, ref NameBuffSize, 0, out subCount, out maxSubLength, out classLength, out valueCount, out maxValueNameLength, out maxValueLength, 0, 0);

			if(status == 0)
			{
				RegistryKeyInfo ki	= new RegistryKeyInfo();
				int idx				= this.fullName.LastIndexOf("\\");
				ki.Name				= this.fullName.Substring(idx+1,this.fullName.Length-idx-1);
				ki.FullName			= this.fullName;
				ki.SubKeyCount		= subCount;
				ki.ValueCount		= valueCount;
				return ki;
			}
			else
				throw new Win32Exception(status);

		}

		public CERegistryKey CreateSubKey(string subkey)
		{
			if(this.isClosed)
				throw new ObjectDisposedException("The registry key is closed.");

			if (subkey == null) 
			{
				throw new ArgumentNullException("subkey");
			}
			if(subkey.Length > 255)
			{
				throw new ArgumentException("Registry key name cannot exceed 255 characters.");
			}

			uint handle	= 0;
			uint lpdwDisposition=0;

			// The new key inherits this key's writable flag, and its full name is this key's full
			// name plus a backslash and the subkey; the returned disposition is not read.
			int status	= NativeMethods.RegCreateKeyEx(this.handle, subkey,0,null,0,0, IntPtr.Zero, ref handle, ref lpdwDisposition);

			if( status == 0)
				return new CERegistryKey(handle, this.fullName+"\\"+subkey, this.isWritable,false);
			else
				throw new Win32Exception(status);
		}

		public CERegistryKey OpenSubKey(string name)
		{
			return OpenSubKey(name, false);
		}

		public CERegistryKey OpenSubKey(string name, bool writable) 
		{
			if(this.isClosed)
				throw new ObjectDisposedException("The registry key is closed.");

			if (name == null) 
			{
				throw new ArgumentNullException("name");
			}

			if(name.Length > 255)
			{
				throw new ArgumentException("Registry key name cannot exceed 255 characters.");
			}
			uint handle	= 0;
			
			// The access mask is 0x2003F whatever writable says; writable only sets isWritable on
			// the returned key, whose handle the caller must close.
			int status	= NativeMethods.RegOpenKeyEx(this.handle, name, 0 , 0x2003F, ref handle);
			if(status != 0)
			{
				if(status==2)
					throw new Win32Exception(status,"Key not found");
				else
					throw new Win32Exception(status);
			}
			return new CERegistryKey(handle, this.fullName+"\\"+name,writable,false);
		}

		public void DeleteSubKey(string subkey)
		{
			DeleteSubKey(subkey,true);
		}

		public void DeleteSubKey(string subKey, bool throwOnMissingSubKey) 
		{
			if(subKey == null)
				throw new ArgumentNullException("subKey");
			if(this.isClosed)
				throw new ObjectDisposedException("The registry key is closed.");

			int status	= NativeMethods.RegDeleteKey(this.handle, subKey);

			// With throwOnMissingSubKey false, only a missing key (status 2) is ignored.
			if(status != 0 )
			{
				if(throwOnMissingSubKey || status != 2)
					throw new Win32Exception(status);
			}

		}

		public string[] GetSubKeyNames()
		{
			if(this.isClosed)
				throw new ObjectDisposedException("The registry key is closed.");

			ArrayList subKeys		= new ArrayList();
			int ndx					= 0;
			char[] keyNameBuffer	= new char[256];
			int keyNameBufferSize	= keyNameBuffer.Length;

			int	status				= NativeMethods.RegEnumKeyEx(this.handle, ndx , keyNameBuffer, ref keyNameBufferSize, 0,null,0,0);
			int	times				= 0;
			// The loop ends on ERROR_NO_MORE_ITEMS; any other failing status, such as a lost
			// connection, throws.
			while(status!=NativeMethods.ERROR_NO_MORE_ITEMS)
			{
				if(status != 0)
					throw new Win32Exception(status);
				subKeys.Add(new string(keyNameBuffer,0,keyNameBufferSize));
				ndx++;
				// The call overwrites the size with the name length, so it is reset to 256 before
				// the next call, or the buffer would look as small as the last name.
				keyNameBufferSize = keyNameBuffer.Length;
				status				= NativeMethods.RegEnumKeyEx(this.handle, ndx , keyNameBuffer, ref keyNameBufferSize, 0,null,0,0);
				times++;
				// Every fifth call lets Application.DoEvents process pending messages, so the form
				// keeps responding while a long list loads.
				if(times %5==0)
					Application.DoEvents();
			}

			return (string[])subKeys.ToArray(typeof(string));
		}

		public CERegistryValue GetValue(string name)
		{
			return GetValue(name,null);
		}

		/// <summary>
		/// A null name reads the key's default value. Data gets the bytes decoded by type, and
		/// DataBuffer gets the raw bytes.
		/// </summary>
		public CERegistryValue GetValue(string name, object defaultValue)
		{	
			if(this.isClosed)
				throw new ObjectDisposedException("The registry key is closed.");

			if(name != null && name.Length > 255)
			{
				throw new ArgumentException("Value name cannot exceed 255 characters.");
			}

			ValType valueType;
			byte[] dataBuffer	= new byte[256];
			int dataBufferSize	= dataBuffer.Length;
			int status			= NativeMethods.RegQueryValueEx(this.handle,name,0,out valueType,dataBuffer, ref dataBufferSize);
			int times=0;

			// Status 87 skips decoding and returns defaultValue as Data, together with the first
			// 256-byte buffer.
			if(status==87)
			{
				return new CERegistryValue(this.fullName,name,valueType,defaultValue,dataBuffer);
			}


			// stringType covers the five decoded types, Binary and DWord included; only these get
			// the retries below, and it also settles the default value's reported type.
			bool stringType	=	(valueType==ValType.Binary || valueType ==ValType.DWord || valueType==ValType.ExpandString || valueType==ValType.MultiString || valueType==ValType.String);
						
			if(stringType && status !=0)
			{
				// Each retry doubles the size the previous call left, so a size left at 256 grows
				// to 512, 1024, 2048 and 4096; the first success stops the loop.
				for(times=0;times<4;times++)
				{
					dataBufferSize	*=2;
					dataBuffer		= new byte[dataBufferSize];
					status			= NativeMethods.RegQueryValueEx(this.handle,name,0,out valueType,dataBuffer, ref dataBufferSize);
					if(status == 0)
						break;
				}
			}
			
			// After a successful call dataBufferSize holds the byte count returned, so the copy
			// trims the buffer to the value, e.g. 4 bytes for a DWORD.
			byte[] outDataBuffer	= new byte[dataBufferSize];
			object outData			= null;
			Array.Copy(dataBuffer,outDataBuffer,dataBufferSize);

			switch(valueType)
			{
				case ValType.Binary:
				{
					outData	=	outDataBuffer;
					break;
				}
				case ValType.DWord:	// same as REG_DWORD
				{
					uint iVal	= 0;
					// Sizes 1 and 2 are read as byte and ushort; otherwise the first four bytes
					// are read in BitConverter's order, so 01 00 00 00 gives 1 on a little-endian
					// machine.
					switch(dataBufferSize)				
					{
						case 1:
							iVal	= Convert.ToUInt32(outDataBuffer[0]);
							break;
						case 2:
							iVal	=	BitConverter.ToUInt16(outDataBuffer,0);
							break;
						default:
							iVal	=	BitConverter.ToUInt32(outDataBuffer,0);
							break;
					}
					outData	= iVal;
					break;
				}
				case ValType.ExpandString:	// Same a REG_EXPAND_SZ
				{
					// Stored strings are UTF-16 with a terminating null, which TrimEnd removes.
					outData	 = System.Text.Encoding.Unicode.GetString(outDataBuffer,0,dataBufferSize).TrimEnd(new char[]{'\0'});
					break;
				}
				case ValType.String:
				{
					outData		= System.Text.Encoding.Unicode.GetString(outDataBuffer,0,dataBufferSize).TrimEnd(new char[]{'\0'});
					break;
				}
				case ValType.MultiString:	// Same as REG_MULTI_SZ
				{
					// Trailing nulls are removed before the split, so a\0b\0\0 becomes a\0b and
					// then the array a, b; an empty value gives one empty string.
					string temp	=  System.Text.Encoding.Unicode.GetString(outDataBuffer,0,dataBufferSize).TrimEnd(new char[]{'\0'});
					outData		= temp.Split(new char[]{'\0'});
					break;
				}
				default:
				{
					outData		= null; 
					break;
				}
			}

			// The default value is shown as (Default), and as String when its type is none of the
			// five decoded ones.
			if(name == null)
			{
				name	= "(Default)";
				if(! stringType)
					valueType	= ValType.String;
			}

			return new CERegistryValue(this.fullName,name,valueType,outData,outDataBuffer);
		}

		/// <summary>
		/// valueData must match the type for GetValueBuffer: string, string[], byte[] or uint. More
		/// than 4096 encoded bytes is refused before any native call.
		/// </summary>
		public void SetValue(string name, ValType valueType, object valueData)
		{
			if(this.isClosed)
				throw new ObjectDisposedException("Cannot set value. The registry key has been closed.");

			if(name != null && name.Length > 255)
			{
				throw new ArgumentException("Value name cannot exceed 255 characters.");
			}

			byte[] dataBuffer	= GetValueBuffer(valueType,valueData);
			int dataLength		= dataBuffer.Length;
			if(dataLength > 4096)
			{
				throw new ApplicationException("Value data cannot exceed 4 KB");
			}
			int status			= NativeMethods.RegSetValueEx(this.handle,name,0,valueType,dataBuffer,dataLength);
			if(status != 0)
			{
				throw new Win32Exception(status);
			}
		}

		public void DeleteValue(string name)
		{
			DeleteValue(name,true);
		}

		/// <summary>
		/// isWritable is tested first, so keys from OpenSubKey(name) always get
		/// UnauthorizedAccessException here. Status 87 counts as a missing value and throws only
		/// when throwOnMissingValue is set.
		/// </summary>
		public void DeleteValue(string name, bool throwOnMissingValue)
		{
			if(!this.isWritable)
				throw new UnauthorizedAccessException("Cannot delete value. Registry key is read only..");
			if(this.isClosed)
				throw new ObjectDisposedException("The registry key is closed.");
			if(name == null)
			{
				throw new ArgumentException("name");
			}

			int status	= NativeMethods.RegDeleteValue(this.handle, name);
			if(status == 87 )
			{
				if(throwOnMissingValue)
					throw new ArgumentException("Supplied name does not exist.");
			}
			else if(status != 0)
			{
				throw new Win32Exception(status);
			}
		}

		public string[] GetValueNames()
		{
			if(this.isClosed)
				throw new ObjectDisposedException("The registry key is closed.");

			ArrayList valueNames		= new ArrayList();
			uint ndx					= 0;
			char[] valueNameBuffer		= new char[256];
			uint valueNameBufferSize	= (uint)valueNameBuffer.Length;
			uint valueType				= 0;

			// Only names are wanted, so no data buffer is passed.
			int	status					= NativeMethods.CeRegEnumValue(this.handle, ndx , valueNameBuffer, ref valueNameBufferSize, 0,ref valueType,null,0);

			while(status!=NativeMethods.ERROR_NO_MORE_ITEMS)
			{
				if(status != 0)
					throw new Win32Exception(status);
				string item	= (new String(valueNameBuffer,0,(int)valueNameBufferSize)).TrimEnd(new char[]{'\0'});
				valueNames.Add(item);
				ndx++;
				valueType				= 0;
				// A fresh buffer and the full size are set before each call, since the call
				// overwrites the size with the name length.
				valueNameBuffer			= new char[256];
				valueNameBufferSize		= (uint)valueNameBuffer.Length;

				status					= NativeMethods.CeRegEnumValue(this.handle, ndx , valueNameBuffer, ref valueNameBufferSize, 0,ref valueType,null,0);
			}

			return (string[])valueNames.ToArray(typeof(string));
		}

		/// <summary>
		/// Orders by full name ignoring case, which CERegistryKeyCollection.Sort relies on; a
		/// non-key argument throws InvalidCastException.
		/// </summary>
		public int CompareTo(object obj)
		{
			CERegistryKey key	= (CERegistryKey)obj;
			return String.Compare(this.fullName,key.FullName,true);
		}

		public void Dispose()
		{
			this.Close();
		}

		/// <summary>
		/// A failed native close throws ExternalException and leaves the key open, so Close can be
		/// tried again; after a successful close, further calls do nothing.
		/// </summary>
		public void Close()
		{
			if(! this.isRootKey)
			{
				if(! this.isClosed)
				{
					int returnVal = NativeMethods.RegCloseKey(this.handle);
					if(returnVal== 0)
					{
						this.isClosed	= true;
					}
					else
					{
						throw new System.Runtime.InteropServices.ExternalException("Unknown error occurred while closing the registry key.");
					}
				}
			}
		}

		/// <summary>
		/// Encodes data for SetValue. Strings become UTF-16 plus one null, and string arrays each
		/// string plus a null with one final null, so a, b gives 10 bytes. A uint becomes 4 bytes,
		/// and byte arrays pass through unchanged.
		/// </summary>
		public static byte[] GetValueBuffer(ValType valueType, object valueData)
		{
			switch(valueType)
			{
				case ValType.String:
					return System.Text.Encoding.Unicode.GetBytes((string)valueData+'\0');
				case ValType.ExpandString:
					return System.Text.Encoding.Unicode.GetBytes((string)valueData+'\0');
				case ValType.MultiString:
				{
					StringBuilder sb	= new StringBuilder();
					string[] valArr		= (string[])valueData;
					foreach(string val in valArr)
					{
						sb.Append(val+'\0');
					}
					sb.Append('\0');
					return System.Text.Encoding.Unicode.GetBytes(sb.ToString());
				}
				case ValType.Binary:
					return (byte[])valueData;
				case ValType.DWord:
					return BitConverter.GetBytes((uint)valueData);
				default:
					throw new ArgumentException("Unsupported value type");
			}
		}

		/// <summary>
		/// Returns what follows the root, so \HKEY_LOCAL_MACHINE\Software\X gives Software\X.
		/// </summary>
		public static string GetKeyPath(string keyPathAndName)
		{
			string fullpath	=	keyPathAndName.TrimStart(new char[]{'\\'});
			int startNdx	=	fullpath.IndexOf("\\");
			// With no backslash after the root there is no path below it, so "\\HKLM" gives "".
			if(startNdx == -1)
				return "";
			return fullpath.Substring(startNdx+1,fullpath.Length-startNdx-1);
		}

		/// <summary>
		/// A bare root gives the shared CERegistry instance; longer names open the path below the
		/// root as writable, e.g. \HKLM\Software\ trims to HKLM\Software, giving LocalMachine and
		/// the path Software.
		/// </summary>
		public static CERegistryKey GetKeyFromFullName(string fullName)
		{
			string key	= fullName.Trim(new char[]{'\\'});

			if(CERegistryKey.IsBaseKey(key))
				return CERegistryKey.GetBaseKey(key);

			CERegistryKey baseKey	= CERegistryKey.GetBaseKey(key);

			string path				= key.TrimStart(new char[]{'\\'});
			int ndx					= path.IndexOf("\\");
			path					= path.Substring(ndx+1,path.Length-ndx-1);
			return baseKey.OpenSubKey(path,true);
		}

		public static bool IsBaseKey(string fullName)
		{
			fullName	= fullName.Trim(new char[]{'\\'});
			// Short forms such as HKLM count as base keys too, and GetBaseKey resolves them.
			if(String.Compare("HKEY_CLASSES_ROOT",fullName,true) == 0 || (String.Compare("HKCR",fullName,true) == 0))
				return true;
			if(String.Compare("HKEY_CURRENT_USER",fullName,true) == 0 || (String.Compare("HKCU",fullName,true) == 0))
				return true;
			if(String.Compare("HKEY_LOCAL_MACHINE",fullName,true) == 0 || (String.Compare("HKLM",fullName,true) == 0))
				return true;
			if(String.Compare("HKEY_USERS",fullName,true) == 0 || (String.Compare("HKUSR",fullName,true) == 0))
				return true;
			return false;
		}

		/// <summary>
		/// Matches the first segment, ignoring case, against each full and short root name, so
		/// \hkcu\Control gives CurrentUser; an unrecognized root gives null.
		/// </summary>
		public static CERegistryKey GetBaseKey(string fullName)
		{
			if(fullName== null)
				throw new ArgumentNullException("fullName");

			if(fullName.StartsWith("\\"))
				fullName = fullName.TrimStart(new char[]{'\\'});

			int ndx	= fullName.IndexOf("\\");
			if(ndx!=-1)
				fullName = fullName.Substring(0,ndx);

			if(String.Compare("HKEY_CLASSES_ROOT",fullName,true) == 0 || (String.Compare("HKCR",fullName,true) == 0))
				return CERegistry.ClassesRoot;
			if(String.Compare("HKEY_CURRENT_USER",fullName,true) == 0 || (String.Compare("HKCU",fullName,true) == 0))
				return CERegistry.CurrentUser;
			if(String.Compare("HKEY_LOCAL_MACHINE",fullName,true) == 0 || (String.Compare("HKLM",fullName,true) == 0))
				return CERegistry.LocalMachine;
			if(String.Compare("HKEY_USERS",fullName,true) == 0 || (String.Compare("HKUSR",fullName,true) == 0))
				return CERegistry.Users;
			return null;
		}
	}
}
