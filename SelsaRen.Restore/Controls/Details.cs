/*
 * Shows details in a tree: either one database's backup files and backup sets, or one server's
 * databases marked online or offline. Each public Set method refills the one shared
 * DetailsDatasource with DetailsWrapper nodes, then RefreshDetailsDatasource reloads the tree. The
 * tree reads captions and children back through the IVirtualTreeListData members, and reads each
 * node's icon from its ImageIndex into the list built by InitImages. For an online database, the
 * control walks the restore folder and compares each file's compressed size on disk with its
 * logical length. That saving is shown in a progress bar whose text comes from m_diskSpaceText.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SelsaRen.Engine;
using SelsaRen.Restore.Classes;
using SelsaRen.Restore.Communication.Dal;
using SelsaRen.Restore.Properties;

using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;

using SelsaRen.Common.Logging;

namespace SelsaRen.Restore.Controls
{
    public partial class Details : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Created once and bound to tlDetails; later calls clear and refill this same list rather
        /// than replacing it, so the binding stays in place.
        /// </summary>
        private DetailsDatasource m_detailsDataSource;
        /// <summary>
        /// Returned by the progress bar's CustomDisplayText handler. It is only assigned in
        /// SetBackupDetails when something is found on disk.
        /// </summary>
        private string m_diskSpaceText;

        public Details()
        {
            // Creates the controls and imageCollection, which the next two steps rely on.
            InitializeComponent();

            // Images must be loaded before nodes ask for state images, since the indexes stored on
            // nodes point into this list.
            InitImages();
            InitDataSources();

            // Everything stays hidden until a Set method is called.
            SetNoDetails();

            tlDetails.OptionsView.ShowColumns = false;
        }

        public void SetBackupDetails(RestoreDatabaseConfigWrapper config)
        {
            lcgMain.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;

            // Refills the tree before the visibility and label changes below; the tree is reloaded
            // at the end.
            PopulateBackupDetails(config.Parameters.Backups);

            // Resets the optional rows first so rows from an earlier call do not linger; they come
            // back only when disk measurements exist.
            layoutPointInTime.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            layoutDiskSpaceUsed.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            layoutRestorePath.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;

            //Title and list title
            layoutTitle.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            lblTitle.Text = config.DatabaseName;
            lblListTitle.Text = "Backup files:";

            if (config.Online)
            {
                //Disk space and restore path
                var parameters = config.Parameters;

                long sizeOnDisk;
                long actualSize;
                // Measures files under RestorePath\RestoreGuid; both outputs are 0 if that folder
                // does not exist.
                GetFileSizeOnDisk(parameters.RestorePath, parameters.RestoreGuid, out sizeOnDisk, out actualSize);
                // The virtualized size is added only to the logical total, so it lowers the ratio
                // and raises the shown saving.
                actualSize += (long)parameters.VirtualizedFsSize;

                // With nothing on disk under the restore folder, the disk space, restore path and
                // point in time items stay hidden.
                if (sizeOnDisk != 0)
                {
                    // Ratio of bytes on disk to logical bytes. Example: 200 MB on disk against
                    // 1000 MB logical gives 0.2, position 200 of 1000, and "80.00% saved (200.00
                    // MB / 1000.00 MB)". If the logical total is 0, the ratio stays 1.0, which
                    // shows 0% saved.
                    double ratio = 1.0;

                    if (actualSize != 0)
                        ratio = (sizeOnDisk / (double)actualSize);

                    // Clamped so the saving never shows as negative and the position never passes
                    // Maximum.
                    if (ratio > 1.0)
                        ratio = 1.0;

                    // The bar's Maximum is 1000, so each step is a tenth of a percent.
                    var pos = (int)(ratio * 1000);

                    //We can not allow the zero position because then the control will not view the progress
                    if (pos < 2)
                        pos = 2;

                    // Must be set before Position changes, because the bar asks for its text
                    // through the CustomDisplayText handler.
                    m_diskSpaceText = string.Format("{0:0.00}% saved ({1} / {2})",
                       (1 - ratio) * 100.0, GetSizeInMbGb(sizeOnDisk), GetSizeInMbGb(actualSize));
                    pbDiskSpace.Position = pos;

                    layoutDiskSpaceUsed.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;

                    layoutRestorePath.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                    lblRestorePath.Text = parameters.RestorePath;

                    //Point in time
                    if (config.Parameters.StopAt.HasValue)
                    {
                        layoutPointInTime.Visibility =
                            DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                        lblPointInTime.Text = config.Parameters.StopAt.ToString();
                    }
                }
            }
            else
            {
                layoutDiskSpaceUsed.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                layoutRestorePath.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            }

            // Reloads, expands and sizes the tree after the data source was refilled above.
            RefreshDetailsDatasource();
        }

        public void SetNoDetails()
        {
            lcgMain.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
        }

        /// <summary>
        /// Builds a flat list with one node per database. Image 0 marks online and image 1 marks
        /// offline, matching the order in InitImages.
        /// </summary>
        public void SetServerDetails(List<RestoreDatabaseConfigWrapper> configs)
        {
            lcgMain.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;

            m_detailsDataSource.Clear();

            //Populate backups tree
            foreach (var config in configs)
            {
                m_detailsDataSource.Add(new DetailsWrapper(config.DatabaseName, config.Online ? 0 : 1));
            }

            RefreshDetailsDatasource();

            layoutDiskSpaceUsed.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            layoutRestorePath.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            layoutPointInTime.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;

            // With no configs, the group stays visible but shows an empty tree and no title.
            if (configs.Count == 0)
            {
                layoutTitle.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                return;
            }

            //Title and list title
            layoutTitle.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            // The title is taken from the first config only.
            lblTitle.Text = configs[0].ServerName;
            lblListTitle.Text = GuiStrings.VirtualDatabases;
        }

        #region Private methods
        /// <summary>
        /// Appends full file paths depth-first: the directory's own files first, then each
        /// subdirectory in turn. Access-denied errors are skipped without logging; other errors are
        /// logged. A failure listing files does not stop the walk into subdirectories, and each
        /// recursive call catches its own errors.
        /// </summary>
        private static void EnumerateFiles(string path, IList<string> files)
        {
            try
            {
                Directory.GetFiles(path).ToList().ForEach(s =>
                {
                    files.Add(s);
                });
            }
            catch (UnauthorizedAccessException) { } //it is known exception
            catch (Exception ex)
            {
                SelsaRen.Common.Logging.Logger.Exception(ex);
            }

            try
            {
                Directory.GetDirectories(path).ToList().ForEach(s =>
                {
                    EnumerateFiles(s, files);
                });
            }
            catch (UnauthorizedAccessException) { } //it is known exception
            catch (Exception ex)
            {
                SelsaRen.Common.Logging.Logger.Exception(ex);
            }
        }

        /// <summary>
        /// Divides by 1024² and switches to GB only above 1024 MB. For example, 1536 MB becomes
        /// "1.50 GB", while exactly 1024 MB stays "1024.00 MB".
        /// </summary>
        private static string GetSizeInMbGb(long sizeinBytes)
        {
            var result = sizeinBytes / (1024.0 * 1024.0);

            var uom = "MB";

            if (result > 1024)
            {
                uom = "GB";
                result /= 1024.0;
            }

            return string.Format("{0:0.00} {1}", result, uom);
        }

        private void GetFileSizeOnDisk(string restorePath, Guid guid, out long sizeOnDisk, out long actualSize)
        {
            sizeOnDisk = 0;
            actualSize = 0;

            // Path joined with a backslash, so restorePath is expected without a trailing one.
            var p = string.Format(@"{0}\{1}", restorePath, guid.ToString());

            if (!Directory.Exists(p))
                return;

            var files = new List<string>();

            EnumerateFiles(p, files);

            foreach (var file in files)
            {
                try
                {
                    uint high;
                    // Returns the low 32 bits of the size actually used on disk, which is less
                    // than the logical length for compressed or sparse files; the high 32 bits
                    // come back through the out parameter.
                    var low = GetCompressedFileSizeW(file, out high);

                    // INVALID_FILE_SIZE with an error set: the file is gone or cannot be queried.
                    if (low == 0xFFFFFFFF && Marshal.GetLastWin32Error() != 0)
                        continue;

                    // Shift binds tighter than OR, so high moves into the upper half first.
                    // Example: high 1 and low 0 give 4294967296 bytes.
                    sizeOnDisk += ((Int64)high) << 32 | low;

                    var fi = new FileInfo(file);

                    // Logical length, which is the denominator of the saving ratio.
                    actualSize += fi.Length;
                }
                catch (Exception ex)
                {
                    // Errors are logged per file so one unreadable file does not stop the totals.
                    Logger.Exception(ex);
                }
            }
        }

        private void InitDataSources()
        {
            // Unbinds first so the tree drops anything from the previous source before the new
            // list is attached.
            tlDetails.DataSource = null;
            m_detailsDataSource = new DetailsDatasource();
            tlDetails.DataSource = m_detailsDataSource;
        }

        private void InitImages()
        {
            // The order fixes the indexes: 0 online, 1 offline, 2 backup file, 3 full, 4
            // differential, 5 log backup.
            imageCollection.Clear();
            imageCollection.AddImage(Resources.Database_small);
            imageCollection.AddImage(Resources.Database_offline_small);
            imageCollection.AddImage(Resources.Database_Backup_small);
            imageCollection.AddImage(Resources.Database_Save_small);
            imageCollection.AddImage(Resources.Database_Share_small);
            imageCollection.AddImage(Resources.Database_Details_small);
        }

        /// <summary>
        /// Groups backup sets by file name, in first-seen order. Each file becomes a root node with
        /// image 2, and each set inside it becomes a child node.
        /// </summary>
        private void PopulateBackupDetails(ReadOnlyCollection<SelsaRen.Engine.IBackup> backups)
        {
            m_detailsDataSource.Clear();

            //Populate backups tree
            foreach (var group in backups.GroupBy(s => s.FileName))
            {
                var wrapper = new DetailsWrapper(group.Key, 2);
                m_detailsDataSource.Add(wrapper);

                foreach (var ib in group)
                {
                    wrapper.AddChild(new DetailsWrapper(ib));
                }
            }
        }

        private void progressBarControl1_Properties_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            // Replaces the bar's default number with the prepared saving text.
            e.DisplayText = m_diskSpaceText;
        }

        private void RefreshDetailsDatasource()
        {
            // Batched in one update so the tree redraws once. ExpandAll matters because expand
            // buttons are hidden and collapsing is blocked.
            tlDetails.BeginUpdate();
            tlDetails.RefreshDataSource();
            tlDetails.ExpandAll();
            tlDetails.UncheckAll();
            tlDetails.BestFitColumns();
            tlDetails.EndUpdate();
        }

        private void tlDetails_BeforeCollapse(object sender, BeforeCollapseEventArgs e)
        {
            // Keeps every node expanded, so the whole tree is always shown.
            e.CanCollapse = false;
        }

        private void tlDetails_GetStateImage(object sender, GetStateImageEventArgs e)
        {
            var wrapper = tlDetails.GetDataRecordByNode(e.Node) as DetailsWrapper;
            if (wrapper == null)
                return;

            // A negative index, used for unknown backup types, leaves the tree's default image in
            // place.
            if (wrapper.ImageIndex >= 0)
                e.NodeImageIndex = wrapper.ImageIndex;
        }
        #endregion

        #region Native methods
        /// <summary>
        /// SetLastError is needed so Marshal.GetLastWin32Error can tell a real error from a size
        /// whose low part is 0xFFFFFFFF.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.U4)]
        static extern uint GetCompressedFileSizeW([In, MarshalAs(UnmanagedType.LPWStr)] string lpFileName, [Out, MarshalAs(UnmanagedType.U4)] out uint lpFileSizeHigh);
        #endregion

        #region Private classes
        /// <summary>
        /// The list itself holds the root nodes; the tree pulls cell text and child lists through
        /// the members below.
        /// </summary>
        private class DetailsDatasource : List<DetailsWrapper>, TreeList.IVirtualTreeListData
        {
            #region TreeList.VirtualTreeDataSource Members
            public void VirtualTreeGetCellValue(VirtualTreeGetCellValueInfo e)
            {
                var wrapper = e.Node as DetailsWrapper;

                if ((wrapper != null) && (e.Column.FieldName.Equals("Caption")))
                {
                    e.CellData = wrapper.Caption;
                }
            }

            public void VirtualTreeGetChildNodes(VirtualTreeGetChildNodesInfo e)
            {
                var wrapper = e.Node as DetailsWrapper;

                // Nodes without children get no children set, so they appear as leaves.
                if ((wrapper != null) && (wrapper.HasChildren))
                {
                    e.Children = wrapper.Children;
                }
            }

            /// <summary>
            /// Nothing is written back, because the single column is not editable.
            /// </summary>
            public void VirtualTreeSetCellValue(VirtualTreeSetCellValueInfo e)
            {
            }
            #endregion
        }

        /// <summary>
        /// One tree node holding its caption, its icon index and any child nodes.
        /// </summary>
        private class DetailsWrapper
        {
            public DetailsWrapper(string caption, int imageIndex)
            {
                Caption = caption;
                ImageIndex = imageIndex;
            }

            /// <summary>
            /// Builds a caption such as "#2 &lt;type text&gt; at &lt;end date&gt;" from the set's
            /// position in its file. The image index follows the backup type.
            /// </summary>
            public DetailsWrapper(IBackup backup)
            {
                string backupType;
                switch (backup.Type)
                {
                    case BackupType.Database:
                        backupType = GuiStrings.BackupTypeDatabase;
                        ImageIndex = 3;
                        break;
                    case BackupType.DifferentialDatabase:
                        backupType = GuiStrings.BackupTypeDifferentialDatabase;
                        ImageIndex = 4;
                        break;
                    case BackupType.TransactionLog:
                        backupType = GuiStrings.BackupTypeTransactionLog;
                        ImageIndex = 5;
                        break;
                    default:
                        backupType = GuiStrings.BackupTypeUnknown;
                        ImageIndex = -1;
                        break;
                }

                Caption = string.Format("#{0} {1} at {2}", backup.Position, backupType, backup.EndDate);
            }

            public string Caption { get; private set; }
            /// <summary>
            /// Null until the first AddChild call, which HasChildren allows for.
            /// </summary>
            public List<DetailsWrapper> Children { get; protected set; }
            public bool HasChildren { get { return Children != null && Children.Count > 0; } }
            public int ImageIndex { get; private set; }

            public void AddChild(DetailsWrapper wrapper)
            {
                if (Children == null)
                    Children = new List<DetailsWrapper>();

                Children.Add(wrapper);
            }
        }
        #endregion
    }
}
