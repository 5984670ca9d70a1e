/*
 * A wizard page for choosing backup files and the backup sets inside them, plus the target
 * database name and restore folder. Each added file is read by the engine and wrapped as a file
 * node whose children are its backup sets, all kept in a TreeDatasource list that the tree list
 * reads through virtual-data callbacks. Check marks are kept in the wrappers: a change in the tree
 * is copied into them, and every rebuild copies them back onto the leaf nodes. ValidateAndSaveData
 * turns the checked sets into the project's backup collection, then checks the name, the backups
 * and the path, stopping at the first failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using SelsaRen.Common.Logging;
using SelsaRen.Restore.Classes;
using SelsaRen.Restore.Properties;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using SelsaRen.Engine;
using SelsaRen.Common.UI.Forms;


namespace SelsaRen.Restore.Controls
{
    public partial class DatasourceSelection : WizardBase
    {
        /// <summary>
        /// Holds only file-level wrappers; set wrappers live in their Children lists. Replaced by a
        /// new empty list each time Initialize runs.
        /// </summary>
        private TreeDatasource m_dataSource;

        /// <summary>
        /// Images are loaded after InitializeComponent, because the designer has already attached
        /// the collection to the tree as its state image list.
        /// </summary>
        public DatasourceSelection()
        {
            InitializeComponent();
            InitImages();

            this.tlMain.OptionsView.ShowColumns = false;
        }

        #region Properties

        public override string HeaderText
        {
            get { return GuiStrings.SelectBackups; }
        }

        #endregion

        #region Inherited methods

        /// <summary>
        /// Returns false on the first failing check, each with its own warning. The first test
        /// needs at least one checked node and at least one checked node that is a full database
        /// backup set.
        /// </summary>
        public override bool ValidateAndSaveData()
        {
            if ((tlMain.GetAllCheckedNodes().Count == 0) || !IsAtLeastOneFullBackupSelected())
            {
                MetroMessage.Warning(this, GuiStrings.OneFullBackupRequired, MessageBoxButtons.OK);
                return false;
            }

            // The collection is rebuilt on every call, before the name and path checks run, so a
            // later failure still leaves this new collection on the project.
            Model.Project.Backups = new RestoreBackupFileCollection();
            foreach (DataSourceWrapper datasource in m_dataSource)
            {
                // For a file with children, positions collects the Position of each checked set;
                // for a file with sets at positions 1, 2 and 3 where only 1 and 3 are checked, it
                // passes [1, 3]. A file without children passes null rather than an empty list.
                List<ulong> positions = null;
                if (datasource.HasChildren)
                {
                    positions = new List<ulong>();
                    foreach (var child in datasource.Children)
                    {
                        if (child.Checked == true)
                            positions.Add(child.Position);
                    }

                }
                Model.Project.Backups.AddItemGui(datasource.Filename, datasource.Source, positions);
            }


            // ValidateDatabaseName and ValidateRestorePath store their values on the model only
            // when they pass, so the order here decides what gets saved before a failure.
            if (!ValidateDatabaseName())
                return false;


            if (!ValidateBackups())
                return false;


            return ValidateRestorePath();
        }

        /// <summary>
        /// Every call starts from an empty file list and an unchecked point-in-time box; the
        /// restore path comes from the global options, the name from the project.
        /// </summary>
        protected override void Initialize()
        {
            InitDataSources();
            chkPointInTime.Checked = false;
            txtRestorePath.Text = RestoreOptions.Instance.RestorePath;
            txtDatabase.Text = Model.Project.DatabaseName;
            txtDatabase.Focus();
        }

        #endregion


        #region Methods

        /// <summary>
        /// Processes the chosen files in order. A duplicate is skipped, but an unreadable or
        /// invalid file shows a warning and ends the loop, so files after it are not added, files
        /// before it stay added, and the database name is not filled in.
        /// </summary>
        private void AddSource()
        {
            var files = GetFilesFromDialog();

            if (files == null || files.Length == 0)
                return;

            foreach (var file in files)
            {
                if (SourceAlreadyExists(file))
                    continue;


                // Opening and closing at once only proves the file can be read now; the handle is
                // not kept.
                try
                {
                    var handle = System.IO.File.Open(file, System.IO.FileMode.Open, System.IO.FileAccess.Read,
                        System.IO.FileShare.Read);
                    handle.Close();
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                    MetroMessage.Warning(this, string.Format(GuiStrings.CannotAccessFile, file), MessageBoxButtons.OK);
                    return;
                }

                try
                {
                    // A source reported as Empty is treated the same as one whose creation throws.
                    var source = Engine.CreateBackupSource(file);
                    if (source.Empty)
                    {
                        MetroMessage.Warning(this, string.Format(GuiStrings.NotValidBackup, file), MessageBoxButtons.OK);
                        return;
                    }


                    var wrapper = new DataSourceWrapper(file, source);
                    m_dataSource.Add(wrapper);
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                    MetroMessage.Warning(this, string.Format(GuiStrings.NotValidBackup, file), MessageBoxButtons.OK);
                    return;
                }
            }

            // Reached only when every chosen file was either added or skipped as a duplicate.
            UpdateDatabaseName();
        }

        /// <summary>
        /// Starts the dialog at the current path when there is one. Network and drive-root folders
        /// are refused with a warning and the text box keeps its old value; an exception from the
        /// dialog shows a generic invalid-path warning.
        /// </summary>
        private void BrowseFolder()
        {
            var folderDlg = new FolderBrowserDialog();

            if (!String.IsNullOrEmpty(txtRestorePath.Text))
                folderDlg.SelectedPath = txtRestorePath.Text;

            try
            {
                if (folderDlg.ShowDialog() == DialogResult.OK)
                {
                    if (Utilities.PathIsNetworkPath(folderDlg.SelectedPath))
                    {
                        MetroMessage.Warning(this, string.Format(GuiStrings.NetworkPathsAreNotSupported,
                            folderDlg.SelectedPath), MessageBoxButtons.OK);
                    }
                    else if (Utilities.PathIsRootPath(folderDlg.SelectedPath))
                    {
                        MetroMessage.Warning(this, string.Format(GuiStrings.HardDriveRootCantBeUsedAsRestorePath),
                            MessageBoxButtons.OK);
                    }
                    else
                    {
                        txtRestorePath.Text = folderDlg.SelectedPath;
                    }
                }
            }
            catch
            {
                MetroMessage.Warning(this, GuiStrings.InvalidPath, MessageBoxButtons.OK);
            }
            finally
            {
                // Disposed in finally so the dialog is released on the warning paths too.
                folderDlg.Dispose();
            }

        }

        /// <summary>
        /// Returns null when the dialog is cancelled; AddSource treats null and an empty array
        /// alike.
        /// </summary>
        private string[] GetFilesFromDialog()
        {
            using (var dlg = new OpenFileDialog())
            {
                dlg.Filter = "Backup files (*.bak;*.trn)|*.bak;*.trn|All files (*.*)|*.*";
                dlg.Multiselect = true;

                var result = dlg.ShowDialog();
                if (result != DialogResult.OK)
                    return null;

                return dlg.FileNames;
            }
        }

        /// <summary>
        /// The tree is detached from the old list before the new one is bound, then rebuilt and its
        /// checks reapplied from the wrappers.
        /// </summary>
        void InitDataSources()
        {
            tlMain.DataSource = null;
            m_dataSource = new TreeDatasource();

            tlMain.DataSource = m_dataSource;

            RefreshDataSource();
        }

        /// <summary>
        /// The order of these images sets their indices: 0 for file nodes, 1 for full, 2 for
        /// differential and 3 for log backups, matching the ImageIndex values the wrappers assign.
        /// </summary>
        void InitImages()
        {
            imageCollection.Clear();
            imageCollection.AddImage(Resources.Database_Backup_small);
            imageCollection.AddImage(Resources.Database_Save_small);
            imageCollection.AddImage(Resources.Database_Share_small);
            imageCollection.AddImage(Resources.Database_Details_small);
        }

        /// <summary>
        /// File nodes have a null BackupSetType, so only a checked set node can make this true.
        /// </summary>
        private bool IsAtLeastOneFullBackupSelected()
        {
            foreach (TreeListNode node in tlMain.GetAllCheckedNodes())
            {
                var wrapper = tlMain.GetDataRecordByNode(node) as DataSourceWrapper;
                if (wrapper == null)
                    continue;

                if ((wrapper.BackupSetType != null) && wrapper.BackupSetType == BackupType.Database)
                    return true;

            }

            return false;
        }

        /// <summary>
        /// UncheckAll clears whatever state the rebuilt nodes had, and UpdateCheckedFromDataSource
        /// then restores it from the wrappers. ExpandAll runs first so every set node is shown;
        /// BeginUpdate and EndUpdate batch the redraws.
        /// </summary>
        void RefreshDataSource()
        {
            tlMain.BeginUpdate();
            tlMain.RefreshDataSource();
            tlMain.ExpandAll();
            tlMain.UncheckAll();
            tlMain.BestFitColumns();
            UpdateCheckedFromDataSource(tlMain.Nodes);
            tlMain.EndUpdate();
        }

        /// <summary>
        /// Matches by reference among file wrappers only. The loop returns right after Remove, so
        /// the enumerator is never advanced over the changed list.
        /// </summary>
        void RemoveDatasource(DataSourceWrapper source)
        {
            foreach (var wrapper in m_dataSource)
            {
                if (wrapper == source)
                {
                    m_dataSource.Remove(source);
                    return;
                }
            }

        }

        /// <summary>
        /// Compares path strings ignoring case, so "C:\A.bak" and "c:\a.BAK" count as the same
        /// file.
        /// </summary>
        private bool SourceAlreadyExists(string filename)
        {
            foreach (var db in m_dataSource)
            {
                if (string.Compare(db.Filename, filename, true) == 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the wrapper and all its descendants to the same value; a node without a wrapper
        /// stops the walk for its subtree.
        /// </summary>
        void UpdateChecked(TreeListNode node, bool check)
        {
            var wrapper = tlMain.GetDataRecordByNode(node) as DataSourceWrapper;
            if (wrapper == null)
                return;

            wrapper.Checked = check;

            if (node.HasChildren)
            {
                foreach (TreeListNode childNode in node.Nodes)
                {
                    UpdateChecked(childNode, check);
                }
            }


        }

        /// <summary>
        /// Only leaf nodes are set directly, with the recursive flag on, so a parent's check state
        /// follows from its children rather than from its own wrapper.
        /// </summary>
        void UpdateCheckedFromDataSource(TreeListNodes nodes)
        {
            foreach (TreeListNode node in nodes)
            {
                var wrapper = tlMain.GetDataRecordByNode(node) as DataSourceWrapper;
                if (wrapper == null)
                    continue;
                if (node.HasChildren)
                {
                    UpdateCheckedFromDataSource(node.Nodes);
                }
                else
                {
                    tlMain.SetNodeCheckState(node, wrapper.Checked ? CheckState.Checked : CheckState.Unchecked, true);
                }
            }
        }

        /// <summary>
        /// Copies the checked state of every node, parents included, into its wrapper; a node
        /// without a wrapper is skipped with its subtree.
        /// </summary>
        void UpdateCheckedFromUI(TreeListNodes nodes)
        {
            foreach (TreeListNode node in nodes)
            {
                var wrapper = tlMain.GetDataRecordByNode(node) as DataSourceWrapper;
                if (wrapper == null)
                    continue;

                wrapper.Checked = node.Checked;

                if (node.HasChildren)
                {
                    UpdateCheckedFromUI(node.Nodes);
                }
            }
        }

        /// <summary>
        /// Fills the name only when the box is empty and at least one file is loaded. If the first
        /// file's sets come from "Sales", the box becomes "Virtual_Sales".
        /// </summary>
        private void UpdateDatabaseName()
        {
            if (!String.IsNullOrEmpty(txtDatabase.Text))
                return;
            if (m_dataSource.Count == 0)
                return;

            txtDatabase.Text = string.Format("Virtual_{0}", m_dataSource[0].DatabaseName);
        }

        private bool ValidateBackups()
        {
            var dbNames = new List<string>();

            // Every selected backup set is compared by database name, and the check stops at the
            // second distinct name. Sets from two databases cannot be restored into one target.
            foreach (var info in Model.Project.Backups.AllBackupSets.Where(c => c.Selected))
            {
                if (!dbNames.Contains(info.DatabaseName))
                {
                    dbNames.Add(info.DatabaseName);
                    if (dbNames.Count > 1)
                    {
                        MetroMessage.Warning(this, GuiStrings.ExceptionBackupsAreNotOfTheSameDatabase,
                            MessageBoxButtons.OK);
                        return false;
                    }
                }
            }

            // Only the earliest selected set by date has to be a full backup. A log or differential
            // backup dated before it would have no base to apply to. First() throws if no set is
            // selected at all.
            var firstBackup = Model.Project.Backups.AllBackupSets.Where(c => c.Selected).OrderBy(c => c.Date).First();
            // The set's BackupType is held as a string and parsed into the enum; Enum.Parse throws
            // if the string names no member.
            if ((BackupType)Enum.Parse(typeof(BackupType), firstBackup.BackupType) != BackupType.Database)
            {
                MetroMessage.Warning(this, GuiStrings.ExceptionEarliestBackupIsNotFullBackup, MessageBoxButtons.OK);
                return false;
            }

            return ValidateBackupVersion();
        }

        /// <summary>
        /// Each selected set's database version is mapped to a server version and compared by enum
        /// value with the session's server. The first set newer than the server shows a warning
        /// naming its file and both versions.
        /// </summary>
        private bool ValidateBackupVersion()
        {
            var restoreServerVersion = Utilities.GetServerVersion(Model.Project.Session);

            foreach (var info in Model.Project.Backups.AllBackupSets)
            {
                if (info.Selected)
                {
                    SqlServerVersion sqlVersion = Utilities.ConvertBackupVersionToSqlServerVersion(info.Backup.DatabaseVersion);

                    if (sqlVersion > restoreServerVersion)
                    {
                        MetroMessage.Warning(this,
                            string.Format(GuiStrings.BackupSourceValidateVersion, info.Backup.FileName, sqlVersion,
                                restoreServerVersion), MessageBoxButtons.OK);
                        return false;
                    }
                }
            }

            return true;
        }


        /// <summary>
        /// The blank test uses trimmed text, but the stored and uniqueness-checked name is the
        /// untrimmed text. A square bracket anywhere in the name fails.
        /// </summary>
        private bool ValidateDatabaseName()
        {
            if (txtDatabase.Text.Trim() == string.Empty)
            {
                MetroMessage.Warning(this, GuiStrings.LoginWizardValidateDatabaseName, MessageBoxButtons.OK);
                return false;
            }

            if (txtDatabase.Text.LastIndexOfAny(new[] {'[', ']'}) > -1)
            {
                MetroMessage.Warning(this, GuiStrings.LoginWizardValidateDatabaseNameSpecialChars, MessageBoxButtons.OK);
                return false;
            }

            string error;
            if (!Utilities.DatabaseNameIsUnique(Model.Project.Session, txtDatabase.Text, out error))
            {
                MetroMessage.Warning(this, error, MessageBoxButtons.OK);
                return false;
            }

            Model.Project.DatabaseName = txtDatabase.Text;

            return true;
        }

        /// <summary>
        /// The network and root checks run before the empty check. The path is saved only after all
        /// checks pass, together with the point-in-time choice.
        /// </summary>
        private bool ValidateRestorePath()
        {
            string restorePath = txtRestorePath.Text;

            if (Utilities.PathIsNetworkPath(restorePath))
            {
                MetroMessage.Warning(this, string.Format(GuiStrings.NetworkPathsAreNotSupported, restorePath),
                    MessageBoxButtons.OK);
                return false;
            }

            if (Utilities.PathIsRootPath(restorePath))
            {
                MetroMessage.Warning(this, string.Format(GuiStrings.HardDriveRootCantBeUsedAsRestorePath),
                    MessageBoxButtons.OK);
                return false;
            }

            if (string.IsNullOrEmpty(restorePath))
            {
                MetroMessage.Warning(this, GuiStrings.DatabaseOptionsValidateRestorePath, MessageBoxButtons.OK);
                return false;
            }

            if (!System.IO.Directory.Exists(restorePath))
            {
                
                MetroMessage.Warning(this,
                    string.Format(GuiStrings.DatabaseOptionsValidateRestorePathInvalid0, restorePath),
                    MessageBoxButtons.OK);
                return false;
            }

            // The restore path, excluding the filename, is limited to 92 characters.
            if (restorePath.Length > Utilities.MAXIMUM_RESTORE_PATH_LENGTH)
            {
                MetroMessage.Warning(this, GuiStrings.PathTooLong, MessageBoxButtons.OK);
                return false;
            }

            Model.Project.RestorePath = restorePath;

            Model.PointInTime = this.chkPointInTime.Checked;

            // Always restore to the latest point.
            Model.Project.StopAt = null;


            return true;
        }

        #endregion



        /// <summary>
        /// The tree is refreshed even when AddSource stopped early, so files added before a failure
        /// appear.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            AddSource();
            RefreshDataSource();
        }

        /// <summary>
        /// The focused node is the row whose remove button was clicked. Set rows have no file name
        /// and are ignored, so only whole files can be removed, and only after the user answers
        /// Yes.
        /// </summary>
        private void ribeRemove_Click(object sender, EventArgs e)
        {
            var wrapper = tlMain.GetDataRecordByNode(tlMain.FocusedNode) as DataSourceWrapper;

            if (wrapper == null)
                return;

            if (string.IsNullOrEmpty(wrapper.Filename))
                return;

            if (MetroMessage.Question(this, string.Format(GuiStrings.TheFileParamWillBeRemovedFromListContinue, wrapper.Filename),
                MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;

            RemoveDatasource(wrapper);

            RefreshDataSource();
        }

        /// <summary>
        /// Any single check change resyncs the whole tree into the wrappers.
        /// </summary>
        private void tlMain_AfterCheckNode(object sender, NodeEventArgs e)
        {
            UpdateCheckedFromUI(tlMain.Nodes);
        }

        /// <summary>
        /// For set rows, every column except Caption is marked handled with nothing drawn, which
        /// hides the remove button on those rows.
        /// </summary>
        private void tlMain_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            var wrapper = tlMain.GetDataRecordByNode(e.Node) as DataSourceWrapper;
            if (wrapper == null || e.Column.FieldName.Equals("Caption"))
                return;

            if (!string.IsNullOrEmpty(wrapper.Filename))
                return;

            e.Handled = true;
        }

        /// <summary>
        /// A negative ImageIndex leaves the node's image unchanged.
        /// </summary>
        private void tlMain_GetStateImage(object sender, GetStateImageEventArgs e)
        {
            var wrapper = tlMain.GetDataRecordByNode(e.Node) as DataSourceWrapper;
            if (wrapper == null)
                return;

            if (wrapper.ImageIndex >= 0)
                e.NodeImageIndex = wrapper.ImageIndex;
        }

        /// <summary>
        /// Cancelling here keeps the remove editor from opening on set rows, matching the hidden
        /// button drawn for them.
        /// </summary>
        private void tlMain_ShowingEditor(object sender, CancelEventArgs e)
        {
            var wrapper = tlMain.GetDataRecordByNode(tlMain.FocusedNode) as DataSourceWrapper;
            if (wrapper == null)
                return;

            if (!string.IsNullOrEmpty(wrapper.Filename))
                return;

            e.Cancel = true;
        }

        private void txtRestorePath_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            BrowseFolder();
        }



        /// <summary>
        /// Two kinds of node share this class: the public constructor builds a file node with
        /// Filename and children, the private one a set node with BackupSetType and Position but no
        /// Filename.
        /// </summary>
        class DataSourceWrapper
        {
            /// <summary>
            /// A file node takes its path as caption, image 0, starts checked, and gets one checked
            /// child per backup set. Its DatabaseName is taken from the first child whose name is
            /// not blank.
            /// </summary>
            public DataSourceWrapper(string filename, IBackupSource source)
            {
                Filename = filename;
                Caption = Filename;
                Source = source; 
                Checked = true;
                ImageIndex = 0;
                
                if (source != null && !source.Empty)
                {
                    foreach (var backup in source)
                    {
                        var childWrapper = new DataSourceWrapper(backup);
                        childWrapper.Checked = true;
                        AddChild(childWrapper);

                        if (string.IsNullOrWhiteSpace(DatabaseName))
                            DatabaseName = childWrapper.DatabaseName;
                    }
                }
            }

            /// <summary>
            /// Checked starts false here; the file constructor sets it to true after building each
            /// child.
            /// </summary>
            private DataSourceWrapper(IBackup backup)
            {
                Source = backup.Source;
                BackupSetType = backup.Type;
                DatabaseName = backup.DatabaseName;

                string backupType;
                // Maps the set type to its label and image index; -1 marks types with no image of
                // their own.
                switch(BackupSetType)
                {
                    case BackupType.Unknown:
                        backupType = GuiStrings.BackupTypeUnknown;
                        ImageIndex = -1;
                        break;
                    case BackupType.Database:
                        backupType = GuiStrings.BackupTypeDatabase;
                        ImageIndex = 1;
                        break;
                    case BackupType.TransactionLog:
                        backupType = GuiStrings.BackupTypeTransactionLog;
                        ImageIndex = 3;
                        break;
                    case BackupType.File:
                        backupType = GuiStrings.BackupTypeFile;
                        ImageIndex = -1;
                        break;
                    case BackupType.DifferentialDatabase:
                        backupType = GuiStrings.BackupTypeDifferentialDatabase;
                        ImageIndex = 2;
                        break;
                    case BackupType.DifferentialFile:
                        backupType = GuiStrings.BackupTypeDifferentialFile;
                        ImageIndex = -1;
                        break;
                    case BackupType.Partial:
                        backupType = GuiStrings.BackupTypePartial;
                        ImageIndex = -1;
                        break;
                    case BackupType.DifferentialPartial:
                        backupType = GuiStrings.BackupTypeDifferentialPartial;
                        ImageIndex = 2;
                        break;
                    default:
                        backupType = GuiStrings.BackupTypeUnknown;
                        ImageIndex = -1;
                        break;
                }

                // Produces captions such as "<type label> (SRV01 - Sales) on <end date>".
                Caption = string.Format("{0} ({1} - {2}) on {3}", backupType, backup.ServerName, backup.DatabaseName,
                    backup.EndDate);

                // This is the value ValidateAndSaveData collects for each checked set.
                Position = backup.Position;
            }

            #region Properties

            /// <summary>
            /// Null on file nodes, which is how IsAtLeastOneFullBackupSelected tells them from set
            /// nodes.
            /// </summary>
            public BackupType? BackupSetType { get; private set; }
            public string Caption { get; private set; }

            public bool Checked { get; set; }
            /// <summary>
            /// Null until the first AddChild; HasChildren covers both null and empty.
            /// </summary>
            public List<DataSourceWrapper> Children { get; protected set; }

            public string DatabaseName { get; private set; }

            public string Filename { get; private set; }
            public bool HasChildren
            {
                get { return Children != null && Children.Count > 0; }
            }

            public int ImageIndex { get; private set; }

            public uint Position { get; private set; }

            public IBackupSource Source { get; private set; }

            #endregion

            #region Methods

            /// <summary>
            /// Creates the list on first use.
            /// </summary>
            public void AddChild(DataSourceWrapper wrapper)
            {
                if (Children == null)
                    Children = new List<DataSourceWrapper>();

                Children.Add(wrapper);
            }

            #endregion

            
        }

        /// <summary>
        /// The tree list asks this list for cell values and child lists through the virtual-data
        /// interface; its items are the file nodes.
        /// </summary>
        class TreeDatasource : List<DataSourceWrapper>, TreeList.IVirtualTreeListData
        {
            #region IVirtualTreeListData Members

            /// <summary>
            /// Only the Caption column gets a value; the remove column is left empty, so its button
            /// shows no text.
            /// </summary>
            public void VirtualTreeGetCellValue(VirtualTreeGetCellValueInfo e)
            {
                var wrapper = e.Node as DataSourceWrapper;

                if (wrapper == null)
                    return;

                if (e.Column.FieldName.Equals("Caption"))
                    e.CellData = wrapper.Caption;
            }

            /// <summary>
            /// Nodes without children leave e.Children unset, so they stay leaves.
            /// </summary>
            public void VirtualTreeGetChildNodes(VirtualTreeGetChildNodesInfo e)
            {
                var wrapper = e.Node as DataSourceWrapper;

                if (wrapper == null)
                    return;

                if (wrapper.HasChildren)
                    e.Children = wrapper.Children;
            }

            /// <summary>
            /// Left empty: the caption column does not allow edits and the remove column's text
            /// editor is hidden, so nothing is written back.
            /// </summary>
            public void VirtualTreeSetCellValue(VirtualTreeSetCellValueInfo e)
            {
            }

            #endregion
        }
    }
}
