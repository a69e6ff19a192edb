/*
 * Edits the registry of a device reached over RAPI. Two trees (the full registry tab and a
 * favorites tab) share one value list. Selecting or expanding a key connects first if needed and
 * runs a CERegistryKeyQuery, whose events fill the child nodes and the progress bar. Values are
 * read into the list and cached in the node's NodeInfo tag. The CommandRunning flag blocks
 * selection, expansion, collapse and tree context menus while a query or delete runs. Settings
 * (favorites and tree width) load in the constructor and are saved when favorites change and when
 * the window closes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using OpenNETCF.Desktop.Communication;
using SelraRio.Windows.Forms;
using SelraRio.MobileRegistryEditor.Dialogs;

namespace SelraRio.MobileRegistryEditor
{
    public class MainWindow : Form
    {
        #region Member Variables
        /// <summary>
        /// Backing field for CommandRunning. Handlers read it directly to cancel tree events.
        /// Writes go through the property, except in the constructor, so that the cursors and
        /// context menus change along with it.
        /// </summary>
        private bool commandRunning;
        /// <summary>
        /// Loaded once in the constructor and saved back on favorite changes and on closing.
        /// MyNodes holds the NodeInfo objects of the favorites, so values cached on them are saved
        /// too.
        /// </summary>
        private AppSettings appSettings;
        /// <summary>
        /// The single device connection used by every handler. Connect opens it on demand; Closing
        /// and Dispose both disconnect it.
        /// </summary>
        private RAPI rapi;

        private MainMenu mainMenu1;
        private System.Windows.Forms.Panel pnlMainWindowSpacer;
        private System.Windows.Forms.Panel pnlLeft;
        private System.Windows.Forms.Panel pnlRight;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Panel pnlBottom;
        private SelraRio.Windows.Forms.SplitterEx splitRegistryTree;
        private System.Windows.Forms.StatusBarPanel statusPanel1;
        private System.Windows.Forms.ToolBar toolBarMainWindow;
        private System.Windows.Forms.StatusBar statusMainWindow;
        private System.Windows.Forms.StatusBarPanel statusPanel2;
        private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.ColumnHeader colName;
		private System.Windows.Forms.ColumnHeader colData;
        private System.Windows.Forms.ImageList ilTreeView;
        private System.Windows.Forms.ImageList ilToolBar;
        private ToolBarButton tbbConnect;
        private ToolBarButton toolBarButton1;
        private ImageList ilListView;
        private TabControl tcRegistry;
        private TabPage tpRegistry;
        private ToolBarButton tbbRefresh;
        private System.Windows.Forms.ColumnHeader colDataType;        
        private ContextMenu cmnuRegistry;
        private System.Windows.Forms.MenuItem cmnuAddToMyKeys;
        private TreeViewEx tvRegistry;
        private System.Windows.Forms.MenuItem cmnuRemoveFromMyKeys;
        private TabPage tpFavorites;
        private TreeViewEx tvexFavorites;
        private ContextMenu cmnuFavorites;
        private System.Windows.Forms.MenuItem cmnuExport;
        private ContextMenu cmnuValues;
        private System.Windows.Forms.MenuItem cmnuNew;
        private System.Windows.Forms.MenuItem cmnuStringValue;
        private System.Windows.Forms.MenuItem cmnuBinaryValue;
        private System.Windows.Forms.MenuItem cmnuDwordValue;
        private System.Windows.Forms.MenuItem cmnuMultiStringValue;
        private System.Windows.Forms.MenuItem cmnuExpandedStringValue;
        private System.Windows.Forms.MenuItem cmnuRegistryKeyLine;
        private System.Windows.Forms.MenuItem cmnuRegistryKey;
        private System.Windows.Forms.MenuItem cmnuRefresh;
        private ToolBarButton toolBarButton2;
        private MenuItem cmnuRefreshValues;
        private SelraRio.Windows.Forms.ListViewEx lvexValues;
        private MenuItem menuFile;
        private MenuItem mnuImport;
        private MenuItem mnuExit;
        private MenuItem menuItem1;
        private MenuItem cmnuDeleteValue;
        private MenuItem cmnuDeleteKey;
        private MenuItem menuItem2;
        private MenuItem menuItem3;
        private MenuItem cmnuCopyKeyName;
        private MenuItem menuItem4;
        private MenuItem cmnuRenameValue;
        private MenuItem mnuRestartActiveSync;
        private MenuItem mnuNew;
        private MenuItem menuItem9;
        private MenuItem mnuEdit;
        private MenuItem mnuRegistryKey;
        private MenuItem mnuStringValue;
        private MenuItem mnuBinaryValue;
        private MenuItem mnuDwordValue;
        private MenuItem mnuMultiStringValue;
        private MenuItem mnuExpandedStringValue;
        private MenuItem mnuTools;
        private MenuItem menuGoto;
        #endregion

        #region Public Properties

        /// <summary>
        /// Index 0 is the registry tab and any other index means favorites. Most handlers act on
        /// CurrentTreeView.SelectedNode, so they follow the visible tab rather than the control
        /// that raised the event.
        /// </summary>
        public System.Windows.Forms.TreeView CurrentTreeView
        {
            get
            {
                if (this.tcRegistry.SelectedIndex == 0)
                    return this.tvRegistry;
                else
                    return this.tvexFavorites;
            }
        }
        #endregion

        #region Private Properties
        private System.ComponentModel.IContainer components;

        private bool CommandRunning
        {
            get { return this.commandRunning; }
            set 
            {
                this.commandRunning = value;
                // While true, the connect button is disabled, both trees show a wait cursor and
                // lose their context menus, so a right-click cannot start a second command; false
                // restores cmnuRegistry and cmnuFavorites.
                if (value)
                {
                    this.tbbConnect.Enabled = false;
                    this.tvRegistry.Cursor = Cursors.WaitCursor;
                    this.tvexFavorites.Cursor = Cursors.WaitCursor;
                    this.tvRegistry.ContextMenu = null;
                    this.tvexFavorites.ContextMenu = null;
                }
                else
                {
                    this.tbbConnect.Enabled = true;
                    this.tvRegistry.Cursor = Cursors.Arrow;
                    this.tvexFavorites.Cursor = Cursors.Arrow;
                    this.tvRegistry.ContextMenu = this.cmnuRegistry;
                    this.tvexFavorites.ContextMenu = this.cmnuFavorites;
                }

            }
        }
        #endregion

        #region Constructor
        public MainWindow()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            //setup RAPI
            this.rapi = new RAPI();
            // Assigned through the field, so the designer's initial cursors and menus are left as
            // they are.
            this.commandRunning = false;

            //load the app settings
            this.appSettings = AppSettings.Load();

            // Merging order matters: cmnuFavorites takes cmnuRegistry before cmnuRegistry gains
            // the value items, then takes those directly, so each appears once. Items of
            // cmnuValues marked MenuMerge.Remove in the designer (Refresh, the second separator,
            // Delete, Rename) are left out of both tree menus, leaving the New submenu and first
            // separator.
            this.cmnuFavorites.MergeMenu(this.cmnuRegistry);
            this.cmnuFavorites.MergeMenu(this.cmnuValues);
            this.cmnuRegistry.MergeMenu(this.cmnuValues);

            // Starts with the Name column sorted ascending, case-insensitively;
            // lvexValues_ColumnClick replaces this comparer later.
            this.lvexValues.SetColumn(0, SortOrder.Ascending);
            this.lvexValues.ListViewItemSorter = new ListViewItemComparer(0, ComparerType.StringCaseInsensitive, SortOrder.Ascending);

            // A saved width is used only if it is positive and narrower than the form; otherwise
            // the tree panel gets 200. For example a saved 0 (nothing saved yet) gives 200.
            // MainWindow_Closing applies the same test when saving.
            if (this.appSettings.TreeViewWidth > 0 && this.appSettings.TreeViewWidth < base.Width)
            {
                this.pnlLeft.Width = this.appSettings.TreeViewWidth;
            }
            else
            {
                this.pnlLeft.Width = 200;
            }

        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Runs once when the form loads. It sets the root icons, fills favorites from settings,
        /// opens both roots, names the device root and tags the three hive nodes so they can be
        /// queried.
        /// </summary>
        private void MainWindow_Load(object sender, System.EventArgs e)
        {
            //Set imageindex based on device type
            SetTreeViewImageIcons();

            //add "MY" keys to "my treeview""
            foreach (NodeInfo nodeInfo in this.appSettings.MyNodes)
            {
                // The tree node holds the same NodeInfo instance that sits in MyNodes, so values
                // later cached on the tag are what settings save.
                TreeNode node = new TreeNode(nodeInfo.KeyInfo.Name);
                node.Tag = nodeInfo;
                this.tvexFavorites.Nodes[0].Nodes.Add(node);
            }

            //toggle nodes open by the trigger command since the build in toggle does not work
            this.tvRegistry.Nodes[0].Toggle();
            this.tvexFavorites.Nodes[0].Toggle();

            //set device name if possible
            string deviceName = Common.GetDeviceName();
            // A null name leaves the designer's "My Device" label on the root.
            if (deviceName != null)
                this.tvRegistry.Nodes[0].Text = deviceName;

            // Indices 0, 1 and 2 are the designer's HKEY_CLASSES_ROOT, HKEY_CURRENT_USER and
            // HKEY_LOCAL_MACHINE nodes, in that order. Only KeyInfo is set here, so the first
            // expand or select of a hive queries the device. Name drops the backslashes at either
            // end for display.
            this.tvRegistry.Nodes[0].Nodes[0].Tag = new NodeInfo
            {
                KeyInfo = new RegistryKeyInfo
                {
                    FullName = CERegistry.ClassesRoot.Name,
                    Name = CERegistry.ClassesRoot.Name.Trim('\\')
                }
            };
            this.tvRegistry.Nodes[0].Nodes[1].Tag = new NodeInfo
            {
                KeyInfo = new RegistryKeyInfo
                {
                    FullName = CERegistry.CurrentUser.Name,
                    Name = CERegistry.CurrentUser.Name.Trim('\\')
                }
            };
            this.tvRegistry.Nodes[0].Nodes[2].Tag = new NodeInfo
            {
                KeyInfo = new RegistryKeyInfo
                {
                    FullName = CERegistry.LocalMachine.Name,
                    Name = CERegistry.LocalMachine.Name.Trim('\\')
                }
            };
        }

        /// <summary>
        /// Shared by both trees. Selecting any non-root node needs a connection, and Connect may
        /// show the connection dialog; failing or declining it cancels the selection. Any running
        /// command also cancels it, roots included.
        /// </summary>
        private void tvRegistry_BeforeSelect(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            bool isRootNode = e.Node.Parent == null;
            if (!isRootNode)
            {
                if (!Connect())
                {
                    e.Cancel = true;
                }
            }

            // Checked after Connect, so a command started while the dialog was up still blocks the
            // selection.
            if (this.commandRunning == true)
                e.Cancel = true;
        }

        /// <summary>
        /// Shared by both trees. It clears the list, shows the key's path and counts, and for
        /// favorites also loads subkeys. It then fills the list from the NodeInfo's cached values
        /// or, when none are cached, from the device. The device root has no NodeInfo and only
        /// clears the list.
        /// </summary>
        private void tvRegistry_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            this.lvexValues.Items.Clear();
            bool isRootNode = e.Node.Parent == null;
            bool isFavoriteNode = e.Node.TreeView == this.tvexFavorites;
            NodeInfo nodeInfo = e.Node.Tag as NodeInfo;

            //not the root node
            if (nodeInfo != null)
            {
                SetStatusBarMessage(nodeInfo);
            }

            CommandRunning = true;

            bool bSubKeyGood = true;
            if (!isRootNode)
            {
                if (isFavoriteNode)
                {
                    // overWrite is false, so the device is queried only while SubKeys is null, as
                    // on a favorite's first selection; afterwards the count comes from the child
                    // nodes already in the tree.
                    bSubKeyGood = this.CreateRegistryQuery(e.Node, false);
                    nodeInfo.KeyInfo.SubKeyCount = e.Node.Nodes.Count;
                }
            }

            if (bSubKeyGood)
            {
                if ((nodeInfo != null && isFavoriteNode) || nodeInfo != null)
                {
                    try
                    {
                        //Create subitems
                        this.CreateRegistryValueQuery(nodeInfo, false);
                        if (isFavoriteNode)
                        {
                            // The list always holds an entry for the unnamed default value, so one
                            // is subtracted when it has no data. Example: unset default plus 3
                            // named values gives 4 items and a count of 3.
                            nodeInfo.KeyInfo.ValueCount = this.lvexValues.Items.Count;
                            if (nodeInfo.Values["(Default)"].Data == null)
                                nodeInfo.KeyInfo.ValueCount = nodeInfo.KeyInfo.ValueCount - 1;
                            this.SetStatusBarMessage(nodeInfo);
                        }
                    }
                    catch (Exception exc)
                    {
                        // Any failure while reading values is shown and the node turns red;
                        // nothing in this form sets the color back.
                        MessageBox.Show(this, exc.Message, "Error retrieving values", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        e.Node.ForeColor = System.Drawing.Color.Red;
                    }
                }
            }

            CommandRunning = false;
        }

        /// <summary>
        /// F5 re-queries subkeys and values of the selected node; Delete goes through DeleteKey,
        /// which asks for confirmation and refuses hive roots.
        /// </summary>
        private void tvRegistry_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.F5:
                    this.RefreshRegistryKey(this.CurrentTreeView.SelectedNode, true, true);
                    break;
                case Keys.Delete:
                    this.DeleteKey();
                    break;
            }
        }

        /// <summary>
        /// Favorites handle only F5; Delete is not wired for this tree.
        /// </summary>
        private void tvexFavorites_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                this.RefreshRegistryKey(this.CurrentTreeView.SelectedNode, true, true);
            }
        }

        /// <summary>
        /// Shared by both trees; roots open without a query. Expansion during a running command is
        /// cancelled. A failed or refused query cancels it too, leaving the "temp" placeholder in
        /// place. CreateRegistryQuery does not query again when SubKeys is already cached, so
        /// re-expanding reuses the existing children.
        /// </summary>
        private void tvRegistry_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            bool isRootNode = e.Node.Parent == null;
            if (!isRootNode)
            {
                if (this.commandRunning)
                {
                    e.Cancel = true;
                }
                else
                {
                    CommandRunning = true;
                    bool command = this.CreateRegistryQuery(e.Node, false);
                    // The query handlers call DoEvents, so the form may be closed and disposed by
                    // the time the query returns; both checks keep this handler from touching a
                    // disposed form.
                    if (command == false && !this.IsDisposed)
                        e.Cancel = true;
                    if (!this.IsDisposed)
                        this.CommandRunning = false;
                }
            }
        }

        /// <summary>
        /// Collapsing is blocked while a command runs, so the node being filled stays open.
        /// </summary>
        private void tvRegistry_BeforeCollapse(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            if (commandRunning)
                e.Cancel = true;
        }

        /// <summary>
        /// Used only to commit a key added by CreateKey, because LabelEdit is turned on there and
        /// off again at the end of this handler. The parent's NodeInfo gives the key to create
        /// under; a parent without one (a root) shows "Cannot create key here.".
        /// </summary>
        private void tvRegistry_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
        {
            NodeInfo nodeInfo = e.Node.Parent.Tag as NodeInfo;
            if (nodeInfo != null)
            {
                try
                {
                    using (CERegistryKey key = CERegistryKey.GetKeyFromFullName(nodeInfo.KeyInfo.FullName))
                    {
                        // A null label means the text was not changed, so the generated "New Key
                        // #n" name is used below; an empty label drops the placeholder node
                        // instead of creating a key.
                        if (e.Label != null && e.Label.Length == 0)
                        {
                            e.CancelEdit = true;
                            e.Node.Remove();
                        }
                        else
                        {
                            using (CERegistryKey subKey = key.CreateSubKey(e.Label == null ? e.Node.Text.Trim() : e.Label.Trim()))
                            {
                                // The node gets a fresh NodeInfo from the created subkey, then its
                                // subkeys and values are loaded with overWrite true so nothing
                                // stale is reused.
                                NodeInfo ninfo = new NodeInfo();
                                ninfo.KeyInfo = new RegistryKeyInfo()
                                {
                                    Name = subKey.Name,
                                    FullName = subKey.FullName,
                                    SubKeyCount = 0,
                                    ValueCount = 0
                                };
                                e.Node.Tag = ninfo;
                                this.CreateRegistryQuery(e.Node, true);
                                this.lvexValues.Items.Clear();
                                this.CreateRegistryValueQuery(ninfo, true);
                                // Selecting the node fires BeforeSelect and AfterSelect, which
                                // refill the list from the values just cached.
                                e.Node.TreeView.SelectedNode = e.Node;
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    // The placeholder node is removed on failure so the tree shows no key that was
                    // not created.
                    MessageBox.Show(this, exc.Message, "Error creating key", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Node.Remove();
                }

            }
            else
            {
                MessageBox.Show(this, "Cannot create key here.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Turned off again so a click on an existing key cannot start a label edit, since this
            // handler only creates keys.
            this.CurrentTreeView.LabelEdit = false;
        }

        /// <summary>
        /// Sets up the registry tree's context menu before it opens. A right-click on the device
        /// root, on empty space or during a command removes the menu, so nothing appears. Any other
        /// click puts cmnuRegistry back.
        /// </summary>
        private void tvRegistry_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            TreeNode node = this.CurrentTreeView.GetNodeAt(e.X, e.Y);
            if (e.Button == MouseButtons.Right)
            {
                // The menu is set to null rather than items disabled, so this right-click shows
                // nothing at all.
                if (node == this.tvRegistry.Nodes[0] || node == null || this.commandRunning)
                {
                    this.tvRegistry.ContextMenu = null;
                    return;
                }
            }

            this.tvRegistry.ContextMenu = this.cmnuRegistry;
            NodeInfo nInfo = GetCurrentNodeInfo();

            if (node != null)
            {
                // Delete is disabled for nodes without a NodeInfo and for hive roots; DeleteKey
                // applies the same test again.
                if (nInfo == null || CERegistryKey.IsBaseKey(nInfo.KeyInfo.FullName))
                {
                    this.cmnuDeleteKey.Enabled = false;
                    return;
                }
            }

            this.cmnuDeleteKey.Enabled = true;
        }

        /// <summary>
        /// Same menu handling as tvRegistry_MouseDown for the favorites tree.
        /// </summary>
        private void tvexFavorites_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            TreeNode node = this.CurrentTreeView.GetNodeAt(e.X, e.Y);
            if (e.Button == MouseButtons.Right)
            {
                if (node == this.tvexFavorites.Nodes[0] || node == null || this.commandRunning)
                {
                    this.tvexFavorites.ContextMenu = null;
                    return;
                }
            }

            this.tvexFavorites.ContextMenu = this.cmnuFavorites;
            // Remove Favorite is enabled only for direct children of "My Favorites", the favorite
            // entries themselves, not subkeys shown beneath them.
            if (node != null && node.Parent == this.tvexFavorites.Nodes[0])
                this.cmnuRemoveFromMyKeys.Enabled = true;
            else
                this.cmnuRemoveFromMyKeys.Enabled = false;
        }

        /// <summary>
        /// Opens the value editor Common picks for the value's type. On OK it updates the Data
        /// cell, builds a new CERegistryValue from the dialog's data, and swaps it into both the
        /// item's tag and the cached Values of the selected key. Revisiting the key then shows the
        /// new data without a query.
        /// </summary>
        private void lvexValues_DoubleClick(object sender, System.EventArgs e)
        {
            if (this.lvexValues.SelectedItems.Count > 0)
            {
                ListViewItem lvi = this.lvexValues.SelectedItems[0];
                CERegistryValue regVal = (CERegistryValue)lvi.Tag;

                EditValueDialog dlg = Common.CreateEditValueDialog(regVal);

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    string strRegValue = Common.ConvertValueToString(regVal.Type, dlg.ValueData);
                    // Sub-item 2 is the Data column; the designer's order is Name, Data Type,
                    // Data.
                    lvi.SubItems[2].Text = strRegValue;
                    this.lvexValues.Refresh();

                    CERegistryValue newRegVal = new CERegistryValue(
                      regVal.KeyPath, regVal.Name, regVal.Type, dlg.ValueData, dlg.ValueDataBuffer);

                    CERegistryValueCollection values = (CurrentTreeView.SelectedNode.Tag as NodeInfo).Values;
                    // Matches by exact, case-sensitive name and replaces only the first match.
                    for (int i = 0; i < values.Count; i++)
                    {
                        if (newRegVal.Name == values[i].Name)
                        {
                            values[i] = newRegVal;
                            break;
                        }
                    }

                    lvi.Tag = newRegVal;

                    (CurrentTreeView.SelectedNode.Tag as NodeInfo).Values = values;
                }
            }
        }

        /// <summary>
        /// Setting ListViewItemSorter makes the list sort at once; CurrentColumnSort is the
        /// direction ListViewEx reports for the clicked column.
        /// </summary>
        private void lvexValues_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            ListViewItemComparer comparer = new ListViewItemComparer(
                e.Column, ComparerType.StringCaseInsensitive, lvexValues.CurrentColumnSort);
            this.lvexValues.ListViewItemSorter = comparer;
        }

        /// <summary>
        /// F5 re-reads values only (refreshKey false). Delete asks for confirmation through
        /// DeleteValues. F2 starts a rename only with exactly one item selected. Both skip the
        /// "(Default)" entry.
        /// </summary>
        private void lvexValues_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.F5:
                    this.RefreshRegistryKey(this.CurrentTreeView.SelectedNode, false, true);
                    break;
                case Keys.Delete:
                    // Only the first selected item's text is checked against "(Default)".
                    if (this.lvexValues.SelectedItems.Count > 0 && this.lvexValues.SelectedItems[0].Text != "(Default)")
                        this.DeleteValues(true);
                    break;
                case Keys.F2:
                    if (this.lvexValues.SelectedItems.Count == 1 && this.lvexValues.SelectedItems[0].Text != "(Default)")
                        this.lvexValues.SelectedItems[0].BeginEdit();
                    break;
            }
        }

        /// <summary>
        /// Builds the value menu on right-click. There is no menu without a selected key or with
        /// the device root selected. Delete and Rename need an item under the pointer, and Refresh
        /// needs a non-empty list. The default value can never be deleted or renamed.
        /// </summary>
        private void lvexValues_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (this.CurrentTreeView.SelectedNode == null || this.CurrentTreeView.SelectedNode.Parent == null)
                {
                    this.lvexValues.ContextMenu = null;
                    return;
                }
                else
                    this.lvexValues.ContextMenu = this.cmnuValues;

                bool itemsListHasNoItems = this.lvexValues.Items.Count == 0;
                ListViewItem item = this.lvexValues.GetItemAt(e.X, e.Y);

                // GetItemAt returns null for a click on empty space below the items, which
                // disables Delete and Rename even when items exist.
                if (itemsListHasNoItems || item == null)
                {
                    this.cmnuDeleteValue.Enabled = false;
                    this.cmnuRenameValue.Enabled = false;
                }
                else
                {
                    this.cmnuDeleteValue.Enabled = true;
                    this.cmnuRenameValue.Enabled = true;
                }

                //check if we should enable refresh
                if (itemsListHasNoItems)
                    this.cmnuRefreshValues.Enabled = false;
                else
                    this.cmnuRefreshValues.Enabled = true;

                // Checked last so it overrides the enabling above for the default entry.
                if (item != null)
                {
                    if (((CERegistryValue)item.Tag).Name == "(Default)")
                    {
                        this.cmnuRenameValue.Enabled = false;
                        this.cmnuDeleteValue.Enabled = false;
                    }
                }



            }
        }

        /// <summary>
        /// The connect button toggles the connection; Refresh re-reads subkeys and values of the
        /// selected node.
        /// </summary>
        private void toolBarMainWindow_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            if (e.Button == this.tbbConnect)
            {
                if (rapi.Connected)
                    rapi.Disconnect();
                else
                    this.Connect();
            }
            else if (e.Button == this.tbbRefresh)
            {
                this.RefreshRegistryKey(this.CurrentTreeView.SelectedNode, true, true);
            }
        }

        /// <summary>
        /// Commits a value rename. A null label (no change) does nothing, and an empty label
        /// cancels the edit.
        /// </summary>
        private void lvexValues_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
        {
            if (e.Label != null && e.Label.Length == 0)
            {
                e.CancelEdit = true;
                return;
            }

            try
            {
                NodeInfo nodeInfo = GetCurrentNodeInfo();
                // e.Item is the index of the edited row; its tag carries the value's old name,
                // type and data.
                CERegistryValue value = (CERegistryValue)this.lvexValues.Items[e.Item].Tag;
                string newValueName = e.Label;
                // Nothing is written when there is no key or the name did not change.
                if (nodeInfo != null && newValueName != null && value.Name != newValueName)
                {
                    // A rename is done as a delete followed by a write under the new name, with no
                    // confirmation prompt. If the delete fails, the edit is cancelled and the old
                    // name is kept; if the write fails, the old value is written back.
                    if (DeleteValues(false) == true)
                    {
                        // The new name gets the same type and data as the deleted value.
                        using (CERegistryKey key = CERegistryKey.GetKeyFromFullName(nodeInfo.KeyInfo.FullName))
                        {
                            try
                            {
                                key.SetValue(newValueName, value.Type, value.Data);
                            }
                            catch
                            {
                                // On failure the value is written back under its old name, and the
                                // rethrow reaches the outer catch, which shows the error and
                                // cancels the edit.
                                key.SetValue(value.Name, value.Type, value.Data);
                                throw;
                            }
                            //change the collection value name
                            nodeInfo.Values[value.Name].Name = newValueName;
                        }
                    }
                    else
                        e.CancelEdit = true;
                }


            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message, "Error renaming value", MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.CancelEdit = true;
            }
        }

        /// <summary>
        /// Blocks renaming the unnamed default entry, identified by its display text.
        /// </summary>
        private void lvexValues_BeforeLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
        {
            if (this.lvexValues.Items[e.Item].Text == "(Default)")
                e.CancelEdit = true;
        }

        /// <summary>
        /// Adds the selected key to favorites. It needs a non-root node with a NodeInfo that
        /// MyNodes does not already contain. The favorites tree gets a clone, and the settings get
        /// the original object.
        /// </summary>
        private void cmnuAddToMyKeys_Click(object sender, System.EventArgs e)
        {
            TreeNode currentNode = this.CurrentTreeView.SelectedNode;
            NodeInfo nodeInfo = GetCurrentNodeInfo();
            bool isRootNode = currentNode.Parent == null;

            if (!isRootNode)
            {
                if (nodeInfo != null)
                {
                    if (!this.appSettings.MyNodes.Contains(nodeInfo))
                    {
                        TreeNode newNode = new TreeNode(currentNode.Text);
                        // SubKeys is null on the clone, so the favorite's first selection or
                        // expansion queries the device.
                        NodeInfo newInfo = (NodeInfo)nodeInfo.Clone();
                        newInfo.SubKeys = null; //we don't need the subkeys
                        newNode.Tag = newInfo;
                        this.tvexFavorites.Nodes[0].Nodes.Add(newNode);

                        /* HACK: Add the actual nodeInfo to the list. This is because we want to save
                         * the values as well for each node so when the app saves the data it is current.
                         * I don't want to create a deep clone with just the values, so we drop the 
                         * subnodes of the new clone.
                         */
                        appSettings.MyNodes.Add(nodeInfo);
                        // Saved immediately instead of waiting for MainWindow_Closing.
                        AppSettings.Save(appSettings);
                    }
                }
            }
        }

        /// <summary>
        /// Removes a favorite from MyNodes, from the tree and from the saved settings.
        /// </summary>
        private void cmnuRemoveFromMyKeys_Click(object sender, System.EventArgs e)
        {
            TreeNode currentNode = this.tvexFavorites.SelectedNode;
            NodeInfo nodeInfo = currentNode.Tag as NodeInfo;
            bool isRootNode = currentNode.Parent == null;

            if (!isRootNode)
            {
                // Nodes loaded in MainWindow_Load hold the same instances as MyNodes; nodes added
                // this session hold clones, so matching them depends on NodeInfo's equality.
                if (this.appSettings.MyNodes.Contains(nodeInfo))
                {
                    if (currentNode.Parent == this.tvexFavorites.Nodes[0])
                    {
                        appSettings.MyNodes.Remove(nodeInfo);
                        currentNode.Remove();
                        AppSettings.Save(appSettings);
                    }
                }
            }
        }

        /// <summary>
        /// Asks for a target file, defaulting to the key's name plus ".reg", then hands the key's
        /// full name, the file and the settings to ExportDialog, which does the export.
        /// </summary>
        private void cmnuExport_Click(object sender, System.EventArgs e)
        {
            NodeInfo nodeInfo = GetCurrentNodeInfo();
            if (nodeInfo != null)
            {
                SaveFileDialog dialog = new SaveFileDialog();
                // For example a key named Software suggests "Software.reg".
                dialog.FileName = nodeInfo.KeyInfo.Name + ".reg";
                dialog.Filter = "Registry Files (*.reg)|*.reg|All files (*.*)|*.*";
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    ExportDialog exportDlg = new SelraRio.MobileRegistryEditor.Dialogs.ExportDialog(nodeInfo.KeyInfo.FullName, dialog.FileName, this.appSettings);
                    exportDlg.ShowDialog();
                }
            }
        }

        private void cmnuDeleteValue_Click(object sender, System.EventArgs e)
        {
            DeleteValues(true);
        }

        private void cmnuRefresh_Click(object sender, System.EventArgs e)
        {
            this.RefreshRegistryKey(this.CurrentTreeView.SelectedNode, true, true);
        }

        private void cmnuRefreshValues_Click(object sender, System.EventArgs e)
        {
            this.RefreshRegistryKey(this.CurrentTreeView.SelectedNode, false, true);
        }

        /// <summary>
        /// Starts creating a subkey of the selected key; the root has no NodeInfo, so nothing
        /// happens there.
        /// </summary>
        private void cmnuRegistryKey_Click(object sender, System.EventArgs e)
        {
            NodeInfo nodeInfo = GetCurrentNodeInfo();
            if (nodeInfo != null)
            {
                CreateKey(nodeInfo.KeyInfo.FullName);
            }
        }

        private void cmnuStringValue_Click(object sender, System.EventArgs e)
        {
            CreateValue(ValType.String);
        }

        private void cmnuBinaryValue_Click(object sender, System.EventArgs e)
        {
            CreateValue(ValType.Binary);
        }

        private void cmnuDwordValue_Click(object sender, System.EventArgs e)
        {
            CreateValue(ValType.DWord);
        }

        private void cmnuMultiStringValue_Click(object sender, System.EventArgs e)
        {
            CreateValue(ValType.MultiString);
        }

        private void cmnuExpandedStringValue_Click(object sender, System.EventArgs e)
        {
            CreateValue(ValType.ExpandString);
        }

        private void cmnuDeleteKey_Click(object sender, System.EventArgs e)
        {
            DeleteKey();
        }

        /// <summary>
        /// Backslashes at either end are trimmed, a form that CleanupKeyName in GotoKey accepts
        /// back from the clipboard.
        /// </summary>
        private void cmnuCopyKeyName_Click(object sender, System.EventArgs e)
        {
            NodeInfo nodeInfo = GetCurrentNodeInfo();
            if (nodeInfo != null)
            {
                string fullKeyName = nodeInfo.KeyInfo.FullName;
                Clipboard.SetDataObject(fullKeyName.Trim('\\'));
            }
        }

        /// <summary>
        /// Only starts the label edit; lvexValues_AfterLabelEdit does the write.
        /// </summary>
        private void cmnuRenameValue_Click(object sender, System.EventArgs e)
        {
            if (this.lvexValues.SelectedItems.Count == 1)
            {
                this.lvexValues.SelectedItems[0].BeginEdit();
            }
        }

        private void menuGoto_Click(object sender, System.EventArgs e)
        {
            GotoKey();
        }

        /// <summary>
        /// When connected, the connection is closed before the restart dialog runs and reopened
        /// after it. Connect may show the connection dialog at that point. When not connected, only
        /// the dialog runs.
        /// </summary>
        private void mnuRestartActiveSync_Click(object sender, System.EventArgs e)
        {
            if (this.rapi.Connected)
            {
                this.rapi.Disconnect();

                //disconnect, restart, and reconnect
                RestartActiveSyncDialog rasDlg = new RestartActiveSyncDialog(20, 4);
                rasDlg.ShowDialog();
                Connect();
            }
            else
            {
                RestartActiveSyncDialog rasDlg = new RestartActiveSyncDialog(20, 4);
                rasDlg.ShowDialog();
            }
        }

        /// <summary>
        /// Import needs both a chosen file and a working connection. It then runs the importer and
        /// re-reads the selected node.
        /// </summary>
        private void mnuImport_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "Registry Files (*.reg)|*.reg|All files (*.*)|*.*";
            if (dialog.ShowDialog() == DialogResult.OK && this.Connect())
            {
                CERegistryKeyImporter importer = new CERegistryKeyImporter(dialog.FileName);
                // Each import error the importer reports shows its own message box.
                importer.ErrorFound += new EventHandler<ImportErrorEventArgs>(this.importer_ErrorFound);
                importer.Import();
                // A root selection is accepted here; RefreshRegistryKey only clears the list for
                // it.
                if (this.CurrentTreeView.SelectedNode != null)
                    this.RefreshRegistryKey(this.CurrentTreeView.SelectedNode, true, true);
            }
        }

        private void importer_ErrorFound(object sender, ImportErrorEventArgs e)
        {
            MessageBox.Show(this, e.ErrorMessage, "Error Importing File", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void mnuExit_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Closes the connection and saves settings, including favorites with any values cached on
        /// them.
        /// </summary>
        private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.rapi.Disconnect();

            if (!this.pnlLeft.IsDisposed)
            {
                // Same range test as the constructor, so a width of 0 or one as wide as the form
                // is saved as 200.
                if(this.pnlLeft.Width < base.Width && this.pnlLeft.Width > 0)
                    this.appSettings.TreeViewWidth = this.pnlLeft.Width;
                else
                    this.appSettings.TreeViewWidth = 200;
            }

            // Saved even when the panel was already disposed, keeping the previous width.
            AppSettings.Save(this.appSettings);
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Sets the root node icons based on the device type
        /// </summary>
        private void SetTreeViewImageIcons()
        {
            // Phones get image 3 of ilTreeView and everything else image 0, for both roots,
            // overriding the designer's image 2.
            int deviceSpecificImageIndex = 0;

            DeviceType deviceType = Common.GetDeviceType();
            if (deviceType == DeviceType.Phone)
            {
                deviceSpecificImageIndex = 3;
            }

            this.tvRegistry.Nodes[0].ImageIndex = deviceSpecificImageIndex;
            this.tvRegistry.Nodes[0].SelectedImageIndex = deviceSpecificImageIndex;
            this.tvexFavorites.Nodes[0].ImageIndex = deviceSpecificImageIndex;
            this.tvexFavorites.Nodes[0].SelectedImageIndex = deviceSpecificImageIndex;
        }

        /// <summary>
        /// Handles the event of pressing the Go to key
        /// </summary>
        private void GotoKey()
        {
            // Offers clipboard text as a starting key and then walks the registry tree to the
            // entered key. Each path segment is expanded in turn; any exception is shown with the
            // "GotoError_Unhandled" text.
            try
            {
                GotoDialog dlg = new SelraRio.MobileRegistryEditor.Dialogs.GotoDialog();

                IDataObject obj = Clipboard.GetDataObject();
                if (obj != null && obj.GetDataPresent(typeof(string)))
                {
                    string clipboardText = obj.GetData(DataFormats.Text).ToString();

                    // Only cleaned for this check; the dialog is prefilled with the raw clipboard
                    // text.
                    string fullClipboardKeyName = CleanupKeyName(clipboardText);
                    string[] arrFullClipboardKeyName = fullClipboardKeyName.Split('\\');
                    string rootKeyName = arrFullClipboardKeyName[0];

                    // Clipboard text whose first segment is not a hive name is not offered.
                    if (CERegistryKey.IsBaseKey(rootKeyName))
                    {
                        dlg.KeyName = clipboardText;
                    }
                }

                DialogResult result = dlg.ShowDialog();

                // Example: "[HKEY_LOCAL_MACHINE\Software\Apps]" cleans to
                // "HKEY_LOCAL_MACHINE\Software\Apps" and splits into three segments: the hive,
                // then "Software" and "Apps".
                if (result == DialogResult.OK && dlg.KeyName.Length > 0)
                {
                    string fullKeyName = CleanupKeyName(dlg.KeyName);
                    string[] arrfullKeyName = fullKeyName.Split('\\');
                    string rootKeyName = arrfullKeyName[0];

                    if (CERegistryKey.IsBaseKey(rootKeyName))
                    {
                        // Switches to the registry tab first so CurrentTreeView and the nodes
                        // selected here belong to the same tree.
                        this.tcRegistry.SelectedIndex = 0;
                        TreeNode rootNode = GetNodeByName(this.tvRegistry.Nodes[0], CERegistryKey.GetBaseKey(rootKeyName).Name);
                        // Selecting fires BeforeSelect, which connects if needed.
                        this.tvRegistry.SelectedNode = rootNode;
                        rootNode.Expand();

                        // Segment 0 is the hive, so the walk starts at 1.
                        for (int i = 1; i < arrfullKeyName.Length; i++)
                        {
                            // The previous Expand fired BeforeExpand, which replaced the "temp"
                            // placeholder with real subkeys, so this case-insensitive lookup sees
                            // them.
                            TreeNode subKeyNode = GetNodeByName(this.tvRegistry.SelectedNode, arrfullKeyName[i]);
                            if (subKeyNode == null)
                            {
                                string errorMessage = AppSettings.GetString("GotoError_KeyNotFound") + " " + arrfullKeyName[i];
                                MessageBox.Show(this, errorMessage, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                // The walk stops at the first missing segment, leaving the deepest
                                // key found selected.
                                return;
                            }
                            else
                            {
                                this.tvRegistry.SelectedNode = subKeyNode;
                                subKeyNode.Expand();
                            }
                        }

                    }
                }
            }
            catch (Exception exc)
            {
                string errorMessage = AppSettings.GetString("GotoError_Unhandled") + " " + exc.Message;
                MessageBox.Show(this, errorMessage, "Error", MessageBoxButtons.OK);
            }

        }

        /// <summary>
        /// Creates a new key with the LabelEdit enabled
        /// </summary>
        /// <param name="keyPathAndName">Registry path i.e. HKEY_LOCAL_MACHINE</param>
        private void CreateKey(string keyPathAndName)
        {
            // Picks the first free "New Key #n" name among the selected key's children,
            // case-insensitively. Example: with "New Key #1" and "New Key #2" present, it yields
            // "New Key #3". It then adds that node and starts a label edit;
            // tvRegistry_AfterLabelEdit creates the key.
            int i = 1;
            string newKeyName = "New Key #" + i.ToString();

            TreeNode parentNode = this.CurrentTreeView.SelectedNode;
            // Expanding first loads the children, so the uniqueness check sees them.
            parentNode.Expand();
            while (GetNodeByName(this.CurrentTreeView.SelectedNode, newKeyName) != null)
            {
                i++;
                newKeyName = "New Key #" + i.ToString();
            }

            TreeNode node = new TreeNode(newKeyName);
            parentNode.Nodes.Add(node);
            // A parent with no children could not be expanded before, and expanding it now could
            // run a query. query_QueryFinished clears the parent's nodes, which would drop the new
            // unsaved node, so the handler is unhooked for this expand.
            if (parentNode.Nodes.Count == 1)
            {
                // expand the parent without querying the registry
                this.CurrentTreeView.BeforeExpand -= new TreeViewCancelEventHandler(this.tvRegistry_BeforeExpand);
                parentNode.Expand();
                this.CurrentTreeView.BeforeExpand += new TreeViewCancelEventHandler(this.tvRegistry_BeforeExpand);
            }

            // LabelEdit is switched off again at the end of tvRegistry_AfterLabelEdit.
            this.CurrentTreeView.LabelEdit = true;
            node.BeginEdit();
        }

        /// <summary>
        /// Creates the new registry value
        /// </summary>
        /// <param name="valueType"></param>
        private void CreateValue(ValType valueType)
        {
            // Shows the dialog for the requested type; String and ExpandString share
            // EditStringDialog, and any other type falls back to the binary editor.
            NodeInfo nodeInfo = GetCurrentNodeInfo();
            if (nodeInfo != null)
            {
                EditValueDialog dlg;
                switch (valueType)
                {
                    case ValType.String:
                        dlg = new EditStringDialog(nodeInfo.KeyInfo.FullName, valueType);
                        break;
                    case ValType.ExpandString:
                        dlg = new EditStringDialog(nodeInfo.KeyInfo.FullName, valueType);
                        break;
                    case ValType.MultiString:
                        dlg = new EditMultiStringDialog(nodeInfo.KeyInfo.FullName, valueType);
                        break;
                    case ValType.Binary:
                        dlg = new EditBinaryDialog(nodeInfo.KeyInfo.FullName, valueType);
                        break;
                    case ValType.DWord:
                        dlg = new EditDWordDialog(nodeInfo.KeyInfo.FullName, valueType);
                        break;
                    default:
                        dlg = new EditBinaryDialog(nodeInfo.KeyInfo.FullName, valueType);
                        break;
                }

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    CERegistryValue matchingValue = null;
                    foreach (CERegistryValue tmpValue in nodeInfo.Values)
                    {
                        //ignore case b/c the registry thinks they are the same
                        if (tmpValue.Name.ToLower() == dlg.ValueName.ToLower())
                        {
                            matchingValue = tmpValue;
                            break;
                        }
                    }

                    // When a value with that name already exists, the list is re-read rather than
                    // a second row added.
                    if (matchingValue != null)
                        this.RefreshRegistryKey(this.CurrentTreeView.SelectedNode, false, true);
                    else
                    {
                        // Otherwise the new value is added to the cache and the list, and Sort
                        // applies the current ListViewItemSorter to place it.
                        CERegistryValue value = new CERegistryValue(dlg.ValueFullName, dlg.ValueName, dlg.ValType, dlg.ValueData, dlg.ValueDataBuffer);
                        nodeInfo.Values.Add(value);
                        this.CurrentTreeView.SelectedNode.Tag = nodeInfo;
                        this.lvexValues.Items.Add(Common.CreateListViewItem(value));
                        this.lvexValues.Sort();
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the current registry key
        /// </summary>
        /// <returns></returns>
        private bool DeleteKey()
        {
            // Deletes the selected key and its subkeys after a Yes confirmation. It then prunes
            // the parent's cached SubKeys, removes the node and clears the list. Returns true only
            // when the delete succeeded.
            NodeInfo nodeInfo = GetCurrentNodeInfo();
            // Hive roots cannot be deleted, as the context menu's disabled Delete shows.
            if (nodeInfo == null || CERegistryKey.IsBaseKey(nodeInfo.KeyInfo.FullName))
                return false;

            DialogResult result = MessageBox.Show(this, "Are you sure you want to delete this key and all of its subkeys?",
                "Confirm key delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                this.CommandRunning = true;
                try
                {
                    // The key is deleted through its hive key with the path below the hive.
                    string keyPath = CERegistryKey.GetKeyPath(nodeInfo.KeyInfo.FullName);
                    CERegistryKey key = CERegistryKey.GetBaseKey(nodeInfo.KeyInfo.FullName);

                    key.DeleteSubKey(keyPath);

                    // The parent's cached SubKeys lose this key, so a later expand without
                    // overWrite does not rebuild it.
                    NodeInfo nodeInfoOfParent = this.CurrentTreeView.SelectedNode.Parent.Tag as NodeInfo;
                    ArrayList updatedSubKeys = new ArrayList();
                    if (nodeInfoOfParent != null)
                    {
                        foreach (RegistryKeyInfo subKeyInfo in nodeInfoOfParent.SubKeys)
                        {
                            if (subKeyInfo.FullName != nodeInfo.KeyInfo.FullName)
                            {
                                updatedSubKeys.Add(subKeyInfo);
                            }
                        }
                        nodeInfoOfParent.SubKeys = (RegistryKeyInfo[])(updatedSubKeys.ToArray(typeof(RegistryKeyInfo)));
                        this.CurrentTreeView.SelectedNode.Parent.Tag = nodeInfoOfParent;
                    }

                    this.CurrentTreeView.SelectedNode.Remove();
                    this.lvexValues.Items.Clear();

                    // Removed from MyNodes in memory only; it is saved with the other settings in
                    // MainWindow_Closing.
                    if (this.CurrentTreeView == this.tvexFavorites)
                        this.appSettings.MyNodes.Remove(nodeInfo);

                    // CommandRunning is reset on both the success and the failure path.
                    this.CommandRunning = false;
                    return true;
                }
                catch (Exception exc)
                {
                    this.CommandRunning = false;
                    MessageBox.Show(this, exc.Message, "Error deleting key", MessageBoxButtons.OK);
                }
            }

            return false;
        }

        /// <summary>
        /// Deletes a value in the registry
        /// </summary>
        /// <param name="showConfirmDialog">If true, will display confirmation dialog.</param>
        /// <returns></returns>
        private bool DeleteValues(bool showConfirmDialog)
        {
            // Deletes every selected value. With no selection it returns false without a prompt.
            // The prompt is singular for one item and plural for more.
            string currentValueName = "";

            string promptMessage = null;
            if (this.lvexValues.SelectedItems.Count == 1)
                promptMessage = "Are you sure you want to delete this value?";
            else if (this.lvexValues.SelectedItems.Count > 1)
                promptMessage = "Are you sure you want to delete these values?";

            if (promptMessage == null)
                return false;

            DialogResult result;
            // lvexValues_AfterLabelEdit passes false: no prompt and no refresh, so the renamed row
            // stays in the list.
            if (showConfirmDialog)
                result = MessageBox.Show(this, promptMessage, "Confirm value delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            else
                result = DialogResult.Yes;


            if (result == DialogResult.Yes)
            {
                try
                {
                    foreach (ListViewItem lvi in this.lvexValues.SelectedItems)
                    {
                        // An error names the value being deleted; values deleted before it stay
                        // deleted.
                        currentValueName = lvi.Text;
                        CERegistryValue value = lvi.Tag as CERegistryValue;
                        // Rows whose tag is not a CERegistryValue are skipped; each value is
                        // deleted from the key in its own KeyPath.
                        if (value != null)
                        {
                            using (CERegistryKey key = CERegistryKey.GetKeyFromFullName(value.KeyPath))
                                key.DeleteValue(value.Name);
                        }
                    }

                    // After a confirmed delete the values are re-read, so the list and cache drop
                    // the deleted rows.
                    if (showConfirmDialog)
                        this.RefreshRegistryKey(this.CurrentTreeView.SelectedNode, false, true);
                    return true;
                }
                catch (Exception exc)
                {
                    string errorMessage = string.Format("Cannot delete value {0}. {1}", currentValueName, exc.Message);
                    MessageBox.Show(this, errorMessage, "Error deleting value", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            return false;
        }

        /// <summary>
        /// Searches a treeview node's child nodes to find a child node with the specified name.
        /// </summary>
        /// <param name="parentNode">The treenode that whose child nodes will be searched.</param>
        /// <param name="nodeName">The name of a child node.</param>
        /// <returns>If found, a TreeViewNode with the name; otherwise null.</returns>
        private TreeNode GetNodeByName(TreeNode parentNode, string nodeName)
        {
            // Searches only direct children, ignoring case, and returns the first match or null.
            foreach (TreeNode node in parentNode.Nodes)
            {
                if (String.Compare(node.Text, nodeName, true) == 0)
                {
                    return node;
                }
            }

            return null;
        }

        /// <summary>
        /// Retrieves the nodeinfo from the tag of the current node. The tag contains info regarding the 
        /// registry key. 
        /// </summary>
        /// <returns></returns>
        private NodeInfo GetCurrentNodeInfo()
        {
            // Returns null with nothing selected, with a root selected, or when the tag is not a
            // NodeInfo, as on a "temp" placeholder or a new key before it is committed.
            if (CurrentTreeView.SelectedNode != null)
            {
                TreeNode currentNode = this.CurrentTreeView.SelectedNode;
                bool isRootNode = currentNode.Parent == null;

                if (!isRootNode)
                {
                    return currentNode.Tag as NodeInfo;
                }
            }

            return null;
        }

        /// <summary>
        /// Refresh keys and values.
        /// </summary>
        /// <param name="currentNode">Root key to refresh.</param>
        /// <param name="refreshKey">Setting to true refreshes the entire registry key and any changes to the keys.</param>
        /// <param name="refreshValues">Setting to true refreshes the registry values in the listview.</param>
        private void RefreshRegistryKey(TreeNode currentNode, bool refreshKey, bool refreshValues)
        {
            // Re-reads subkeys (refreshKey), values (refreshValues) or both for a node. Values are
            // read only when the subkey query succeeded or was not asked for. Roots only clear the
            // list. A null node ends in the catch's message box.
            this.CommandRunning = true;
            try
            {
                this.lvexValues.Items.Clear();
                // Lets the cleared list repaint before the device is queried.
                System.Windows.Forms.Application.DoEvents();
                bool isRootNode = currentNode.Parent == null;
                NodeInfo nodeInfo = currentNode.Tag as NodeInfo;

                if (!isRootNode)
                {
                    bool bSubkeySuccess = true;
                    if (refreshKey)
                    {
                        bSubkeySuccess = CreateRegistryQuery(currentNode, true);
                    }

                    if (refreshValues)
                    {
                        if (bSubkeySuccess)
                        {
                            CreateRegistryValueQuery(nodeInfo, true);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, exc.Message, "Error Refreshing Key", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Reached after the catch as well, so the busy state always ends.
            this.CommandRunning = false;
        }

        /// <summary>
        /// Used by the treeview to populate the subkeys
        /// </summary>
        /// <param name="currentNode">Parent node to add subkeys </param>
        /// <param name="overWrite">If true, will ignore the current subkeys of the node and create a new query.</param>
        /// <returns></returns>
        private bool CreateRegistryQuery(TreeNode currentNode, bool overWrite)
        {
            // Returns false for a root, for a closing or disposed form, or when Connect fails.
            // Connect may show the connection dialog.
            bool isRootNode = currentNode.Parent == null;

            if (!isRootNode && !this.Disposing && !this.IsDisposed && this.Connect())
            {
                NodeInfo nodeInfo = (NodeInfo)currentNode.Tag;
                bool bSubkeyQueryCreated = true;

                // With SubKeys already cached and overWrite false, no query runs and true is
                // returned, keeping the existing child nodes.
                if (nodeInfo.SubKeys == null || overWrite)
                {
                    // The node is passed as the query's state object and comes back as
                    // e.StateObject in query_QueryFinished, which fills it.
                    CERegistryKeyQuery query = new CERegistryKeyQuery(nodeInfo.KeyInfo.FullName, currentNode);
                    query.QueryStarted += new RegistryKeyQueryStartedEventHandler(this.query_QueryStarted);
                    query.FoundRegistryKey += new FoundRegistryKeyEventHandler(this.query_FoundRegistryKey);
                    query.QueryFinished += new RegistryKeyQueryFinishedEventHandler(this.query_QueryFinished);
                    query.ExceptionOccurred += new ExceptionOccurredEventHandler(this.query_ExceptionOccurred);
                    bSubkeyQueryCreated = query.Start();
                }

                return bSubkeyQueryCreated;
            }
            return false;
        }

        /// <summary>
        /// Used by the listview to populate the registry values
        /// </summary>
        /// <param name="nodeInfo">The current node info</param>
        /// <param name="overWrite">If true, will ignore current values if populated</param>
        private void CreateRegistryValueQuery(NodeInfo nodeInfo, bool overWrite)
        {
            // With values cached and overWrite false, the list is rebuilt from the cache without
            // touching the device.
            if (nodeInfo.Values == null || overWrite)
            {
                using (CERegistryKey key = CERegistryKey.GetKeyFromFullName(nodeInfo.KeyInfo.FullName))
                {
                    CERegistryValueCollection values = new CERegistryValueCollection();

                    // GetValue(null) reads the unnamed default value, always added first, so the
                    // list always has a "(Default)" row.
                    CERegistryValue registryValue = key.GetValue(null);
                    this.lvexValues.Items.Add(Common.CreateListViewItem(registryValue));
                    values.Add(registryValue);

                    foreach (string valueName in key.GetValueNames())
                    {
                        if (valueName != "Default")
                        {
                            CERegistryValue value = key.GetValue(valueName);
                            values.Add(value);
                            this.lvexValues.Items.Add(Common.CreateListViewItem(value));
                            // Pumps messages after each value so long value lists keep the window
                            // responsive.
                            System.Windows.Forms.Application.DoEvents();
                        }
                    }

                    // The sorted collection replaces the cache; the list's order comes from its
                    // own ListViewItemSorter instead.
                    values.Sort();
                    nodeInfo.Values = values;
                }
            }
            else
            {
                foreach (CERegistryValue value in nodeInfo.Values)
                {
                    this.lvexValues.Items.Add(Common.CreateListViewItem(value));
                }
            }
        }

        //events to handle subkeyquery (retrieving subkeys)
        private void query_QueryStarted(object sender, RegistryKeyQueryStartedEventArgs e)
        {
            // The bar runs from 0 to the queried key's SubKeyCount, and each found key steps it by
            // 1 (Step is 1 in the designer). For example 40 subkeys fill it after 40 keys.
            this.CommandRunning = true;
            this.progressBar.Value = 0;
            this.progressBar.Maximum = e.KeyInfo.SubKeyCount;
        }

        /// <summary>
        /// If the form was closed during an earlier DoEvents, the query is stopped instead of
        /// touching disposed controls.
        /// </summary>
        private void query_FoundRegistryKey(object sender, RegistryKeyInfo keyInfo)
        {
            if (this.IsDisposed)
            {
                ((CERegistryKeyQuery)sender).Stop();
                return;
            }
            this.progressBar.PerformStep();
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Clears the parent's children, including the "temp" placeholder, caches the found list in
        /// SubKeys, builds the new nodes and ends the busy state. A non-null SubKeys marks the key
        /// as loaded for CreateRegistryQuery.
        /// </summary>
        private void query_QueryFinished(object sender, RegistryKeyQueryFinishedEventArgs e)
        {
            TreeNode parentNode = (TreeNode)e.StateObject;
            parentNode.Nodes.Clear();

            NodeInfo nodeInfo = (NodeInfo)parentNode.Tag;
            nodeInfo.SubKeys = e.SubKeyInfoList;

            this.CreateSubKeyNodes(parentNode, e.SubKeyInfoList);

            this.CommandRunning = false;
        }

        /// <summary>
        /// Errors are shown only while the form still exists.
        /// </summary>
        private void query_ExceptionOccurred(object sender, System.Exception ex)
        {
            if (!this.IsDisposed)
            {
                MessageBox.Show(this, ex.Message, "Error querying key", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Creates the TreeNodes (subkeys found in the registry) that show up inthe treeview
        /// </summary>
        /// <param name="currentNode"></param>
        /// <param name="subKeyInfoList"></param>
        private void CreateSubKeyNodes(TreeNode currentNode, RegistryKeyInfo[] subKeyInfoList)
        {
            // Each subkey gets a new NodeInfo holding only its KeyInfo, so values and subkeys load
            // on first use.
            this.tvRegistry.BeginUpdate();
            for (int i = 0; i < subKeyInfoList.Length; i++)
            {
                RegistryKeyInfo keyInfo = subKeyInfoList[i];
                NodeInfo nInfo = new NodeInfo();
                nInfo.KeyInfo = keyInfo;

                TreeNode node = new TreeNode(keyInfo.Name);
                node.Tag = nInfo;
                // Keys with subkeys get a "temp" child so the expand button shows and BeforeExpand
                // can load the real children.
                if (keyInfo.SubKeyCount != 0)
                {
                    node.Nodes.Add("temp");
                }

                currentNode.Nodes.Add(node);
            }
            this.tvRegistry.EndUpdate();
        }

        /// <summary>
        /// Attempts to connect to a device
        /// </summary>
        /// <returns></returns>
        private bool Connect()
        {
            // The dialog appears only when not connected. Abort means a timeout and un-pushes the
            // connect button, and OK pushes it. Other results change nothing. The result is the
            // actual connection state.
            if (!this.rapi.Connected)
            {
                ConnectionDialog dlg = new ConnectionDialog(this.rapi, 25);
                DialogResult result = dlg.ShowDialog();
                switch (result)
                {
                    case DialogResult.Abort:
                        string caption = "Connection Error";
                        string message = "Could not connect to the device. Timeout error occurred.";
                        MessageBox.Show(this, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        tbbConnect.Pushed = false;
                        break;
                    case DialogResult.OK:
                        tbbConnect.Pushed = true;
                        break;
                }
            }

            return this.rapi.Connected;
        }

        /// <summary>
        /// Sets the status bar messages using the NodeInfo object
        /// </summary>
        /// <param name="nodeInfo"></param>
        private void SetStatusBarMessage(NodeInfo nodeInfo)
        {
            // A null NodeInfo clears both panels. Otherwise the first panel gets the key's full
            // path and the second its counts, for example SubKeyCount 1 and ValueCount 1234 give
            // "1 sub key 1,234 values.".
            if (nodeInfo == null)
            {
                this.SetStatusBarMessage("", "");
                return;
            }

            // "###,##0" prints 0 as "0" and adds group separators; the singular word is used only
            // for a count of exactly 1.
            string message2 = string.Format("{0:###,##0} {1} {2:###,##0} {3}.",
                    nodeInfo.KeyInfo.SubKeyCount, nodeInfo.KeyInfo.SubKeyCount == 1 ? "sub key" : "sub keys",
                    nodeInfo.KeyInfo.ValueCount, nodeInfo.KeyInfo.ValueCount == 1 ? "value" : "values");

            this.SetStatusBarMessage(nodeInfo.KeyInfo.FullName.Trim('\\'), message2);
        }

        /// <summary>
        /// Sets the status bar messages as specified by the supplied strings.
        /// </summary>
        /// <param name="message1">Message in the first panel of the statusbar.</param>
        /// <param name="message2">Message in the third panel of the statusbar.</param>
        private void SetStatusBarMessage(string message1, string message2)
        {
            // statusPanel1 stretches to fill the bar and statusPanel2 sizes to its text.
            this.statusPanel1.Text = message1;
            this.statusPanel2.Text = message2;
        }

        /// <summary>
        /// Sets the status bar messages to the specified message. (Defaults second panel to empty)
        /// </summary>
        /// <param name="message1">Message in the first panel of the statusbar.</param>
        private void SetStatusBarMessage(string message1)
        {
            // Clears the second panel.
            this.SetStatusBarMessage(message1, "");
        }

        /// <summary>
        /// Cleans up the key name provided by the user (usually from using Go To...)
        /// </summary>
        /// <param name="fullName">The full name of the key</param>
        /// <returns>Cleaned up key name</returns>
        private string CleanupKeyName(string fullName)
        {
            // First strips whitespace and line breaks from both ends. Then it trims backslashes,
            // brackets, spaces, slashes and '>' from the ends, and turns any inner '>' or '/' into
            // a backslash. Example: "  [HKEY_CURRENT_USER/Software>Test]\r\n" becomes
            // "HKEY_CURRENT_USER\Software\Test".
            string trimmedFullName = Regex.Replace(fullName, @"^\s*\r?\n*\s*|\s*\r?\n*\s*$", "", RegexOptions.Singleline);

            fullName = trimmedFullName.Trim('\\', '[', ']', ' ', '/', '>');
            fullName = Regex.Replace(fullName, @">|/", @"\");
            return fullName;
        }
        #endregion      
        #region Tab Control Event Handlers

        /// <summary>
        /// Updates the status bar and value list for the newly visible tree's selected key. Only
        /// cached values are used, with no device query, so a key whose values were never loaded
        /// shows an empty list.
        /// </summary>
        private void tcRegistry_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            NodeInfo selectedNodeInfo = GetCurrentNodeInfo();
            SetStatusBarMessage(selectedNodeInfo);
            this.lvexValues.Items.Clear();

            //insert the derived items
            if (selectedNodeInfo != null && selectedNodeInfo.Values != null)
            {
                foreach (CERegistryValue value in selectedNodeInfo.Values)
                {
                    this.lvexValues.Items.Add(Common.CreateListViewItem(value));
                }
            }
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disconnects whether or not disposing is true; MainWindow_Closing has usually
            // disconnected already.
            this.rapi.Disconnect();
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainWindow));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuFile = new System.Windows.Forms.MenuItem();
			this.mnuImport = new System.Windows.Forms.MenuItem();
			this.mnuExit = new System.Windows.Forms.MenuItem();
			this.mnuEdit = new System.Windows.Forms.MenuItem();
			this.mnuNew = new System.Windows.Forms.MenuItem();
			this.mnuRegistryKey = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.mnuStringValue = new System.Windows.Forms.MenuItem();
			this.mnuBinaryValue = new System.Windows.Forms.MenuItem();
			this.mnuDwordValue = new System.Windows.Forms.MenuItem();
			this.mnuMultiStringValue = new System.Windows.Forms.MenuItem();
			this.mnuExpandedStringValue = new System.Windows.Forms.MenuItem();
			this.menuGoto = new System.Windows.Forms.MenuItem();
			this.mnuTools = new System.Windows.Forms.MenuItem();
			this.mnuRestartActiveSync = new System.Windows.Forms.MenuItem();
			this.toolBarMainWindow = new System.Windows.Forms.ToolBar();
			this.tbbConnect = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.tbbRefresh = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.ilToolBar = new System.Windows.Forms.ImageList(this.components);
			this.pnlMainWindowSpacer = new System.Windows.Forms.Panel();
			this.lvexValues = new SelraRio.Windows.Forms.ListViewEx();
			this.colName = new System.Windows.Forms.ColumnHeader();
			this.colDataType = new System.Windows.Forms.ColumnHeader();
			this.colData = new System.Windows.Forms.ColumnHeader();
			this.cmnuValues = new System.Windows.Forms.ContextMenu();
			this.cmnuRefreshValues = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.cmnuNew = new System.Windows.Forms.MenuItem();
			this.cmnuRegistryKey = new System.Windows.Forms.MenuItem();
			this.cmnuRegistryKeyLine = new System.Windows.Forms.MenuItem();
			this.cmnuStringValue = new System.Windows.Forms.MenuItem();
			this.cmnuBinaryValue = new System.Windows.Forms.MenuItem();
			this.cmnuDwordValue = new System.Windows.Forms.MenuItem();
			this.cmnuMultiStringValue = new System.Windows.Forms.MenuItem();
			this.cmnuExpandedStringValue = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.cmnuDeleteValue = new System.Windows.Forms.MenuItem();
			this.cmnuRenameValue = new System.Windows.Forms.MenuItem();
			this.ilListView = new System.Windows.Forms.ImageList(this.components);
			this.pnlRight = new System.Windows.Forms.Panel();
			this.pnlTop = new System.Windows.Forms.Panel();
			this.pnlBottom = new System.Windows.Forms.Panel();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.splitRegistryTree = new SelraRio.Windows.Forms.SplitterEx();
			this.pnlLeft = new System.Windows.Forms.Panel();
			this.tcRegistry = new System.Windows.Forms.TabControl();
			this.tpRegistry = new System.Windows.Forms.TabPage();
			this.tvRegistry = new SelraRio.Windows.Forms.TreeViewEx();
			this.cmnuRegistry = new System.Windows.Forms.ContextMenu();
			this.cmnuRefresh = new System.Windows.Forms.MenuItem();
			this.cmnuAddToMyKeys = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.cmnuDeleteKey = new System.Windows.Forms.MenuItem();
			this.cmnuExport = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.cmnuCopyKeyName = new System.Windows.Forms.MenuItem();
			this.ilTreeView = new System.Windows.Forms.ImageList(this.components);
			this.tpFavorites = new System.Windows.Forms.TabPage();
			this.tvexFavorites = new SelraRio.Windows.Forms.TreeViewEx();
			this.cmnuFavorites = new System.Windows.Forms.ContextMenu();
			this.cmnuRemoveFromMyKeys = new System.Windows.Forms.MenuItem();
			this.statusMainWindow = new System.Windows.Forms.StatusBar();
			this.statusPanel1 = new System.Windows.Forms.StatusBarPanel();
			this.statusPanel2 = new System.Windows.Forms.StatusBarPanel();
			this.pnlMainWindowSpacer.SuspendLayout();
			this.pnlBottom.SuspendLayout();
			this.pnlLeft.SuspendLayout();
			this.tcRegistry.SuspendLayout();
			this.tpRegistry.SuspendLayout();
			this.tpFavorites.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.statusPanel1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusPanel2)).BeginInit();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuFile,
																					  this.mnuEdit,
																					  this.mnuTools});
			// 
			// menuFile
			// 
			this.menuFile.Index = 0;
			this.menuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.mnuImport,
																					 this.mnuExit});
			this.menuFile.Text = "&File";
			// 
			// mnuImport
			// 
			this.mnuImport.Index = 0;
			this.mnuImport.Text = "&Import...";
			this.mnuImport.Click += new System.EventHandler(this.mnuImport_Click);
			// 
			// mnuExit
			// 
			this.mnuExit.Index = 1;
			this.mnuExit.Text = "E&xit";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// mnuEdit
			// 
			this.mnuEdit.Index = 1;
			this.mnuEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				   this.mnuNew,
																				   this.menuGoto});
			this.mnuEdit.Text = "Edit";
			this.mnuEdit.Visible = false;
			// 
			// mnuNew
			// 
			this.mnuNew.Index = 0;
			this.mnuNew.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				      this.mnuRegistryKey,
																				      this.menuItem9,
																				      this.mnuStringValue,
																				      this.mnuBinaryValue,
																				      this.mnuDwordValue,
																				      this.mnuMultiStringValue,
																				      this.mnuExpandedStringValue});
			this.mnuNew.Text = "New";
			// 
			// mnuRegistryKey
			// 
			this.mnuRegistryKey.Index = 0;
			this.mnuRegistryKey.Text = "Registry Key";
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 1;
			this.menuItem9.Text = "-";
			// 
			// mnuStringValue
			// 
			this.mnuStringValue.Index = 2;
			this.mnuStringValue.Text = "String Value";
			// 
			// mnuBinaryValue
			// 
			this.mnuBinaryValue.Index = 3;
			this.mnuBinaryValue.Text = "Binary Value";
			// 
			// mnuDwordValue
			// 
			this.mnuDwordValue.Index = 4;
			this.mnuDwordValue.Text = "DWORD Value";
			// 
			// mnuMultiStringValue
			// 
			this.mnuMultiStringValue.Index = 5;
			this.mnuMultiStringValue.Text = "Mutli-String Value";
			// 
			// mnuExpandedStringValue
			// 
			this.mnuExpandedStringValue.Index = 6;
			this.mnuExpandedStringValue.Text = "Expandable String Value";
			// 
			// menuGoto
			// 
			this.menuGoto.Index = 1;
			this.menuGoto.Shortcut = System.Windows.Forms.Shortcut.CtrlG;
			this.menuGoto.Text = "Go to key...";
			this.menuGoto.Click += new System.EventHandler(this.menuGoto_Click);
			// 
			// mnuTools
			// 
			this.mnuTools.Index = 2;
			this.mnuTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.mnuRestartActiveSync});
			this.mnuTools.Text = "Tools";
			// 
			// mnuRestartActiveSync
			// 
			this.mnuRestartActiveSync.Index = 0;
			this.mnuRestartActiveSync.Text = "&Restart ActiveSync";
			this.mnuRestartActiveSync.Click += new System.EventHandler(this.mnuRestartActiveSync_Click);
			// 
			// toolBarMainWindow
			// 
			this.toolBarMainWindow.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBarMainWindow.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																								 this.tbbConnect,
																								 this.toolBarButton1,
																								 this.tbbRefresh,
																								 this.toolBarButton2});
			this.toolBarMainWindow.DropDownArrows = true;
			this.toolBarMainWindow.ImageList = this.ilToolBar;
			this.toolBarMainWindow.Location = new System.Drawing.Point(0, 0);
			this.toolBarMainWindow.Name = "toolBarMainWindow";
			this.toolBarMainWindow.ShowToolTips = true;
			this.toolBarMainWindow.Size = new System.Drawing.Size(736, 28);
			this.toolBarMainWindow.TabIndex = 0;
			this.toolBarMainWindow.Visible = false;
			this.toolBarMainWindow.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarMainWindow_ButtonClick);
			// 
			// tbbConnect
			// 
			this.tbbConnect.ImageIndex = 0;
			this.tbbConnect.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.tbbConnect.ToolTipText = "Connect to Device";
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbbRefresh
			// 
			this.tbbRefresh.ImageIndex = 1;
			this.tbbRefresh.ToolTipText = "Refresh Current Key";
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Enabled = false;
			// 
			// ilToolBar
			// 
			this.ilToolBar.ImageSize = new System.Drawing.Size(16, 16);
			this.ilToolBar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilToolBar.ImageStream")));
			this.ilToolBar.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// pnlMainWindowSpacer
			// 
			this.pnlMainWindowSpacer.Controls.AddRange(new System.Windows.Forms.Control[] {
																							  this.lvexValues,
																							  this.pnlRight,
																							  this.pnlTop,
																							  this.pnlBottom,
																							  this.splitRegistryTree,
																							  this.pnlLeft});
			this.pnlMainWindowSpacer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlMainWindowSpacer.Location = new System.Drawing.Point(0, 28);
			this.pnlMainWindowSpacer.Name = "pnlMainWindowSpacer";
			this.pnlMainWindowSpacer.Size = new System.Drawing.Size(736, 341);
			this.pnlMainWindowSpacer.TabIndex = 1;
			// 
			// lvexValues
			// 
			this.lvexValues.AllowColumnReorder = true;
			this.lvexValues.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						 this.colName,
																						 this.colDataType,
																						 this.colData});
			this.lvexValues.ContextMenu = this.cmnuValues;
			this.lvexValues.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvexValues.LabelEdit = true;
			this.lvexValues.Location = new System.Drawing.Point(220, 3);
			this.lvexValues.Name = "lvexValues";
			this.lvexValues.ShowColumnSortGlyph = true;
			this.lvexValues.Size = new System.Drawing.Size(516, 318);
			this.lvexValues.SmallImageList = this.ilListView;
			this.lvexValues.TabIndex = 11;
			this.lvexValues.View = System.Windows.Forms.View.Details;
			this.lvexValues.BeforeLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.lvexValues_BeforeLabelEdit);
			this.lvexValues.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lvexValues_MouseDown);
			this.lvexValues.DoubleClick += new System.EventHandler(this.lvexValues_DoubleClick);
			this.lvexValues.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.lvexValues_AfterLabelEdit);
			this.lvexValues.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvexValues_ColumnClick);
			this.lvexValues.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lvexValues_KeyUp);
			// 
			// colName
			// 
			this.colName.Text = "Name";
			this.colName.Width = 142;
			// 
			// colDataType
			// 
			this.colDataType.Text = "Data Type";
			this.colDataType.Width = 80;
			// 
			// colData
			// 
			this.colData.Text = "Data";
			this.colData.Width = 268;
			// 
			// cmnuValues
			// 
			this.cmnuValues.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.cmnuRefreshValues,
																					   this.menuItem1,
																					   this.cmnuNew,
																					   this.menuItem4,
																					   this.cmnuDeleteValue,
																					   this.cmnuRenameValue});
			// 
			// cmnuRefreshValues
			// 
			this.cmnuRefreshValues.Index = 0;
			this.cmnuRefreshValues.MergeType = System.Windows.Forms.MenuMerge.Remove;
			this.cmnuRefreshValues.Text = "Refresh";
			this.cmnuRefreshValues.Click += new System.EventHandler(this.cmnuRefreshValues_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 1;
			this.menuItem1.Text = "-";
			// 
			// cmnuNew
			// 
			this.cmnuNew.Index = 2;
			this.cmnuNew.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.cmnuRegistryKey,
																					this.cmnuRegistryKeyLine,
																					this.cmnuStringValue,
																					this.cmnuBinaryValue,
																					this.cmnuDwordValue,
																					this.cmnuMultiStringValue,
																					this.cmnuExpandedStringValue});
			this.cmnuNew.Text = "New";
			// 
			// cmnuRegistryKey
			// 
			this.cmnuRegistryKey.Index = 0;
			this.cmnuRegistryKey.Text = "Registry Key";
			this.cmnuRegistryKey.Click += new System.EventHandler(this.cmnuRegistryKey_Click);
			// 
			// cmnuRegistryKeyLine
			// 
			this.cmnuRegistryKeyLine.Index = 1;
			this.cmnuRegistryKeyLine.Text = "-";
			// 
			// cmnuStringValue
			// 
			this.cmnuStringValue.Index = 2;
			this.cmnuStringValue.Text = "String Value";
			this.cmnuStringValue.Click += new System.EventHandler(this.cmnuStringValue_Click);
			// 
			// cmnuBinaryValue
			// 
			this.cmnuBinaryValue.Index = 3;
			this.cmnuBinaryValue.Text = "Binary Value";
			this.cmnuBinaryValue.Click += new System.EventHandler(this.cmnuBinaryValue_Click);
			// 
			// cmnuDwordValue
			// 
			this.cmnuDwordValue.Index = 4;
			this.cmnuDwordValue.Text = "DWORD Value";
			this.cmnuDwordValue.Click += new System.EventHandler(this.cmnuDwordValue_Click);
			// 
			// cmnuMultiStringValue
			// 
			this.cmnuMultiStringValue.Index = 5;
			this.cmnuMultiStringValue.Text = "Mutli-String Value";
			this.cmnuMultiStringValue.Click += new System.EventHandler(this.cmnuMultiStringValue_Click);
			// 
			// cmnuExpandedStringValue
			// 
			this.cmnuExpandedStringValue.Index = 6;
			this.cmnuExpandedStringValue.Text = "Expandable String Value";
			this.cmnuExpandedStringValue.Click += new System.EventHandler(this.cmnuExpandedStringValue_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 3;
			this.menuItem4.MergeOrder = 5;
			this.menuItem4.MergeType = System.Windows.Forms.MenuMerge.Remove;
			this.menuItem4.Text = "-";
			// 
			// cmnuDeleteValue
			// 
			this.cmnuDeleteValue.Index = 4;
			this.cmnuDeleteValue.MergeType = System.Windows.Forms.MenuMerge.Remove;
			this.cmnuDeleteValue.Text = "Delete";
			this.cmnuDeleteValue.Click += new System.EventHandler(this.cmnuDeleteValue_Click);
			// 
			// cmnuRenameValue
			// 
			this.cmnuRenameValue.Index = 5;
			this.cmnuRenameValue.MergeOrder = 10;
			this.cmnuRenameValue.MergeType = System.Windows.Forms.MenuMerge.Remove;
			this.cmnuRenameValue.Text = "Rename";
			this.cmnuRenameValue.Click += new System.EventHandler(this.cmnuRenameValue_Click);
			// 
			// ilListView
			// 
			this.ilListView.ImageSize = new System.Drawing.Size(16, 16);
			this.ilListView.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilListView.ImageStream")));
			this.ilListView.TransparentColor = System.Drawing.Color.FromArgb(((System.Byte)(198)), ((System.Byte)(198)), ((System.Byte)(198)));
			// 
			// pnlRight
			// 
			this.pnlRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.pnlRight.Location = new System.Drawing.Point(736, 3);
			this.pnlRight.Name = "pnlRight";
			this.pnlRight.Size = new System.Drawing.Size(0, 318);
			this.pnlRight.TabIndex = 8;
			// 
			// pnlTop
			// 
			this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlTop.Location = new System.Drawing.Point(220, 0);
			this.pnlTop.Name = "pnlTop";
			this.pnlTop.Size = new System.Drawing.Size(516, 3);
			this.pnlTop.TabIndex = 7;
			// 
			// pnlBottom
			// 
			this.pnlBottom.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.progressBar});
			this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlBottom.Location = new System.Drawing.Point(220, 321);
			this.pnlBottom.Name = "pnlBottom";
			this.pnlBottom.Size = new System.Drawing.Size(516, 20);
			this.pnlBottom.TabIndex = 6;
			// 
			// progressBar
			// 
			this.progressBar.Dock = System.Windows.Forms.DockStyle.Fill;
			this.progressBar.Location = new System.Drawing.Point(0, 0);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(516, 20);
			this.progressBar.Step = 1;
			this.progressBar.TabIndex = 0;
			// 
			// splitRegistryTree
			// 
			this.splitRegistryTree.Location = new System.Drawing.Point(212, 0);
			this.splitRegistryTree.Name = "splitRegistryTree";
			this.splitRegistryTree.Size = new System.Drawing.Size(8, 341);
			this.splitRegistryTree.TabIndex = 10;
			this.splitRegistryTree.TabStop = false;
			this.splitRegistryTree.TargetControl = this.pnlLeft;
			// 
			// pnlLeft
			// 
			this.pnlLeft.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.tcRegistry});
			this.pnlLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.pnlLeft.Location = new System.Drawing.Point(0, 0);
			this.pnlLeft.Name = "pnlLeft";
			this.pnlLeft.Size = new System.Drawing.Size(212, 341);
			this.pnlLeft.TabIndex = 9;
			// 
			// tcRegistry
			// 
			this.tcRegistry.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.tpRegistry,
																					 this.tpFavorites});
			this.tcRegistry.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tcRegistry.Location = new System.Drawing.Point(0, 0);
			this.tcRegistry.Name = "tcRegistry";
			this.tcRegistry.SelectedIndex = 0;
			this.tcRegistry.Size = new System.Drawing.Size(212, 341);
			this.tcRegistry.TabIndex = 1;
			this.tcRegistry.SelectedIndexChanged += new System.EventHandler(this.tcRegistry_SelectedIndexChanged);
			// 
			// tpRegistry
			// 
			this.tpRegistry.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.tvRegistry});
			this.tpRegistry.ImageIndex = 0;
			this.tpRegistry.Location = new System.Drawing.Point(4, 22);
			this.tpRegistry.Name = "tpRegistry";
			this.tpRegistry.Size = new System.Drawing.Size(204, 315);
			this.tpRegistry.TabIndex = 0;
			this.tpRegistry.Text = "Regsitry";
			// 
			// tvRegistry
			// 
			this.tvRegistry.ContextMenu = this.cmnuRegistry;
			this.tvRegistry.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tvRegistry.HideSelection = false;
			this.tvRegistry.ImageIndex = 1;
			this.tvRegistry.ImageList = this.ilTreeView;
			this.tvRegistry.Location = new System.Drawing.Point(0, 0);
			this.tvRegistry.Name = "tvRegistry";
			this.tvRegistry.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
																				   new System.Windows.Forms.TreeNode("My Device", 2, 2, new System.Windows.Forms.TreeNode[] {
																																												new System.Windows.Forms.TreeNode("HKEY_CLASSES_ROOT", new System.Windows.Forms.TreeNode[] {
																																																																				new System.Windows.Forms.TreeNode("temp")}),
																																												new System.Windows.Forms.TreeNode("HKEY_CURRENT_USER", new System.Windows.Forms.TreeNode[] {
																																																																				new System.Windows.Forms.TreeNode("temp")}),
																																												new System.Windows.Forms.TreeNode("HKEY_LOCAL_MACHINE", new System.Windows.Forms.TreeNode[] {
																																																																				new System.Windows.Forms.TreeNode("temp")})})});
			this.tvRegistry.Size = new System.Drawing.Size(204, 315);
			this.tvRegistry.Sorted = true;
			this.tvRegistry.TabIndex = 0;
			this.tvRegistry.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvRegistry_BeforeExpand);
			this.tvRegistry.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvRegistry_MouseDown);
			this.tvRegistry.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvRegistry_AfterSelect);
			this.tvRegistry.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvRegistry_BeforeSelect);
			this.tvRegistry.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.tvRegistry_AfterLabelEdit);
			this.tvRegistry.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvRegistry_BeforeCollapse);
			this.tvRegistry.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tvRegistry_KeyUp);
			// 
			// cmnuRegistry
			// 
			this.cmnuRegistry.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.cmnuRefresh,
																						 this.cmnuAddToMyKeys,
																						 this.menuItem2,
																						 this.cmnuDeleteKey,
																						 this.cmnuExport,
																						 this.menuItem3,
																						 this.cmnuCopyKeyName});
			// 
			// cmnuRefresh
			// 
			this.cmnuRefresh.Index = 0;
			this.cmnuRefresh.Text = "Refresh";
			this.cmnuRefresh.Click += new System.EventHandler(this.cmnuRefresh_Click);
			// 
			// cmnuAddToMyKeys
			// 
			this.cmnuAddToMyKeys.Index = 1;
			this.cmnuAddToMyKeys.MergeOrder = 1;
			this.cmnuAddToMyKeys.Text = "Add to Favorites";
			this.cmnuAddToMyKeys.Click += new System.EventHandler(this.cmnuAddToMyKeys_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 2;
			this.menuItem2.MergeOrder = 2;
			this.menuItem2.Text = "-";
			// 
			// cmnuDeleteKey
			// 
			this.cmnuDeleteKey.Index = 3;
			this.cmnuDeleteKey.MergeOrder = 4;
			this.cmnuDeleteKey.Text = "Delete";
			this.cmnuDeleteKey.Click += new System.EventHandler(this.cmnuDeleteKey_Click);
			// 
			// cmnuExport
			// 
			this.cmnuExport.Index = 4;
			this.cmnuExport.MergeOrder = 4;
			this.cmnuExport.Text = "Export";
			this.cmnuExport.Click += new System.EventHandler(this.cmnuExport_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 5;
			this.menuItem3.MergeOrder = 5;
			this.menuItem3.Text = "-";
			// 
			// cmnuCopyKeyName
			// 
			this.cmnuCopyKeyName.Index = 6;
			this.cmnuCopyKeyName.MergeOrder = 6;
			this.cmnuCopyKeyName.Text = "Copy Key Name";
			this.cmnuCopyKeyName.Click += new System.EventHandler(this.cmnuCopyKeyName_Click);
			// 
			// ilTreeView
			// 
			this.ilTreeView.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.ilTreeView.ImageSize = new System.Drawing.Size(16, 16);
			this.ilTreeView.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilTreeView.ImageStream")));
			this.ilTreeView.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// tpFavorites
			// 
			this.tpFavorites.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.tvexFavorites});
			this.tpFavorites.Location = new System.Drawing.Point(4, 22);
			this.tpFavorites.Name = "tpFavorites";
			this.tpFavorites.Size = new System.Drawing.Size(204, 315);
			this.tpFavorites.TabIndex = 1;
			this.tpFavorites.Text = "Favorites";
			// 
			// tvexFavorites
			// 
			this.tvexFavorites.ContextMenu = this.cmnuFavorites;
			this.tvexFavorites.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tvexFavorites.HideSelection = false;
			this.tvexFavorites.ImageIndex = 1;
			this.tvexFavorites.ImageList = this.ilTreeView;
			this.tvexFavorites.Location = new System.Drawing.Point(0, 0);
			this.tvexFavorites.Name = "tvexFavorites";
			this.tvexFavorites.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
																					  new System.Windows.Forms.TreeNode("My Favorites", 2, 2)});
			this.tvexFavorites.Size = new System.Drawing.Size(204, 315);
			this.tvexFavorites.Sorted = true;
			this.tvexFavorites.TabIndex = 0;
			this.tvexFavorites.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvRegistry_BeforeExpand);
			this.tvexFavorites.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvexFavorites_MouseDown);
			this.tvexFavorites.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvRegistry_AfterSelect);
			this.tvexFavorites.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvRegistry_BeforeSelect);
			this.tvexFavorites.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.tvRegistry_AfterLabelEdit);
			this.tvexFavorites.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvRegistry_BeforeCollapse);
			this.tvexFavorites.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tvexFavorites_KeyUp);
			// 
			// cmnuFavorites
			// 
			this.cmnuFavorites.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.cmnuRemoveFromMyKeys});
			// 
			// cmnuRemoveFromMyKeys
			// 
			this.cmnuRemoveFromMyKeys.Index = 0;
			this.cmnuRemoveFromMyKeys.MergeOrder = 2;
			this.cmnuRemoveFromMyKeys.Text = "Remove Favorite";
			this.cmnuRemoveFromMyKeys.Click += new System.EventHandler(this.cmnuRemoveFromMyKeys_Click);
			// 
			// statusMainWindow
			// 
			this.statusMainWindow.Location = new System.Drawing.Point(0, 369);
			this.statusMainWindow.Name = "statusMainWindow";
			this.statusMainWindow.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																								this.statusPanel1,
																								this.statusPanel2});
			this.statusMainWindow.ShowPanels = true;
			this.statusMainWindow.Size = new System.Drawing.Size(736, 22);
			this.statusMainWindow.TabIndex = 2;
			// 
			// statusPanel1
			// 
			this.statusPanel1.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.statusPanel1.Width = 710;
			// 
			// statusPanel2
			// 
			this.statusPanel2.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.statusPanel2.Width = 10;
			// 
			// MainWindow
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(736, 391);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.pnlMainWindowSpacer,
																		  this.toolBarMainWindow,
																		  this.statusMainWindow});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Menu = this.mainMenu1;
			this.Name = "MainWindow";
			this.Text = "Mobile Registry Editor";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainWindow_Closing);
			this.Load += new System.EventHandler(this.MainWindow_Load);
			this.pnlMainWindowSpacer.ResumeLayout(false);
			this.pnlBottom.ResumeLayout(false);
			this.pnlLeft.ResumeLayout(false);
			this.tcRegistry.ResumeLayout(false);
			this.tpRegistry.ResumeLayout(false);
			this.tpFavorites.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.statusPanel1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusPanel2)).EndInit();
			this.ResumeLayout(false);

		}
        #endregion
    }
}
