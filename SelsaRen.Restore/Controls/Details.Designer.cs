namespace SelsaRen.Restore.Controls
{
    partial class Details
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Details));
            this.lcMain = new DevExpress.XtraLayout.LayoutControl();
            this.lblPointInTime = new DevExpress.XtraEditors.LabelControl();
            this.lblListTitle = new DevExpress.XtraEditors.LabelControl();
            this.lblTitle = new DevExpress.XtraEditors.LabelControl();
            this.pbDiskSpace = new DevExpress.XtraEditors.ProgressBarControl();
            this.lblRestorePath = new DevExpress.XtraEditors.LabelControl();
            this.tlDetails = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemButtonEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.imageCollection = new DevExpress.Utils.ImageCollection(this.components);
            this.lcgMain = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutTitle = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutDiskSpaceUsed = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutRestorePath = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutPointInTime = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.lcMain)).BeginInit();
            this.lcMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbDiskSpace.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tlDetails)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutTitle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutDiskSpaceUsed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutRestorePath)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutPointInTime)).BeginInit();
            this.SuspendLayout();
            // 
            // lcMain
            // 
            this.lcMain.AllowCustomization = false;
            this.lcMain.Controls.Add(this.lblPointInTime);
            this.lcMain.Controls.Add(this.lblListTitle);
            this.lcMain.Controls.Add(this.lblTitle);
            this.lcMain.Controls.Add(this.pbDiskSpace);
            this.lcMain.Controls.Add(this.lblRestorePath);
            this.lcMain.Controls.Add(this.tlDetails);
            this.lcMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lcMain.Location = new System.Drawing.Point(0, 0);
            this.lcMain.Name = "lcMain";
            this.lcMain.Root = this.lcgMain;
            this.lcMain.Size = new System.Drawing.Size(513, 480);
            this.lcMain.TabIndex = 0;
            this.lcMain.Text = "layoutControl1";
            // 
            // lblPointInTime
            // 
            this.lblPointInTime.Location = new System.Drawing.Point(106, 55);
            this.lblPointInTime.Name = "lblPointInTime";
            this.lblPointInTime.Size = new System.Drawing.Size(405, 16);
            this.lblPointInTime.StyleController = this.lcMain;
            this.lblPointInTime.TabIndex = 12;
            // 
            // lblListTitle
            // 
            this.lblListTitle.Location = new System.Drawing.Point(2, 105);
            this.lblListTitle.Name = "lblListTitle";
            this.lblListTitle.Size = new System.Drawing.Size(43, 13);
            this.lblListTitle.StyleController = this.lcMain;
            this.lblListTitle.TabIndex = 11;
            this.lblListTitle.Text = "Backups:";
            // 
            // lblTitle
            // 
            this.lblTitle.Appearance.FontSizeDelta = 2;
            this.lblTitle.Location = new System.Drawing.Point(2, 2);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(79, 17);
            this.lblTitle.StyleController = this.lcMain;
            this.lblTitle.TabIndex = 10;
            this.lblTitle.Text = "labelControl1";
            // 
            // pbDiskSpace
            // 
            this.pbDiskSpace.Location = new System.Drawing.Point(106, 33);
            this.pbDiskSpace.Name = "pbDiskSpace";
            this.pbDiskSpace.Properties.Maximum = 1000;
            this.pbDiskSpace.Properties.PercentView = false;
            this.pbDiskSpace.Properties.ReadOnly = true;
            this.pbDiskSpace.Properties.ShowTitle = true;
            this.pbDiskSpace.Properties.Step = 1;
            this.pbDiskSpace.Properties.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler(this.progressBarControl1_Properties_CustomDisplayText);
            this.pbDiskSpace.Size = new System.Drawing.Size(405, 18);
            this.pbDiskSpace.StyleController = this.lcMain;
            this.pbDiskSpace.TabIndex = 9;
            // 
            // lblRestorePath
            // 
            this.lblRestorePath.AutoEllipsis = true;
            this.lblRestorePath.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblRestorePath.Location = new System.Drawing.Point(106, 75);
            this.lblRestorePath.Name = "lblRestorePath";
            this.lblRestorePath.Size = new System.Drawing.Size(405, 16);
            this.lblRestorePath.StyleController = this.lcMain;
            this.lblRestorePath.TabIndex = 8;
            // 
            // tlDetails
            // 
            this.tlDetails.ActiveFilterEnabled = false;
            this.tlDetails.BestFitVisibleOnly = true;
            this.tlDetails.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn1});
            this.tlDetails.Cursor = System.Windows.Forms.Cursors.Default;
            this.tlDetails.DataMember = "Children";
            this.tlDetails.Location = new System.Drawing.Point(2, 122);
            this.tlDetails.Name = "tlDetails";
            this.tlDetails.OptionsBehavior.AllowExpandOnDblClick = false;
            this.tlDetails.OptionsBehavior.ShowToolTips = false;
            this.tlDetails.OptionsClipboard.AllowCopy = DevExpress.Utils.DefaultBoolean.False;
            this.tlDetails.OptionsCustomization.AllowBandMoving = false;
            this.tlDetails.OptionsCustomization.AllowBandResizing = false;
            this.tlDetails.OptionsCustomization.AllowColumnMoving = false;
            this.tlDetails.OptionsCustomization.AllowColumnResizing = false;
            this.tlDetails.OptionsCustomization.AllowQuickHideColumns = false;
            this.tlDetails.OptionsCustomization.ShowBandsInCustomizationForm = false;
            this.tlDetails.OptionsFilter.AllowFilterEditor = false;
            this.tlDetails.OptionsMenu.EnableColumnMenu = false;
            this.tlDetails.OptionsMenu.EnableFooterMenu = false;
            this.tlDetails.OptionsMenu.ShowAutoFilterRowItem = false;
            this.tlDetails.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.tlDetails.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.tlDetails.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.None;
            this.tlDetails.OptionsView.ShowButtons = false;
            this.tlDetails.OptionsView.ShowHorzLines = false;
            this.tlDetails.OptionsView.ShowIndicator = false;
            this.tlDetails.OptionsView.ShowPreview = true;
            this.tlDetails.OptionsView.ShowRoot = false;
            this.tlDetails.OptionsView.ShowVertLines = false;
            this.tlDetails.ParentFieldName = "";
            this.tlDetails.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemButtonEdit1});
            this.tlDetails.ShowButtonMode = DevExpress.XtraTreeList.ShowButtonModeEnum.ShowAlways;
            this.tlDetails.Size = new System.Drawing.Size(509, 356);
            this.tlDetails.StateImageList = this.imageCollection;
            this.tlDetails.TabIndex = 7;
            this.tlDetails.GetStateImage += new DevExpress.XtraTreeList.GetStateImageEventHandler(this.tlDetails_GetStateImage);
            this.tlDetails.BeforeCollapse += new DevExpress.XtraTreeList.BeforeCollapseEventHandler(this.tlDetails_BeforeCollapse);
            // 
            // treeListColumn1
            // 
            this.treeListColumn1.Caption = "Name";
            this.treeListColumn1.FieldName = "Caption";
            this.treeListColumn1.MinWidth = 52;
            this.treeListColumn1.Name = "treeListColumn1";
            this.treeListColumn1.OptionsColumn.AllowEdit = false;
            this.treeListColumn1.OptionsColumn.AllowSort = false;
            this.treeListColumn1.Visible = true;
            this.treeListColumn1.VisibleIndex = 0;
            this.treeListColumn1.Width = 600;
            // 
            // repositoryItemButtonEdit1
            // 
            serializableAppearanceObject1.BackColor = System.Drawing.Color.Transparent;
            serializableAppearanceObject1.Options.UseBackColor = true;
            serializableAppearanceObject2.BackColor = System.Drawing.Color.Transparent;
            serializableAppearanceObject2.Options.UseBackColor = true;
            serializableAppearanceObject3.BackColor = System.Drawing.Color.Transparent;
            serializableAppearanceObject3.Options.UseBackColor = true;
            serializableAppearanceObject4.BackColor = System.Drawing.Color.Transparent;
            serializableAppearanceObject4.Options.UseBackColor = true;
            this.repositoryItemButtonEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, global::SelsaRen.Restore.Properties.Resources.Delete_small, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, serializableAppearanceObject2, serializableAppearanceObject3, serializableAppearanceObject4, "", null, null, true)});
            this.repositoryItemButtonEdit1.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
            this.repositoryItemButtonEdit1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // imageCollection
            // 
            this.imageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection.ImageStream")));
            // 
            // lcgMain
            // 
            this.lcgMain.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.lcgMain.GroupBordersVisible = false;
            this.lcgMain.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem3,
            this.layoutTitle,
            this.layoutControlItem1,
            this.layoutDiskSpaceUsed,
            this.layoutRestorePath,
            this.layoutPointInTime});
            this.lcgMain.Location = new System.Drawing.Point(0, 0);
            this.lcgMain.Name = "lcgMain";
            this.lcgMain.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.lcgMain.Size = new System.Drawing.Size(513, 480);
            this.lcgMain.TextVisible = false;
            // 
            // layoutControlItem3
            // 
            this.layoutControlItem3.Control = this.tlDetails;
            this.layoutControlItem3.Location = new System.Drawing.Point(0, 120);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Size = new System.Drawing.Size(513, 360);
            this.layoutControlItem3.Text = "Virtual databases:";
            this.layoutControlItem3.TextLocation = DevExpress.Utils.Locations.Right;
            this.layoutControlItem3.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem3.TextVisible = false;
            // 
            // layoutTitle
            // 
            this.layoutTitle.AppearanceItemCaption.FontSizeDelta = 2;
            this.layoutTitle.AppearanceItemCaption.Options.UseFont = true;
            this.layoutTitle.Control = this.lblTitle;
            this.layoutTitle.Location = new System.Drawing.Point(0, 0);
            this.layoutTitle.Name = "layoutTitle";
            this.layoutTitle.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 2, 12);
            this.layoutTitle.Size = new System.Drawing.Size(513, 31);
            this.layoutTitle.Text = " ";
            this.layoutTitle.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
            this.layoutTitle.TextSize = new System.Drawing.Size(0, 0);
            this.layoutTitle.TextToControlDistance = 0;
            this.layoutTitle.TextVisible = false;
            this.layoutTitle.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.lblListTitle;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 103);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(513, 17);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // layoutDiskSpaceUsed
            // 
            this.layoutDiskSpaceUsed.Control = this.pbDiskSpace;
            this.layoutDiskSpaceUsed.Image = global::SelsaRen.Restore.Properties.Resources.Hard_Drive_Information_small;
            this.layoutDiskSpaceUsed.Location = new System.Drawing.Point(0, 31);
            this.layoutDiskSpaceUsed.Name = "layoutDiskSpaceUsed";
            this.layoutDiskSpaceUsed.Size = new System.Drawing.Size(513, 22);
            this.layoutDiskSpaceUsed.Text = "Disk space used:";
            this.layoutDiskSpaceUsed.TextSize = new System.Drawing.Size(101, 16);
            // 
            // layoutRestorePath
            // 
            this.layoutRestorePath.Control = this.lblRestorePath;
            this.layoutRestorePath.Image = global::SelsaRen.Restore.Properties.Resources.Folder_Closed_small;
            this.layoutRestorePath.Location = new System.Drawing.Point(0, 73);
            this.layoutRestorePath.Name = "layoutRestorePath";
            this.layoutRestorePath.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 2, 12);
            this.layoutRestorePath.Size = new System.Drawing.Size(513, 30);
            this.layoutRestorePath.Text = "Restore path:";
            this.layoutRestorePath.TextSize = new System.Drawing.Size(101, 16);
            // 
            // layoutPointInTime
            // 
            this.layoutPointInTime.Control = this.lblPointInTime;
            this.layoutPointInTime.Image = global::SelsaRen.Restore.Properties.Resources.Date_Time_small;
            this.layoutPointInTime.Location = new System.Drawing.Point(0, 53);
            this.layoutPointInTime.Name = "layoutPointInTime";
            this.layoutPointInTime.Size = new System.Drawing.Size(513, 20);
            this.layoutPointInTime.Text = "Point in time:";
            this.layoutPointInTime.TextSize = new System.Drawing.Size(101, 16);
            // 
            // Details
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lcMain);
            this.Name = "Details";
            this.Size = new System.Drawing.Size(513, 480);
            ((System.ComponentModel.ISupportInitialize)(this.lcMain)).EndInit();
            this.lcMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbDiskSpace.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tlDetails)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcgMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutTitle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutDiskSpaceUsed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutRestorePath)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutPointInTime)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraLayout.LayoutControl lcMain;
        private DevExpress.XtraLayout.LayoutControlGroup lcgMain;
        private DevExpress.XtraEditors.ProgressBarControl pbDiskSpace;
        private DevExpress.XtraEditors.LabelControl lblRestorePath;
        private DevExpress.XtraTreeList.TreeList tlDetails;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit1;
        private DevExpress.XtraLayout.LayoutControlItem layoutDiskSpaceUsed;
        private DevExpress.XtraLayout.LayoutControlItem layoutRestorePath;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.Utils.ImageCollection imageCollection;
        private DevExpress.XtraEditors.LabelControl lblTitle;
        private DevExpress.XtraLayout.LayoutControlItem layoutTitle;
        private DevExpress.XtraEditors.LabelControl lblListTitle;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraEditors.LabelControl lblPointInTime;
        private DevExpress.XtraLayout.LayoutControlItem layoutPointInTime;
    }
}
