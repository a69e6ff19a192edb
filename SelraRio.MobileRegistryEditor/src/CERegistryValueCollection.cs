/*
 * Keeps an ordered list of registry values, looked up by position or by name ignoring case. Sort
 * goes through CERegistryValue.CompareTo, which orders by name ignoring case.
 */
using System;
using System.Collections;

namespace SelraRio.MobileRegistryEditor
{
	public class CERegistryValueCollection : CollectionBase
	{
		public CERegistryValue this[string valueName] 
		{
			get
			{
				foreach(CERegistryValue val in this.InnerList)
				{
					if(String.Compare(val.Name,valueName,true) == 0)
						return val;
				}
				return null;
			}
			// The setter replaces every entry whose name matches and does nothing when none does;
			// it never adds.
			set
			{
				for(int ndx =0;ndx<this.InnerList.Count;ndx++)
				{
					CERegistryValue val	= (CERegistryValue)this.InnerList[ndx];
					if(String.Compare(val.Name,valueName,true) == 0)
						this.InnerList[ndx] = value;
				}
			}
		}

		public CERegistryValue this[int index] 
		{
			get
			{
				return (CERegistryValue)this.InnerList[index];
			}
			set
			{
				this.InnerList[index] = value;
			}
		}
		
		public int Add(CERegistryValue val)
		{
			return this.InnerList.Add(val);
		}

		public void Remove (CERegistryValue val)
		{
			this.InnerList.Remove(val);
		}

		public bool Contains(CERegistryValue val)
		{
			return this.InnerList.Contains(val);
		}

		public void Sort()
		{
			this.InnerList.Sort();
		}
	}
}
