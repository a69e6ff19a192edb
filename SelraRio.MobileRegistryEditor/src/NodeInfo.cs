/*
 * Holds one registry key's info, with optional subkeys and values, and can be cloned and ordered
 * by full key name. Only KeyInfo is written by XmlSerializer, since SubKeys and Values are
 * XmlIgnore. Clone builds a fresh RegistryKeyInfo with only Name, FullName and the two counts, and
 * leaves SubKeys and Values unset.
 */
using System;
using System.Xml.Serialization;

namespace SelraRio.MobileRegistryEditor
{
  public class NodeInfo: System.ICloneable, System.IComparable
  {
    RegistryKeyInfo keyInfo;
    RegistryKeyInfo[] subKeys;
    CERegistryValueCollection values;

    public RegistryKeyInfo KeyInfo
    {
      set { keyInfo = value; }
      get { return keyInfo; }
    }

    [XmlIgnore]
    public RegistryKeyInfo[] SubKeys
    {
      set { subKeys = value; }
      get { return subKeys; }
    }

    [XmlIgnore]
    public CERegistryValueCollection Values
    {
      set { values = value; }
      get { return values; }
    }

    public object Clone()
    {
      NodeInfo ni = new NodeInfo();

      //
      // Make a copy of the keyInfo structure.
      //
      RegistryKeyInfo ki = new RegistryKeyInfo();
      ki.Name = keyInfo.Name;
      ki.FullName = keyInfo.FullName;
      ki.ValueCount = keyInfo.ValueCount;
      ki.SubKeyCount = keyInfo.SubKeyCount;

      ni.KeyInfo = ki;

      return ni;
    }

    #region IComparable Members

    /// <summary>
    /// Sorts by FullName without regard to case, so "Software\A" and "SOFTWARE\a" give zero. A
    /// non-NodeInfo argument makes the cast throw InvalidCastException.
    /// </summary>
    public int CompareTo(object obj)
    {
      return String.Compare(keyInfo.FullName, ((NodeInfo)obj).KeyInfo.FullName, true);
    }

    /// <summary>
    /// Applies CompareTo's case-blind test, so two nodes are equal exactly when CompareTo gives
    /// zero.
    /// </summary>
    public override bool Equals(object obj)
    {
      return String.Compare(keyInfo.FullName, ((NodeInfo)obj).KeyInfo.FullName, true) == 0;
    }
    #endregion
  }

}
