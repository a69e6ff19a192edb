/*
 * Keeps an ordered list of registry keys, looked up by position or by full name ignoring case.
 * Sort goes through CERegistryKey.CompareTo, which orders by full name ignoring case.
 */
using System;
using System.Collections;

namespace SelraRio.MobileRegistryEditor
{	
	public class CERegistryKeyCollection : CollectionBase
	{
		public CERegistryKey this[string fullName] 
		{
			get
			{
				foreach(CERegistryKey key in this.InnerList)
				{
					if(String.Compare(key.FullName,fullName,true) == 0)
						return key;
				}
				return null;
			}
			// The setter replaces every entry whose full name matches and does nothing when none
			// does; it never adds.
			set
			{
				for(int ndx =0;ndx<this.InnerList.Count;ndx++)
				{
					CERegistryKey key	= (CERegistryKey)this.InnerList[ndx];
					if(String.Compare(key.FullName,fullName,true) == 0)
						this.InnerList[ndx] = value;
				}
			}
		}

		public CERegistryKey this[int index] 
		{
			get
			{
				return (CERegistryKey)this.InnerList[index];
			}
			set
			{
				this.InnerList[index] = value;
			}
		}
		
		public int Add(CERegistryKey val)
		{
			return this.InnerList.Add(val);
		}

		public void Remove (CERegistryKey val)
		{
			this.InnerList.Remove(val);
		}

		public bool Contains(CERegistryKey val)
		{
			return this.InnerList.Contains(val);
		}

		public void Sort()
		{
			this.InnerList.Sort();
		}
	}
}
