/*
 * Carries one value read by CERegistryKey.GetValue: the key's full name, the value name, its type,
 * decoded data and raw bytes; CompareTo orders values by name ignoring case.
 */
using System;

namespace SelraRio.MobileRegistryEditor
{
	public class CERegistryValue : IComparable
	{
		public string	KeyPath;
		public string   Name;
		public ValType Type;
		public object Data;
		public byte[] DataBuffer;

		public CERegistryValue(string keyPath, string name, ValType valueType , object data, byte[] dataBuffer)
		{
			this.KeyPath	= keyPath;
			this.Name		= name;
			this.Type		= valueType;
			this.Data		= data;
			this.DataBuffer	= dataBuffer;
		}

		public int CompareTo(object obj)
		{
			CERegistryValue val	= (CERegistryValue)obj;
			return String.Compare(this.Name,val.Name,true);
		}

			
	}
}
