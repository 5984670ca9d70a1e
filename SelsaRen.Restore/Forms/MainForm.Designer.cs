namespace SelsaRen.Restore.Forms
{
    partial class MainForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.ribbon = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
            this.btnSendLogs = new DevExpress.XtraBars.BarButtonItem();
            this.btnSupportCenter = new DevExpress.XtraBars.BarButtonItem();
            this.btnProductPage = new DevExpress.XtraBars.BarButtonItem();
            this.btnAbout = new DevExpress.XtraBars.BarButtonItem();
            this.btnContactUs = new DevExpress.XtraBars.BarButtonItem();
            this.btnActivate = new DevExpress.XtraBars.BarButtonItem();
            this.btnGetUpdates = new DevExpress.XtraBars.BarButtonItem();
            this.btnApplicationOptions = new DevExpress.XtraBars.BarButtonItem();
            this.lblTrial = new DevExpress.XtraBars.BarStaticItem();
            this.btnAddDatabase = new DevExpress.XtraBars.BarButtonItem();
            this.btnServiceGetHelp = new DevExpress.XtraBars.BarButtonItem();
            this.btnContactUsService = new DevExpress.XtraBars.BarButtonItem();
            this.btnAttach = new DevExpress.XtraBars.BarButtonItem();
            this.btnDetach = new DevExpress.XtraBars.BarButtonItem();
            this.btnDetachAll = new DevExpress.XtraBars.BarButtonItem();
            this.rpHome = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rgRestore = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgTools = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpServiceUnavailable = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rpgServiceUnavailable = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpResources = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rpgSupport = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgAbout = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgPurchaseAndUpgrade = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonStatusBar = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
            this.ribbonPage1 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ppConnecting = new DevExpress.XtraWaitForm.ProgressPanel();
            this.gtWarning = new SelsaRen.Common.UI.Controls.GroupTitle();
            this.tlpWarning = new System.Windows.Forms.TableLayoutPanel();
            this.wizard = new SelsaRen.Restore.Controls.Wizard();
            this.processRestore = new SelsaRen.Restore.Controls.ProcessRestore();
            this.mainGrid = new SelsaRen.Restore.Controls.MainGrid();
            ((System.ComponentModel.ISupportInitialize) (this.ribbon)).BeginInit();
            this.tlpWarning.SuspendLayout();
            this.SuspendLayout();
            // 
            // ribbon
            // 
            this.ribbon.AllowMinimizeRibbon = false;
            this.ribbon.ExpandCollapseItem.Id = 0;
            this.ribbon.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbon.ExpandCollapseItem,
            this.btnHelp,
            this.btnSendLogs,
            this.btnSupportCenter,
            this.btnProductPage,
            this.btnAbout,
            this.btnContactUs,
            this.btnActivate,
            this.btnGetUpdates,
            this.btnApplicationOptions,
            this.lblTrial,
            this.btnAddDatabase,
            this.btnServiceGetHelp,
            this.btnContactUsService,
            this.btnAttach,
            this.btnDetach,
            this.btnDetachAll});
            this.ribbon.Location = new System.Drawing.Point(0, 0);
            this.ribbon.MaxItemId = 31;
            this.ribbon.Name = "ribbon";
            this.ribbon.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.rpHome,
            this.rpServiceUnavailable,
            this.rpResources});
            this.ribbon.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonControlStyle.MacOffice;
            this.ribbon.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbon.ShowExpandCollapseButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbon.ShowToolbarCustomizeItem = false;
            this.ribbon.Size = new System.Drawing.Size(698, 147);
            this.ribbon.StatusBar = this.ribbonStatusBar;
            this.ribbon.Toolbar.ShowCustomizeItem = false;
            this.ribbon.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;
            // 
            // btnHelp
            // 
            this.btnHelp.Caption = "Help";
            this.btnHelp.Glyph = global::SelsaRen.Restore.Properties.Resources.Help;
            this.btnHelp.Id = 1;
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.btnHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnHelp_ItemClick);
            // 
            // btnSendLogs
            // 
            this.btnSendLogs.Caption = "Send logs";
            this.btnSendLogs.Glyph = global::SelsaRen.Restore.Properties.Resources.Send_Logs;
            this.btnSendLogs.Id = 2;
            this.btnSendLogs.Name = "btnSendLogs";
            this.btnSendLogs.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.btnSendLogs.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnSendLogs_ItemClick);
            // 
            // btnSupportCenter
            // 
            this.btnSupportCenter.Caption = "Support center";
            this.btnSupportCenter.Glyph = global::SelsaRen.Restore.Properties.Resources.Support_Center;
            this.btnSupportCenter.Id = 3;
            this.btnSupportCenter.Name = "btnSupportCenter";
            this.btnSupportCenter.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.btnSupportCenter.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnSupportCenter_ItemClick);
            // 
            // btnProductPage
            // 
            this.btnProductPage.Caption = "Product page";
            this.btnProductPage.Glyph = global::SelsaRen.Restore.Properties.Resources.Product_Page;
            this.btnProductPage.Id = 4;
            this.btnProductPage.Name = "btnProductPage";
            this.btnProductPage.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.btnProductPage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnProductPage_ItemClick);
            // 
            // btnAbout
            // 
            this.btnAbout.Caption = "About";
            this.btnAbout.Glyph = global::SelsaRen.Restore.Properties.Resources.About;
            this.btnAbout.Id = 5;
            this.btnAbout.Name = "btnAbout";
            this.btnAbout.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.btnAbout.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnAbout_ItemClick);
            // 
            // btnContactUs
            // 
            this.btnContactUs.Caption = "Contact us";
            this.btnContactUs.Glyph = global::SelsaRen.Restore.Properties.Resources.Contact_Us;
            this.btnContactUs.Id = 6;
            this.btnContactUs.Name = "btnContactUs";
            this.btnContactUs.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.btnContactUs.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnContactUs_ItemClick);
            // 
            // btnActivate
            // 
            this.btnActivate.Caption = "Activate";
            this.btnActivate.Glyph = global::SelsaRen.Restore.Properties.Resources.Activation;
            this.btnActivate.Id = 7;
            this.btnActivate.Name = "btnActivate";
            this.btnActivate.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.btnActivate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnActivate_ItemClick);
            // 
            // btnGetUpdates
            // 
            this.btnGetUpdates.Caption = "Get updates";
            this.btnGetUpdates.Glyph = global::SelsaRen.Restore.Properties.Resources.Update;
            this.btnGetUpdates.Id = 8;
            this.btnGetUpdates.Name = "btnGetUpdates";
            this.btnGetUpdates.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.btnGetUpdates.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnGetUpdates_ItemClick);
            // 
            // btnApplicationOptions
            // 
            this.btnApplicationOptions.Caption = "Options";
            this.btnApplicationOptions.Glyph = global::SelsaRen.Restore.Properties.Resources.Tools;
            this.btnApplicationOptions.Id = 15;
            this.btnApplicationOptions.Name = "btnApplicationOptions";
            this.btnApplicationOptions.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.btnApplicationOptions.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnApplicationOptions_ItemClick);
            // 
            // lblTrial
            // 
            this.lblTrial.Caption = "Trial version";
            this.lblTrial.Glyph = global::SelsaRen.Restore.Properties.Resources.Warning_small;
            this.lblTrial.Id = 19;
            this.lblTrial.Name = "lblTrial";
            this.lblTrial.TextAlignment = System.Drawing.StringAlignment.Near;
            this.lblTrial.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // btnAddDatabase
            // 
            this.btnAddDatabase.Caption = "Add virtual database";
            this.btnAddDatabase.Glyph = global::SelsaRen.Restore.Properties.Resources.Database_Add;
            this.btnAddDatabase.Id = 22;
            this.btnAddDatabase.Name = "btnAddDatabase";
            this.btnAddDatabase.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.btnAddDatabase.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnAddDatabase_ItemClick);
            // 
            // btnServiceGetHelp
            // 
            this.btnServiceGetHelp.Caption = "Get help";
            this.btnServiceGetHelp.Glyph = global::SelsaRen.Restore.Properties.Resources.Send_Logs;
            this.btnServiceGetHelp.Id = 24;
            this.btnServiceGetHelp.Name = "btnServiceGetHelp";
            this.btnServiceGetHelp.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.btnServiceGetHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnSendLogs_ItemClick);
            // 
            // btnContactUsService
            // 
            this.btnContactUsService.Caption = "Contact us";
            this.btnContactUsService.Glyph = global::SelsaRen.Restore.Properties.Resources.Contact_Us;
            this.btnContactUsService.Id = 26;
            this.btnContactUsService.Name = "btnContactUsService";
            this.btnContactUsService.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.btnContactUsService.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnContactUs_ItemClick);
            // 
            // btnAttach
            // 
            this.btnAttach.Caption = "Attach";
            this.btnAttach.Glyph = global::SelsaRen.Restore.Properties.Resources.Database_attach;
            this.btnAttach.Id = 27;
            this.btnAttach.Name = "btnAttach";
            this.btnAttach.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.btnAttach.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnAttach_ItemClick);
            // 
            // btnDetach
            // 
            this.btnDetach.Caption = "Detach";
            this.btnDetach.Glyph = global::SelsaRen.Restore.Properties.Resources.Database_detach;
            this.btnDetach.Id = 28;
            this.btnDetach.Name = "btnDetach";
            this.btnDetach.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.btnDetach.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDetach_ItemClick);
            // 
            // btnDetachAll
            // 
            this.btnDetachAll.Caption = "Detach all";
            this.btnDetachAll.Glyph = global::SelsaRen.Restore.Properties.Resources.Server_detachall;
            this.btnDetachAll.Id = 29;
            this.btnDetachAll.Name = "btnDetachAll";
            this.btnDetachAll.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.btnDetachAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDetachAll_ItemClick);
            // 
            // rpHome
            // 
            this.rpHome.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rgRestore,
            this.rpgTools});
            this.rpHome.Name = "rpHome";
            this.rpHome.Text = "Home";
            this.rpHome.Visible = false;
            // 
            // rgRestore
            // 
            this.rgRestore.ItemLinks.Add(this.btnAddDatabase);
            this.rgRestore.ItemLinks.Add(this.btnAttach);
            this.rgRestore.ItemLinks.Add(this.btnDetach);
            this.rgRestore.ItemLinks.Add(this.btnDetachAll);
            this.rgRestore.Name = "rgRestore";
            this.rgRestore.ShowCaptionButton = false;
            this.rgRestore.Text = "Restore";
            // 
            // rpgTools
            // 
            this.rpgTools.ItemLinks.Add(this.btnApplicationOptions);
            this.rpgTools.Name = "rpgTools";
            this.rpgTools.ShowCaptionButton = false;
            this.rpgTools.Text = "Tools";
            // 
            // rpServiceUnavailable
            // 
            this.rpServiceUnavailable.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgServiceUnavailable});
            this.rpServiceUnavailable.Name = "rpServiceUnavailable";
            this.rpServiceUnavailable.Text = "Help";
            this.rpServiceUnavailable.Visible = false;
            // 
            // rpgServiceUnavailable
            // 
            this.rpgServiceUnavailable.ItemLinks.Add(this.btnServiceGetHelp);
            this.rpgServiceUnavailable.ItemLinks.Add(this.btnContactUsService);
            this.rpgServiceUnavailable.Name = "rpgServiceUnavailable";
            this.rpgServiceUnavailable.ShowCaptionButton = false;
            // 
            // rpResources
            // 
            this.rpResources.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgSupport,
            this.rpgAbout,
            this.rpgPurchaseAndUpgrade});
            this.rpResources.Name = "rpResources";
            this.rpResources.Text = "Resources";
            this.rpResources.Visible = false;
            // 
            // rpgSupport
            // 
            this.rpgSupport.ItemLinks.Add(this.btnHelp);
            this.rpgSupport.ItemLinks.Add(this.btnSendLogs);
            this.rpgSupport.ItemLinks.Add(this.btnSupportCenter);
            this.rpgSupport.ItemLinks.Add(this.btnProductPage);
            this.rpgSupport.Name = "rpgSupport";
            this.rpgSupport.ShowCaptionButton = false;
            this.rpgSupport.Text = "Support";
            // 
            // rpgAbout
            // 
            this.rpgAbout.AllowTextClipping = false;
            this.rpgAbout.ItemLinks.Add(this.btnAbout);
            this.rpgAbout.Name = "rpgAbout";
            this.rpgAbout.ShowCaptionButton = false;
            this.rpgAbout.Text = "About";
            // 
            // rpgPurchaseAndUpgrade
            // 
            this.rpgPurchaseAndUpgrade.ItemLinks.Add(this.btnContactUs);
            this.rpgPurchaseAndUpgrade.ItemLinks.Add(this.btnActivate);
            this.rpgPurchaseAndUpgrade.ItemLinks.Add(this.btnGetUpdates);
            this.rpgPurchaseAndUpgrade.Name = "rpgPurchaseAndUpgrade";
            this.rpgPurchaseAndUpgrade.ShowCaptionButton = false;
            this.rpgPurchaseAndUpgrade.Text = "Purchase and upgrade";
            // 
            // ribbonStatusBar
            // 
            this.ribbonStatusBar.ItemLinks.Add(this.lblTrial);
            this.ribbonStatusBar.Location = new System.Drawing.Point(0, 526);
            this.ribbonStatusBar.Name = "ribbonStatusBar";
            this.ribbonStatusBar.Ribbon = this.ribbon;
            this.ribbonStatusBar.Size = new System.Drawing.Size(698, 23);
            // 
            // ribbonPage1
            // 
            this.ribbonPage1.Name = "ribbonPage1";
            this.ribbonPage1.Text = "Resources";
            // 
            // ppConnecting
            // 
            this.ppConnecting.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.ppConnecting.Appearance.Options.UseBackColor = true;
            this.ppConnecting.Caption = "Connecting to SelsaRen Restore service";
            this.ppConnecting.ContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.ppConnecting.Description = "Please wait...";
            this.ppConnecting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ppConnecting.Location = new System.Drawing.Point(0, 147);
            this.ppConnecting.Name = "ppConnecting";
            this.ppConnecting.Size = new System.Drawing.Size(698, 379);
            this.ppConnecting.TabIndex = 2;
            this.ppConnecting.Text = "progressPanel1";
            // 
            // gtWarning
            // 
            this.gtWarning.AutoSize = true;
            this.gtWarning.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gtWarning.BottomSpacing = true;
            this.gtWarning.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gtWarning.Image = global::SelsaRen.Restore.Properties.Resources.Warning;
            this.gtWarning.Location = new System.Drawing.Point(171, 159);
            this.gtWarning.Name = "gtWarning";
            this.gtWarning.Size = new System.Drawing.Size(356, 60);
            this.gtWarning.TabIndex = 5;
            this.gtWarning.Title = "SelsaRen Restore service is currently unavailable";
            this.gtWarning.TopSpacing = true;
            this.gtWarning.Visible = false;
            // 
            // tlpWarning
            // 
            this.tlpWarning.ColumnCount = 3;
            this.tlpWarning.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpWarning.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpWarning.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpWarning.Controls.Add(this.gtWarning, 1, 1);
            this.tlpWarning.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpWarning.Location = new System.Drawing.Point(0, 147);
            this.tlpWarning.Name = "tlpWarning";
            this.tlpWarning.RowCount = 3;
            this.tlpWarning.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpWarning.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpWarning.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpWarning.Size = new System.Drawing.Size(698, 379);
            this.tlpWarning.TabIndex = 8;
            // 
            // wizard
            // 
            this.wizard.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizard.Location = new System.Drawing.Point(0, 147);
            this.wizard.Name = "wizard";
            this.wizard.Size = new System.Drawing.Size(698, 379);
            this.wizard.TabIndex = 10;
            this.wizard.Visible = false;
            // 
            // processRestore
            // 
            this.processRestore.Dock = System.Windows.Forms.DockStyle.Fill;
            this.processRestore.Location = new System.Drawing.Point(0, 147);
            this.processRestore.Name = "processRestore";
            this.processRestore.ProgressUpdate = null;
            this.processRestore.Size = new System.Drawing.Size(698, 379);
            this.processRestore.TabIndex = 13;
            this.processRestore.Visible = false;
            // 
            // mainGrid
            // 
            this.mainGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainGrid.Location = new System.Drawing.Point(0, 147);
            this.mainGrid.Name = "mainGrid";
            this.mainGrid.Size = new System.Drawing.Size(698, 379);
            this.mainGrid.TabIndex = 16;
            this.mainGrid.Visible = false;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(698, 549);
            this.Controls.Add(this.mainGrid);
            this.Controls.Add(this.processRestore);
            this.Controls.Add(this.wizard);
            this.Controls.Add(this.ppConnecting);
            this.Controls.Add(this.tlpWarning);
            this.Controls.Add(this.ribbonStatusBar);
            this.Controls.Add(this.ribbon);
            this.Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(700, 550);
            this.Name = "MainForm";
            this.Ribbon = this.ribbon;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.StatusBar = this.ribbonStatusBar;
            this.Text = "SelsaRen Restore";
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            ((System.ComponentModel.ISupportInitialize) (this.ribbon)).EndInit();
            this.tlpWarning.ResumeLayout(false);
            this.tlpWarning.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }


        #endregion

        private DevExpress.XtraBars.Ribbon.RibbonControl ribbon;
        private DevExpress.XtraBars.Ribbon.RibbonPage rpHome;
        private DevExpress.XtraBars.Ribbon.RibbonStatusBar ribbonStatusBar;
        private DevExpress.XtraBars.Ribbon.RibbonPage rpResources;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgSupport;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgAbout;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgPurchaseAndUpgrade;
        private DevExpress.XtraBars.BarButtonItem btnHelp;
        private DevExpress.XtraBars.BarButtonItem btnSendLogs;
        private DevExpress.XtraBars.BarButtonItem btnSupportCenter;
        private DevExpress.XtraBars.BarButtonItem btnProductPage;
        private DevExpress.XtraBars.BarButtonItem btnAbout;
        private DevExpress.XtraBars.BarButtonItem btnContactUs;
        private DevExpress.XtraBars.BarButtonItem btnActivate;
        private DevExpress.XtraBars.BarButtonItem btnGetUpdates;
        private DevExpress.XtraBars.BarButtonItem btnApplicationOptions;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgTools;
        private DevExpress.XtraBars.BarStaticItem lblTrial;        
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rgRestore;
        private DevExpress.XtraBars.BarButtonItem btnAddDatabase;
        private DevExpress.XtraWaitForm.ProgressPanel ppConnecting;
        private Common.UI.Controls.GroupTitle gtWarning;
        private DevExpress.XtraBars.Ribbon.RibbonPage rpServiceUnavailable;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgServiceUnavailable;
        private DevExpress.XtraBars.BarButtonItem btnServiceGetHelp;
        private DevExpress.XtraBars.BarButtonItem btnContactUsService;
        private System.Windows.Forms.TableLayoutPanel tlpWarning;
        private Controls.Wizard wizard;
        private Controls.ProcessRestore processRestore;
        private Controls.MainGrid mainGrid;
        private DevExpress.XtraBars.BarButtonItem btnAttach;
        private DevExpress.XtraBars.BarButtonItem btnDetach;
        private DevExpress.XtraBars.BarButtonItem btnDetachAll;
    }
}
