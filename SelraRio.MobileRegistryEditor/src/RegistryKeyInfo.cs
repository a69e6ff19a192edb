/*
 * Holds a snapshot of a key's name, full name and counts, filled by CERegistryKey.GetKeyInfo.
 * XmlSerializer writes only Name and FullName, while BaseKey is looked up from FullName on each
 * read and is null for an unrecognized root.
 */
using System.Xml.Serialization;

namespace SelraRio.MobileRegistryEditor
{
	public class RegistryKeyInfo
	{
		[XmlIgnore]
		public CERegistryKey BaseKey
		{
			get
			{
				return CERegistryKey.GetBaseKey(this.fullName);
			}
		}
		private string name;
		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		private string fullName;
		public string FullName
		{
			get
			{
				return this.fullName;
			}
			set
			{
				this.fullName = value;
			}
		}
		private int subKeyCount;
		[XmlIgnore]
		public int SubKeyCount
		{
			get
			{
				return this.subKeyCount;
			}
			set
			{
				this.subKeyCount = value;
			}
		}
		private int valueCount;
		[XmlIgnore]
		public int ValueCount
		{
			get
			{
				return this.valueCount;
			}
			set
			{
				this.valueCount = value;
			}
		}
	}
}
