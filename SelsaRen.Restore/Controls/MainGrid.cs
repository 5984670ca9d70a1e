/*
 * Shows the restore history as a two-level tree, with server nodes grouping the database nodes
 * built from RestoreEngine.Instance.Backups, and a details pane beside it. Initiatlize creates the
 * shared m_dataSource and fills it; RefreshDataSource then rebuilds that list in place and redraws
 * the virtual tree. Focus changes fill the details pane and raise OnSelectionChanged. The Put*
 * methods open a session with Utilities.ConnectToServer and pass it to the OnShowAttach,
 * OnShowDetach or OnShowDetachAll handlers, which do the actual work. Initiatlize must run before
 * RefreshDataSource, because m_dataSource stays null until then.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using SelsaRen.Common.Db;
using SelsaRen.Common.Logging;
using SelsaRen.Restore.Classes;
using SelsaRen.Restore.Communication.Dal;
using SelsaRen.Restore.Forms;
using SelsaRen.Restore.Properties;
using DevExpress.XtraTreeList;

namespace SelsaRen.Restore.Controls
{
    public partial class MainGrid : DevExpress.XtraEditors.XtraUserControl
    {
        #region [ Variables ]

        /// <summary>
        /// Root list of server nodes bound to tlMain. It is created once in InitDataSources and
        /// then cleared and refilled on each refresh, so the tree keeps the same list object.
        /// </summary>
        TreeDatasource m_dataSource;

        #endregion

        #region [ Events ]

        public event Action                       OnRefresh;
        /// <summary>
        /// The flags are (offline database focused, online database focused, server focused with at
        /// least one online child). For example, focusing an offline database raises (true, false,
        /// false).
        /// </summary>
        public event Action<bool, bool, bool>     OnSelectionChanged;

        /// <summary>
        /// Raised only after ConnectToServer returns a non-null session.
        /// </summary>
        public event Action<CurrentSession, RestoreParameters>       OnShowAttach;
        public event Action<CurrentSession, RestoreParameters>       OnShowDetach;
        public event Action<CurrentSession, List<RestoreParameters>> OnShowDetachAll;

        #endregion

        #region [ Initialize ]

        public MainGrid()
        {
            InitializeComponent();
            // Images are loaded before Initiatlize binds data, so GetStateImage indices resolve on
            // the first paint.
            InitImages();

            tlMain.OptionsView.ShowColumns = false;
        }

        public void Initiatlize()
        {
            InitDataSources(); 
        }

        #endregion

        #region [ Methods: Public ]

        /// <summary>
        /// Acts only when a server node is focused, which is a node with no RestoreConfig. It
        /// gathers parameters for every online child and sends them with one session. If no child
        /// is online, it returns without connecting.
        /// </summary>
        public void PutAllServerDatabasesOffline()
        {
            VirtualDatabaseWrapper parent = tlMain.GetDataRecordByNode(tlMain.FocusedNode) as VirtualDatabaseWrapper;

            if (parent == null || parent.RestoreConfig != null)
            {
                return;
            }

            try
            {
                List<RestoreParameters> restoreParameters = new List<RestoreParameters>();

                foreach (VirtualDatabaseWrapper wrapper in parent.Children.Cast<VirtualDatabaseWrapper>())
                {
                    if (wrapper != null && wrapper.RestoreConfig.Online)
                    {
                        restoreParameters.Add(new RestoreParameters(wrapper.RestoreConfig.Parameters));
                    }
                }

                if (restoreParameters.Count == 0)
                {
                    return;
                }

                RestoreParameters rp = restoreParameters[0];

                // Every child of a server node shares that server name, because PopulateDatasource
                // groups them by ServerName. So the first entry's server and database are enough
                // to open the shared session.
                CurrentSession session = Utilities.ConnectToServer(rp.RestoredServerName, rp.RestoredDatabaseName, this);

                if (session == null)
                {
                    return;
                }

                //close all databases
                if (OnShowDetachAll != null)
                {
                    OnShowDetachAll(session, restoreParameters);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                SelsaRen.Common.UI.Forms.MetroMessage.Exception(this, ex);
            }
        }

        /// <summary>
        /// Acts only on a focused database node and sends its parameters to the OnShowDetach
        /// handlers.
        /// </summary>
        public void PutDatabaseOffline()
        {
            VirtualDatabaseWrapper db = tlMain.GetDataRecordByNode(tlMain.FocusedNode) as VirtualDatabaseWrapper;

            if (db == null || db.RestoreConfig == null)
            {
                return;
            }

            try
            {
                RestoreDatabaseConfigWrapper restoreConfig = db.RestoreConfig;

                if (restoreConfig != null)
                {
                    CurrentSession session = Utilities.ConnectToServer(restoreConfig.ServerName, restoreConfig.DatabaseName, this);

                    if (session == null)
                    {
                        return;
                    }

                    //close database
                    if (OnShowDetach != null)
                    {
                        OnShowDetach(session, restoreConfig.Parameters);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                SelsaRen.Common.UI.Forms.MetroMessage.Exception(this, ex);
            }
        }

        /// <summary>
        /// The connection and the rename loop run outside the try block, so exceptions from them
        /// reach the caller rather than the message box.
        /// </summary>
        public void PutDatabaseOnline()
        {
            VirtualDatabaseWrapper db = tlMain.GetDataRecordByNode(tlMain.FocusedNode) as VirtualDatabaseWrapper;

            if (db == null || db.RestoreConfig == null)
            {
                return;
            }

            RestoreParameters rp = db.RestoreConfig.Parameters;

            CurrentSession session = Utilities.ConnectToServer(rp.RestoredServerName, string.Empty, this);

            if (session == null)
            {
                return;
            }

            string responseDatabaseName;
            string databaseName = rp.RestoredDatabaseName;

            // Repeats until the server reports the name as unique. Each clash opens RenameForm,
            // which edits databaseName by ref. If the form is cancelled, the method returns
            // without raising OnShowAttach.
            while (!Utilities.DatabaseNameIsUnique(session, databaseName, out responseDatabaseName))
            {
                if (!RenameForm.ShowRenameForm(this, ref databaseName))
                {
                    return;
                }
            }
            rp.RestoredDatabaseName = databaseName;

            try
            {
                //bring database online
                if (OnShowAttach != null)
                {
                    OnShowAttach(session, rp);
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                SelsaRen.Common.UI.Forms.MetroMessage.Exception(this, ex);
            }
        }

        /// <summary>
        /// Updates are wrapped in BeginUpdate/EndUpdate so the tree redraws once after refreshing,
        /// expanding, unchecking and fitting columns.
        /// </summary>
        public void RefreshDataSource()
        {
            PopulateDatasource();

            tlMain.BeginUpdate();
            tlMain.RefreshDataSource();
            tlMain.ExpandAll();
            tlMain.UncheckAll();
            tlMain.BestFitColumns();
            tlMain.EndUpdate();

            ChcekEmptyDataSource();            
        }

        #endregion
       
        #region [ Methods : Private ]

        /// <summary>
        /// With no backups, it reports all actions disabled and hides the whole layout, including
        /// the details pane. The tree shows only when at least one backup exists.
        /// </summary>
        private void ChcekEmptyDataSource()
        {
            if (m_dataSource.Count == 0)
            {
                OnSelectionChanged(false, false, false);
            }

            lcMain.Visible = m_dataSource.Count > 0;
        }

        /// <summary>
        /// Works only on a database node and needs a Yes answer. After removing the entry and
        /// reloading the engine's backups, it raises OnRefresh instead of rebuilding the tree
        /// itself.
        /// </summary>
        private void DeleteDatabaseFromHistory()
        {
            VirtualDatabaseWrapper db = tlMain.GetDataRecordByNode(tlMain.FocusedNode) as VirtualDatabaseWrapper;

            if (db == null || db.RestoreConfig == null)
            {
                return;
            }

            try
            {
                if (SelsaRen.Common.UI.Forms.MetroMessage.Question (this, GuiStrings.RemoveFromHistoryConformation, MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    return;
                }

                RestoreEngine.Instance.RemoveFromHistory(db.RestoreConfig.Parameters);
                RestoreEngine.Instance.RefreshBackups();

                if (OnRefresh != null)
                {
                    OnRefresh();
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                SelsaRen.Common.UI.Forms.MetroMessage.Exception(this, ex);
            }
        }

        private void InitDataSources()
        {
            // Clearing DataSource first makes the tree drop its binding before the new list is
            // assigned.
            tlMain.DataSource = null;

            m_dataSource    = new TreeDatasource();            
            tlMain.DataSource = m_dataSource;

            RefreshDataSource();
        }

        /// <summary>
        /// The order of these images sets the indices that VirtualDatabaseWrapper.ImageIndex refers
        /// to.
        /// </summary>
        private void InitImages()
        {
            imageCollection.Clear();

            imageCollection.AddImage(Resources.Server_small);                 // 0        
            imageCollection.AddImage(Resources.Database_small);               // 1  
            imageCollection.AddImage(Resources.Database_offline_small);       // 2    
        }

        /// <summary>
        /// Each backup goes under the server node whose caption equals its ServerName, and a node
        /// is created the first time a server appears. For example, backups A/db1, B/db2, A/db3
        /// give the roots A(db1, db3) and B(db2). The servers are then sorted by caption.
        /// </summary>
        private void PopulateDatasource()
        {
            var backups = RestoreEngine.Instance.Backups;

            m_dataSource.Clear();

            foreach (RestoreDatabaseConfigWrapper config in backups)
            {
                VirtualDatabaseWrapper serverNode = m_dataSource.Where(c => c.Caption == config.ServerName).FirstOrDefault();

                if (serverNode == null)
                {
                    serverNode = new VirtualDatabaseWrapper(config.ServerName);
                    m_dataSource.Add(serverNode);
                }


                serverNode.AddChild(new VirtualDatabaseWrapper(config));
            }

            m_dataSource.Sort((x, y) => string.Compare(x.Caption, y.Caption));
        }

        #endregion

        #region [ Datasource ]

        /// <summary>
        /// Supplies the tree in virtual mode, where the tree asks this list for cell text and child
        /// nodes. Only the Caption column gets data. The Button column's look comes from
        /// tlMain_CustomNodeCellEdit, and set requests are ignored.
        /// </summary>
        private class TreeDatasource : List<VirtualDatabaseWrapper>, TreeList.IVirtualTreeListData
        {
            void TreeList.IVirtualTreeListData.VirtualTreeGetCellValue(VirtualTreeGetCellValueInfo e)
            {
                VirtualDatabaseWrapper wrapper = e.Node as VirtualDatabaseWrapper;

                if (wrapper != null && e.Column.FieldName.Equals("Caption"))
                {
                    e.CellData = wrapper.Caption;
                }
            }

            void TreeList.IVirtualTreeListData.VirtualTreeGetChildNodes(VirtualTreeGetChildNodesInfo e)
            {
                VirtualDatabaseWrapper wrapper = e.Node as VirtualDatabaseWrapper;

                // For a leaf node, e.Children is left unset, so no expand button appears.
                if (wrapper != null && wrapper.HasChildren)
                {
                    e.Children = wrapper.Children;
                }
            }

            void TreeList.IVirtualTreeListData.VirtualTreeSetCellValue(VirtualTreeSetCellValueInfo e)
            {

            }
        }

        /// <summary>
        /// A node with a null RestoreConfig is a server node, and one with a RestoreConfig is a
        /// database node. Every handler below branches on that test.
        /// </summary>
        private class VirtualDatabaseWrapper
        {
            #region [ Methods ]

            public VirtualDatabaseWrapper(string serverName)
            {
                Caption    = serverName;
                ImageIndex = 0;
            }

            public VirtualDatabaseWrapper(RestoreDatabaseConfigWrapper config)
            {
                RestoreConfig = config;
                Caption       = config.DatabaseName;
                // Index 1 means online and index 2 means offline, matching the order in
                // InitImages.
                ImageIndex    = config.Online ? 1 : 2;
            }   

            #endregion

            #region [ Properties ]

            public string         Caption{ get; private set;}
            public List<VirtualDatabaseWrapper> Children { get; protected set; }            
            public bool           HasChildren { get { return Children != null && Children.Count > 0; } }
            public int            ImageIndex { get; private set; }
            public RestoreDatabaseConfigWrapper RestoreConfig { get; set; }

            #endregion

            #region [ Methods : Public ]

            /// <summary>
            /// Rebuilds and re-sorts Children on every add: online databases first, because
            /// descending on a bool puts true first, then by database name. Every child must
            /// therefore have a RestoreConfig.
            /// </summary>
            public void AddChild(VirtualDatabaseWrapper wrapper)
            {
                if (Children == null)
                {
                    Children = new List<VirtualDatabaseWrapper>();
                }

                Children.Add(wrapper);
                Children = Children.OrderByDescending(c => c.RestoreConfig.Online).ThenBy(c => c.RestoreConfig.DatabaseName).ToList();
            }

            #endregion
        }

        #endregion

        #region [ Events ]

        private void tlMain_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            VirtualDatabaseWrapper db = tlMain.GetDataRecordByNode(e.Node) as VirtualDatabaseWrapper;            

            if (db == null)
            {
                if (OnSelectionChanged != null)
                {
                    OnSelectionChanged(false, false, false);
                }

                return;
            }

            if (db.RestoreConfig == null)
            {
                // Server nodes always have at least one child, since PopulateDatasource creates
                // one only while adding a database to it.
                bool onlineExists = db.Children.Where(s => s.RestoreConfig.Online).Count() > 0;

                if (OnSelectionChanged != null)
                {
                    OnSelectionChanged(false, false, onlineExists);
                }

                // The server's details are built from the configs of all its databases.
                details.SetServerDetails((db.Children.Select(s => s.RestoreConfig).ToList()));
            }
            else
            {
                details.SetBackupDetails(db.RestoreConfig);

                if (OnSelectionChanged != null)
                {
                    OnSelectionChanged(!db.RestoreConfig.Online, db.RestoreConfig.Online, false);
                }
            }
        }

        private void ribeRemove_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            DeleteDatabaseFromHistory();
        }

        private void ribeAttach_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            PutDatabaseOnline();
        }

        private void ribeDettach_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            PutDatabaseOffline();
        }

        private void ribeDetachAll_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            PutAllServerDatabasesOffline();
        }

        /// <summary>
        /// Only offline database rows get the remove button. Server rows and online databases get
        /// the read-only text editor, so nothing is clickable there.
        /// </summary>
        private void tlMain_CustomNodeCellEdit(object sender, GetCustomNodeCellEditEventArgs e)
        {
            if (e.Column != tlcButton)
            {
                return;
            }

            VirtualDatabaseWrapper db = tlMain.GetDataRecordByNode(e.Node) as VirtualDatabaseWrapper;

            if (db == null || db.RestoreConfig == null || db.RestoreConfig.Online)
            {
                e.RepositoryItem = ribeNoEdit;
            }
            else
            {
                e.RepositoryItem = ribeRemove;
            }
        }

        private void tlMain_GetStateImage(object sender, GetStateImageEventArgs e)
        {
            VirtualDatabaseWrapper wrapper = tlMain.GetDataRecordByNode(e.Node) as VirtualDatabaseWrapper;

            if (wrapper == null)
            {
                return;
            }

            // ImageIndex is 0, 1 or 2 from the constructors, so this test always passes for
            // wrapper nodes.
            if (wrapper.ImageIndex >= 0)
            {
                e.NodeImageIndex = wrapper.ImageIndex;
            }
        }

        /// <summary>
        /// Uses the same condition as tlMain_CustomNodeCellEdit, so the button editor opens only on
        /// offline database rows. Both handlers must change together.
        /// </summary>
        private void tlMain_ShowingEditor(object sender, CancelEventArgs e)
        {
            VirtualDatabaseWrapper db = tlMain.GetDataRecordByNode(tlMain.FocusedNode) as VirtualDatabaseWrapper;

            if (db == null || db.RestoreConfig == null || db.RestoreConfig.Online)
            {
                e.Cancel = true;
                return;
            }
        }

        #endregion
    }
}
