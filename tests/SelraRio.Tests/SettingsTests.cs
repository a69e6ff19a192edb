/*
 * Checks the round trip of the settings through Settings.xml, how a favorite's NodeInfo compares
 * and clones, and the name lookups of the value and key collections. The tests write the same
 * settings file as the window tests and run in the Device collection with them.
 */
using System.IO;
using SelraRio.MobileRegistryEditor;
using Xunit;

namespace SelraRio.Tests
{
    /// <summary>
    /// Settings.xml, the favorites' NodeInfo and the lookups of the key and value collections.
    /// </summary>
    [Collection("Device")]
    public class SettingsTests
    {
        private static NodeInfo Node(string fullName)
        {
            // Builds a favorite with non-zero counts so the tests can see which fields survive
            // saving and cloning.
            return new NodeInfo { KeyInfo = new RegistryKeyInfo { Name = "Kept", FullName = fullName, SubKeyCount = 2, ValueCount = 3 } };
        }

        [Fact]
        public void SettingsKeepFavoritesAndTreeWidthAndACorruptFileGivesDefaults()
        {
            string file = Path.Combine(AppSettings.LocalDataPath, "Settings.xml");
            AppSettings settings = new AppSettings { TreeViewWidth = 321 };
            settings.MyNodes.Add(Node("\\HKEY_LOCAL_MACHINE\\Kept"));
            AppSettings.Save(settings);
            AppSettings loaded = AppSettings.Load();
            Assert.Equal(321, loaded.TreeViewWidth);
            NodeInfo node = (NodeInfo)Assert.Single(loaded.MyNodes);
            // Name and full name survive the round trip, but SubKeyCount, saved as 2, loads as 0.
            Assert.Equal(new object[] { "Kept", "\\HKEY_LOCAL_MACHINE\\Kept", 0 },
                new object[] { node.KeyInfo.Name, node.KeyInfo.FullName, node.KeyInfo.SubKeyCount });

            // A truncated document makes Load fall back to defaults, a width of -1 and no
            // favorites, without throwing.
            File.WriteAllText(file, "<AppSettings><TreeViewWidth>12");
            loaded = AppSettings.Load();
            Assert.Equal(-1, loaded.TreeViewWidth);
            Assert.Empty(loaded.MyNodes);
            File.Delete(file);
        }

        [Fact]
        public void NodesEquateByFullNameIgnoringCaseAndCloneOnlyTheirKeyInfo()
        {
            NodeInfo node = Node("\\HKEY_LOCAL_MACHINE\\Kept");
            node.SubKeys = new RegistryKeyInfo[0];
            node.Values = new CERegistryValueCollection();
            // Equality compares only FullName, ignoring case.
            Assert.True(node.Equals(Node("\\hkey_local_machine\\KEPT")));
            Assert.False(node.Equals(Node("\\HKEY_LOCAL_MACHINE\\Other")));

            // Clone copies KeyInfo into a new instance with the same fields, but leaves SubKeys
            // and Values null in the copy.
            NodeInfo copy = (NodeInfo)node.Clone();
            Assert.NotSame(node.KeyInfo, copy.KeyInfo);
            Assert.Equal(new object[] { "Kept", "\\HKEY_LOCAL_MACHINE\\Kept", 2, 3 },
                new object[] { copy.KeyInfo.Name, copy.KeyInfo.FullName, copy.KeyInfo.SubKeyCount, copy.KeyInfo.ValueCount });
            Assert.Null(copy.SubKeys);
            Assert.Null(copy.Values);
        }

        [Fact]
        public void CollectionsFindAndReplaceByNameIgnoringCase()
        {
            CERegistryValueCollection values = new CERegistryValueCollection();
            CERegistryValue first = new CERegistryValue("\\HKEY_LOCAL_MACHINE", "Name", ValType.String, "1", null);
            CERegistryValue replacement = new CERegistryValue("\\HKEY_LOCAL_MACHINE", "NAME", ValType.String, "2", null);
            values.Add(first);
            values.Add(new CERegistryValue("\\HKEY_LOCAL_MACHINE", "Other", ValType.String, "3", null));
            Assert.Same(first, values["name"]);
            Assert.Null(values["Missing"]);
            // Setting by name replaces the match in place and keeps its index; setting a missing
            // name adds nothing, so Count stays 2.
            values["nAME"] = replacement;
            values["Missing"] = first;
            Assert.Same(replacement, values[0]);
            Assert.Equal(2, values.Count);

            CERegistryKeyCollection keys = new CERegistryKeyCollection();
            keys.Add(CERegistry.LocalMachine);
            keys.Add(CERegistry.CurrentUser);
            // Keys are found by full name, here with a leading backslash, ignoring case; an
            // unknown name gives null.
            Assert.Same(CERegistry.CurrentUser, keys["\\hkey_current_user"]);
            Assert.Null(keys["\\HKEY_USERS"]);
            keys["\\HKEY_local_MACHINE"] = CERegistry.Users;
            Assert.Same(CERegistry.Users, keys[0]);
            // After the swap the list is HKEY_USERS then HKEY_CURRENT_USER; sorting puts
            // HKEY_CURRENT_USER first, as alphabetical order would.
            keys.Sort();
            Assert.Same(CERegistry.CurrentUser, keys[0]);
        }
    }
}
