namespace SelsaRen.Restore.Controls
{
    partial class MainGrid
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject5 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject6 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject7 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject8 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject9 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject10 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject11 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject12 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject13 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject14 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject15 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject16 = new DevExpress.Utils.SerializableAppearanceObject();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainGrid));
            this.tlMain = new DevExpress.XtraTreeList.TreeList();
            this.tlcCaption = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcButton = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ribeRemove = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.ribeDettach = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.ribeDetachAll = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.ribeAttach = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.ribeNoEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.imageCollection = new DevExpress.Utils.ImageCollection(this.components);
            this.lcMain = new DevExpress.XtraLayout.LayoutControl();
            this.splitContainer = new DevExpress.XtraEditors.SplitContainerControl();
            this.details = new Details();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.tlMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribeRemove)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribeDettach)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribeDetachAll)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribeAttach)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribeNoEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcMain)).BeginInit();
            this.lcMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            this.SuspendLayout();
            // 
            // tlMain
            // 
            this.tlMain.ActiveFilterEnabled = false;
            this.tlMain.BestFitVisibleOnly = true;
            this.tlMain.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tlcCaption,
            this.tlcButton});
            this.tlMain.Cursor = System.Windows.Forms.Cursors.Default;
            this.tlMain.DataMember = "Children";
            this.tlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlMain.Location = new System.Drawing.Point(0, 0);
            this.tlMain.Name = "tlMain";
            this.tlMain.OptionsBehavior.ShowToolTips = false;
            this.tlMain.OptionsClipboard.AllowCopy = DevExpress.Utils.DefaultBoolean.False;
            this.tlMain.OptionsCustomization.AllowBandMoving = false;
            this.tlMain.OptionsCustomization.AllowBandResizing = false;
            this.tlMain.OptionsCustomization.AllowColumnMoving = false;
            this.tlMain.OptionsCustomization.AllowColumnResizing = false;
            this.tlMain.OptionsCustomization.AllowQuickHideColumns = false;
            this.tlMain.OptionsCustomization.ShowBandsInCustomizationForm = false;
            this.tlMain.OptionsFilter.AllowFilterEditor = false;
            this.tlMain.OptionsMenu.EnableColumnMenu = false;
            this.tlMain.OptionsMenu.EnableFooterMenu = false;
            this.tlMain.OptionsMenu.ShowAutoFilterRowItem = false;
            this.tlMain.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.tlMain.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.None;
            this.tlMain.OptionsView.ShowHorzLines = false;
            this.tlMain.OptionsView.ShowIndicator = false;
            this.tlMain.OptionsView.ShowPreview = true;
            this.tlMain.OptionsView.ShowRoot = false;
            this.tlMain.OptionsView.ShowVertLines = false;
            this.tlMain.ParentFieldName = "";
            this.tlMain.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.ribeRemove,
            this.ribeDettach,
            this.ribeDetachAll,
            this.ribeAttach,
            this.ribeNoEdit});
            this.tlMain.ShowButtonMode = DevExpress.XtraTreeList.ShowButtonModeEnum.ShowAlways;
            this.tlMain.Size = new System.Drawing.Size(200, 249);
            this.tlMain.StateImageList = this.imageCollection;
            this.tlMain.TabIndex = 1;
            this.tlMain.GetStateImage += new DevExpress.XtraTreeList.GetStateImageEventHandler(this.tlMain_GetStateImage);
            this.tlMain.CustomNodeCellEdit += new DevExpress.XtraTreeList.GetCustomNodeCellEditEventHandler(this.tlMain_CustomNodeCellEdit);
            this.tlMain.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.tlMain_FocusedNodeChanged);
            this.tlMain.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.tlMain_ShowingEditor);
            // 
            // tlcCaption
            // 
            this.tlcCaption.Caption = "Name";
            this.tlcCaption.FieldName = "Caption";
            this.tlcCaption.MinWidth = 52;
            this.tlcCaption.Name = "tlcCaption";
            this.tlcCaption.OptionsColumn.AllowEdit = false;
            this.tlcCaption.OptionsColumn.AllowMove = false;
            this.tlcCaption.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcCaption.OptionsColumn.AllowSort = false;
            this.tlcCaption.Visible = true;
            this.tlcCaption.VisibleIndex = 0;
            this.tlcCaption.Width = 600;
            // 
            // tlcButton
            // 
            this.tlcButton.Caption = "Button";
            this.tlcButton.FieldName = "Button";
            this.tlcButton.Name = "tlcButton";
            this.tlcButton.OptionsColumn.AllowMove = false;
            this.tlcButton.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcButton.OptionsColumn.FixedWidth = true;
            this.tlcButton.ShowButtonMode = DevExpress.XtraTreeList.ShowButtonModeEnum.ShowAlways;
            this.tlcButton.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Bound;
            this.tlcButton.Visible = true;
            this.tlcButton.VisibleIndex = 1;
            this.tlcButton.Width = 24;
            // 
            // ribeRemove
            // 
            serializableAppearanceObject1.BackColor = System.Drawing.Color.Transparent;
            serializableAppearanceObject1.Options.UseBackColor = true;
            serializableAppearanceObject2.BackColor = System.Drawing.Color.Transparent;
            serializableAppearanceObject2.Options.UseBackColor = true;
            serializableAppearanceObject3.BackColor = System.Drawing.Color.Transparent;
            serializableAppearanceObject3.Options.UseBackColor = true;
            serializableAppearanceObject4.BackColor = System.Drawing.Color.Transparent;
            serializableAppearanceObject4.Options.UseBackColor = true;
            this.ribeRemove.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleLeft, global::SelsaRen.Restore.Properties.Resources.Delete_small, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, serializableAppearanceObject2, serializableAppearanceObject3, serializableAppearanceObject4, "", null, null, true)});
            this.ribeRemove.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.ribeRemove.Name = "ribeRemove";
            this.ribeRemove.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.ribeRemove.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ribeRemove_ButtonClick);
            // 
            // ribeDettach
            // 
            serializableAppearanceObject5.BackColor = System.Drawing.Color.Transparent;
            serializableAppearanceObject5.Options.UseBackColor = true;
            serializableAppearanceObject6.BackColor = System.Drawing.Color.Transparent;
            serializableAppearanceObject6.Options.UseBackColor = true;
            serializableAppearanceObject7.BackColor = System.Drawing.Color.Transparent;
            serializableAppearanceObject7.Options.UseBackColor = true;
            serializableAppearanceObject8.BackColor = System.Drawing.Color.Transparent;
            serializableAppearanceObject8.Options.UseBackColor = true;
            this.ribeDettach.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleLeft, global::SelsaRen.Restore.Properties.Resources.Detach_small, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject5, serializableAppearanceObject6, serializableAppearanceObject7, serializableAppearanceObject8, "", null, null, true)});
            this.ribeDettach.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.ribeDettach.Name = "ribeDettach";
            this.ribeDettach.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.ribeDettach.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ribeDettach_ButtonClick);
            // 
            // ribeDetachAll
            // 
            serializableAppearanceObject9.BackColor = System.Drawing.Color.Transparent;
            serializableAppearanceObject9.Options.UseBackColor = true;
            serializableAppearanceObject10.BackColor = System.Drawing.Color.Transparent;
            serializableAppearanceObject10.Options.UseBackColor = true;
            serializableAppearanceObject11.BackColor = System.Drawing.Color.Transparent;
            serializableAppearanceObject11.Options.UseBackColor = true;
            serializableAppearanceObject12.BackColor = System.Drawing.Color.Transparent;
            serializableAppearanceObject12.Options.UseBackColor = true;
            this.ribeDetachAll.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleLeft, global::SelsaRen.Restore.Properties.Resources.DetachAll_small, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject9, serializableAppearanceObject10, serializableAppearanceObject11, serializableAppearanceObject12, "", null, null, true)});
            this.ribeDetachAll.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.ribeDetachAll.Name = "ribeDetachAll";
            this.ribeDetachAll.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.ribeDetachAll.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ribeDetachAll_ButtonClick);
            // 
            // ribeAttach
            // 
            serializableAppearanceObject13.BackColor = System.Drawing.Color.Transparent;
            serializableAppearanceObject13.Options.UseBackColor = true;
            serializableAppearanceObject14.BackColor = System.Drawing.Color.Transparent;
            serializableAppearanceObject14.Options.UseBackColor = true;
            serializableAppearanceObject15.BackColor = System.Drawing.Color.Transparent;
            serializableAppearanceObject15.Options.UseBackColor = true;
            serializableAppearanceObject16.BackColor = System.Drawing.Color.Transparent;
            serializableAppearanceObject16.Options.UseBackColor = true;
            this.ribeAttach.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleLeft, global::SelsaRen.Restore.Properties.Resources.Attach_small, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject13, serializableAppearanceObject14, serializableAppearanceObject15, serializableAppearanceObject16, "", null, null, true)});
            this.ribeAttach.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.ribeAttach.Name = "ribeAttach";
            this.ribeAttach.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.ribeAttach.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ribeAttach_ButtonClick);
            // 
            // ribeNoEdit
            // 
            this.ribeNoEdit.Name = "ribeNoEdit";
            this.ribeNoEdit.ReadOnly = true;
            // 
            // imageCollection
            // 
            this.imageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection.ImageStream")));
            // 
            // lcMain
            // 
            this.lcMain.AllowCustomization = false;
            this.lcMain.Controls.Add(this.splitContainer);
            this.lcMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lcMain.Location = new System.Drawing.Point(0, 0);
            this.lcMain.Name = "lcMain";
            this.lcMain.Root = this.layoutControlGroup1;
            this.lcMain.Size = new System.Drawing.Size(553, 273);
            this.lcMain.TabIndex = 2;
            this.lcMain.Text = "layoutControl1";
            // 
            // splitContainer
            // 
            this.splitContainer.Location = new System.Drawing.Point(12, 12);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Panel1.Controls.Add(this.tlMain);
            this.splitContainer.Panel1.MinSize = 200;
            this.splitContainer.Panel1.Text = "Panel1";
            this.splitContainer.Panel2.Controls.Add(this.details);
            this.splitContainer.Panel2.MinSize = 200;
            this.splitContainer.Panel2.Text = "Panel2";
            this.splitContainer.Size = new System.Drawing.Size(529, 249);
            this.splitContainer.SplitterPosition = 152;
            this.splitContainer.TabIndex = 4;
            this.splitContainer.Text = "splitContainerControl1";
            // 
            // details
            // 
            this.details.Dock = System.Windows.Forms.DockStyle.Fill;
            this.details.Location = new System.Drawing.Point(0, 0);
            this.details.Name = "details";
            this.details.Size = new System.Drawing.Size(317, 249);
            this.details.TabIndex = 0;
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem2});
            this.layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup1.Name = "Root";
            this.layoutControlGroup1.Size = new System.Drawing.Size(553, 273);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.splitContainer;
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new System.Drawing.Size(533, 253);
            this.layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem2.TextVisible = false;
            // 
            // MainGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lcMain);
            this.Name = "MainGrid";
            this.Size = new System.Drawing.Size(553, 273);
            ((System.ComponentModel.ISupportInitialize)(this.tlMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribeRemove)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribeDettach)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribeDetachAll)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribeAttach)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribeNoEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcMain)).EndInit();
            this.lcMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraTreeList.TreeList tlMain;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcCaption;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit ribeRemove;
        private DevExpress.XtraLayout.LayoutControl lcMain;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.Utils.ImageCollection imageCollection;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit ribeDettach;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit ribeDetachAll;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit ribeAttach;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcButton;
        private DevExpress.XtraEditors.SplitContainerControl splitContainer;
        private Details details;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit ribeNoEdit;
    }
}
