namespace Config.Setup {
    partial class FormMain {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.labelDataGrid = new System.Windows.Forms.Label();
            this.toolStripMenu = new System.Windows.Forms.ToolStrip();
            this.tsbSettings = new System.Windows.Forms.ToolStripDropDownButton();
            System.Windows.Forms.ToolStripMenuItem tsmiCreateNew = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiReinstallServices = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripMenuItem tsmiChangePort = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAddExceptions = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiChangeServer = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiVDDS = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiDefineDcomUser = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiReloadSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiShowDataSources = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAdministrationDefaultFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbPrinter = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsmiPrintPreview = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiPrintColour = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiColour = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiGreyscales = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiGrey = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbOptions = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsmiLoadThumbnails = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiShow = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiImportEmailFromOutlook = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiQuickarchive = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiShowQuickarchivDlg = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiQuickArchiveSerial = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSierraDithering = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbClose = new System.Windows.Forms.ToolStripButton();
            this.dataGridViewMessages = new System.Windows.Forms.DataGridView();
            this.ColumnMsg = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnImage = new System.Windows.Forms.DataGridViewImageColumn();
            this.buttonDetails = new System.Windows.Forms.Button();
            this.progressBarConfig = new System.Windows.Forms.ProgressBar();
            this.labelProgressBar = new System.Windows.Forms.Label();
            this.bgw_setuptasks = new System.ComponentModel.BackgroundWorker();
            this.buttonNext = new System.Windows.Forms.Button();
            this.labelProgressStep = new System.Windows.Forms.Label();
            this.dgwDataSources = new System.Windows.Forms.DataGridView();
            this.Col_Client = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Col_DS_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Col_DS_Type = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.toolStripMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMessages)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgwDataSources)).BeginInit();
            this.SuspendLayout();
            // 
            // labelDataGrid
            // 
            resources.ApplyResources(this.labelDataGrid, "labelDataGrid");
            this.labelDataGrid.Name = "labelDataGrid";
            // 
            // toolStripMenu
            // 
            this.toolStripMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStripMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbSettings,
            this.tsbPrinter,
            this.tsbOptions,
            this.tsbClose});
            resources.ApplyResources(this.toolStripMenu, "toolStripMenu");
            this.toolStripMenu.Name = "toolStripMenu";
            // 
            // tsbSettings
            // 
            this.tsbSettings.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            tsmiCreateNew,
            this.tsmiReinstallServices,
            this.toolStripSeparator1,
            tsmiChangePort,
            this.tsmiAddExceptions,
            this.tsmiChangeServer,
            this.tsmiVDDS,
            this.tsmiDefineDcomUser,
            this.toolStripSeparator2,
            this.tsmiReloadSettings,
            this.tsmiShowDataSources,
            this.tsmiAdministrationDefaultFolder});
            resources.ApplyResources(this.tsbSettings, "tsbSettings");
            this.tsbSettings.Name = "tsbSettings";
            // 
            // tsmiCreateNew
            // 
            tsmiCreateNew.Name = "tsmiCreateNew";
            resources.ApplyResources(tsmiCreateNew, "tsmiCreateNew");
            tsmiCreateNew.Click += new System.EventHandler(this.tsmiCreateNew_Click);
            // 
            // tsmiReinstallServices
            // 
            this.tsmiReinstallServices.Name = "tsmiReinstallServices";
            resources.ApplyResources(this.tsmiReinstallServices, "tsmiReinstallServices");
            this.tsmiReinstallServices.Click += new System.EventHandler(this.tsmiReinstallServices_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // tsmiChangePort
            // 
            tsmiChangePort.Name = "tsmiChangePort";
            resources.ApplyResources(tsmiChangePort, "tsmiChangePort");
            tsmiChangePort.Click += new System.EventHandler(this.tsmiChangePort_Click);
            // 
            // tsmiAddExceptions
            // 
            this.tsmiAddExceptions.Image = global::Config.Setup.Properties.Resources.Net025;
            this.tsmiAddExceptions.Name = "tsmiAddExceptions";
            resources.ApplyResources(this.tsmiAddExceptions, "tsmiAddExceptions");
            this.tsmiAddExceptions.Click += new System.EventHandler(this.tsmiAddExceptions_Click);
            // 
            // tsmiChangeServer
            // 
            this.tsmiChangeServer.Name = "tsmiChangeServer";
            resources.ApplyResources(this.tsmiChangeServer, "tsmiChangeServer");
            this.tsmiChangeServer.Click += new System.EventHandler(this.tsmiChangeServer_Click);
            // 
            // tsmiVDDS
            // 
            this.tsmiVDDS.Name = "tsmiVDDS";
            resources.ApplyResources(this.tsmiVDDS, "tsmiVDDS");
            this.tsmiVDDS.Click += new System.EventHandler(this.tsmiVDDS_Click);
            // 
            // tsmiDefineDcomUser
            // 
            this.tsmiDefineDcomUser.Name = "tsmiDefineDcomUser";
            resources.ApplyResources(this.tsmiDefineDcomUser, "tsmiDefineDcomUser");
            this.tsmiDefineDcomUser.Click += new System.EventHandler(this.tsmiDefineDcomUser_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // tsmiReloadSettings
            // 
            this.tsmiReloadSettings.Name = "tsmiReloadSettings";
            resources.ApplyResources(this.tsmiReloadSettings, "tsmiReloadSettings");
            this.tsmiReloadSettings.Click += new System.EventHandler(this.tsmiReloadSettings_Click);
            // 
            // tsmiShowDataSources
            // 
            this.tsmiShowDataSources.Name = "tsmiShowDataSources";
            resources.ApplyResources(this.tsmiShowDataSources, "tsmiShowDataSources");
            this.tsmiShowDataSources.Click += new System.EventHandler(this.tsmiShowDataSources_Click);
            // 
            // tsmiAdministrationDefaultFolder
            // 
            this.tsmiAdministrationDefaultFolder.Name = "tsmiAdministrationDefaultFolder";
            resources.ApplyResources(this.tsmiAdministrationDefaultFolder, "tsmiAdministrationDefaultFolder");
            this.tsmiAdministrationDefaultFolder.Click += new System.EventHandler(this.tsmiAdministrationDefaultFolder_Click);
            // 
            // tsbPrinter
            // 
            this.tsbPrinter.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiPrintPreview,
            this.tsmiPrintColour});
            this.tsbPrinter.Image = global::Config.Setup.Properties.Resources.P_F015;
            resources.ApplyResources(this.tsbPrinter, "tsbPrinter");
            this.tsbPrinter.Name = "tsbPrinter";
            // 
            // tsmiPrintPreview
            // 
            this.tsmiPrintPreview.Name = "tsmiPrintPreview";
            resources.ApplyResources(this.tsmiPrintPreview, "tsmiPrintPreview");
            this.tsmiPrintPreview.CheckedChanged += new System.EventHandler(this.tsmiPrintPreview_CheckedChanged);
            this.tsmiPrintPreview.Click += new System.EventHandler(this.tsmiPrintPreview_Click);
            // 
            // tsmiPrintColour
            // 
            this.tsmiPrintColour.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiColour,
            this.tsmiGreyscales,
            this.tsmiGrey});
            this.tsmiPrintColour.Name = "tsmiPrintColour";
            resources.ApplyResources(this.tsmiPrintColour, "tsmiPrintColour");
            // 
            // tsmiColour
            // 
            this.tsmiColour.Checked = true;
            this.tsmiColour.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsmiColour.Name = "tsmiColour";
            resources.ApplyResources(this.tsmiColour, "tsmiColour");
            this.tsmiColour.CheckedChanged += new System.EventHandler(this.tsmiColour_CheckedChanged);
            this.tsmiColour.Click += new System.EventHandler(this.tsmiColour_Click);
            // 
            // tsmiGreyscales
            // 
            this.tsmiGreyscales.Name = "tsmiGreyscales";
            resources.ApplyResources(this.tsmiGreyscales, "tsmiGreyscales");
            this.tsmiGreyscales.CheckedChanged += new System.EventHandler(this.tsmiGreyscales_CheckedChanged);
            this.tsmiGreyscales.Click += new System.EventHandler(this.tsmiGreyscales_Click);
            // 
            // tsmiGrey
            // 
            this.tsmiGrey.Name = "tsmiGrey";
            resources.ApplyResources(this.tsmiGrey, "tsmiGrey");
            this.tsmiGrey.CheckedChanged += new System.EventHandler(this.tsmiGrey_CheckedChanged);
            this.tsmiGrey.Click += new System.EventHandler(this.tsmiGrey_Click);
            // 
            // tsbOptions
            // 
            this.tsbOptions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiLoadThumbnails,
            this.tsmiShow,
            this.tsmiImportEmailFromOutlook,
            this.tsmiQuickarchive,
            this.tsmiSierraDithering});
            resources.ApplyResources(this.tsbOptions, "tsbOptions");
            this.tsbOptions.Name = "tsbOptions";
            // 
            // tsmiLoadThumbnails
            // 
            this.tsmiLoadThumbnails.Name = "tsmiLoadThumbnails";
            resources.ApplyResources(this.tsmiLoadThumbnails, "tsmiLoadThumbnails");
            this.tsmiLoadThumbnails.CheckedChanged += new System.EventHandler(this.tsmiLoadThumbnails_CheckedChanged);
            this.tsmiLoadThumbnails.Click += new System.EventHandler(this.tsmiLoadThumbnails_Click);
            // 
            // tsmiShow
            // 
            this.tsmiShow.Name = "tsmiShow";
            resources.ApplyResources(this.tsmiShow, "tsmiShow");
            this.tsmiShow.CheckedChanged += new System.EventHandler(this.tsmiShow_CheckedChanged);
            this.tsmiShow.Click += new System.EventHandler(this.tsmiShow_Click);
            // 
            // tsmiImportEmailFromOutlook
            // 
            this.tsmiImportEmailFromOutlook.CheckOnClick = true;
            this.tsmiImportEmailFromOutlook.Name = "tsmiImportEmailFromOutlook";
            resources.ApplyResources(this.tsmiImportEmailFromOutlook, "tsmiImportEmailFromOutlook");
            this.tsmiImportEmailFromOutlook.CheckedChanged += new System.EventHandler(this.tsmiImportEmailFromOutlook_CheckedChanged);
            // 
            // tsmiQuickarchive
            // 
            this.tsmiQuickarchive.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiShowQuickarchivDlg,
            this.tsmiQuickArchiveSerial});
            this.tsmiQuickarchive.Name = "tsmiQuickarchive";
            resources.ApplyResources(this.tsmiQuickarchive, "tsmiQuickarchive");
            // 
            // tsmiShowQuickarchivDlg
            // 
            this.tsmiShowQuickarchivDlg.CheckOnClick = true;
            this.tsmiShowQuickarchivDlg.Name = "tsmiShowQuickarchivDlg";
            resources.ApplyResources(this.tsmiShowQuickarchivDlg, "tsmiShowQuickarchivDlg");
            this.tsmiShowQuickarchivDlg.CheckedChanged += new System.EventHandler(this.tsmiShowQuickarchivDlg_CheckedChanged);
            // 
            // tsmiQuickArchiveSerial
            // 
            this.tsmiQuickArchiveSerial.CheckOnClick = true;
            this.tsmiQuickArchiveSerial.Name = "tsmiQuickArchiveSerial";
            resources.ApplyResources(this.tsmiQuickArchiveSerial, "tsmiQuickArchiveSerial");
            this.tsmiQuickArchiveSerial.CheckedChanged += new System.EventHandler(this.tsmiQuickArchiveSerial_CheckedChanged);
            // 
            // tsmiSierraDithering
            // 
            this.tsmiSierraDithering.CheckOnClick = true;
            this.tsmiSierraDithering.Name = "tsmiSierraDithering";
            resources.ApplyResources(this.tsmiSierraDithering, "tsmiSierraDithering");
            this.tsmiSierraDithering.CheckedChanged += new System.EventHandler(this.tsmiSierraDithering_CheckedChanged);
            this.tsmiSierraDithering.Click += new System.EventHandler(this.tsmiSierraDithering_Click);
            // 
            // tsbClose
            // 
            resources.ApplyResources(this.tsbClose, "tsbClose");
            this.tsbClose.Name = "tsbClose";
            this.tsbClose.Click += new System.EventHandler(this.tsButtonClose_Click);
            // 
            // dataGridViewMessages
            // 
            this.dataGridViewMessages.AllowUserToAddRows = false;
            this.dataGridViewMessages.AllowUserToDeleteRows = false;
            this.dataGridViewMessages.AllowUserToResizeColumns = false;
            this.dataGridViewMessages.AllowUserToResizeRows = false;
            this.dataGridViewMessages.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            this.dataGridViewMessages.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewMessages.ColumnHeadersVisible = false;
            this.dataGridViewMessages.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnMsg,
            this.ColumnImage});
            resources.ApplyResources(this.dataGridViewMessages, "dataGridViewMessages");
            this.dataGridViewMessages.Name = "dataGridViewMessages";
            this.dataGridViewMessages.ReadOnly = true;
            this.dataGridViewMessages.RowHeadersVisible = false;
            this.dataGridViewMessages.ShowCellErrors = false;
            this.dataGridViewMessages.ShowCellToolTips = false;
            this.dataGridViewMessages.ShowEditingIcon = false;
            this.dataGridViewMessages.ShowRowErrors = false;
            this.dataGridViewMessages.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dataGridViewMessages_RowsAdded);
            // 
            // ColumnMsg
            // 
            resources.ApplyResources(this.ColumnMsg, "ColumnMsg");
            this.ColumnMsg.Name = "ColumnMsg";
            this.ColumnMsg.ReadOnly = true;
            this.ColumnMsg.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.ColumnMsg.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnImage
            // 
            this.ColumnImage.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.ColumnImage, "ColumnImage");
            this.ColumnImage.Name = "ColumnImage";
            this.ColumnImage.ReadOnly = true;
            this.ColumnImage.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // buttonDetails
            // 
            this.buttonDetails.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.buttonDetails, "buttonDetails");
            this.buttonDetails.Name = "buttonDetails";
            this.buttonDetails.UseVisualStyleBackColor = false;
            this.buttonDetails.Click += new System.EventHandler(this.buttonDetails_Click);
            // 
            // progressBarConfig
            // 
            this.progressBarConfig.BackColor = System.Drawing.Color.Gainsboro;
            this.progressBarConfig.ForeColor = System.Drawing.Color.OrangeRed;
            resources.ApplyResources(this.progressBarConfig, "progressBarConfig");
            this.progressBarConfig.MarqueeAnimationSpeed = 40;
            this.progressBarConfig.Name = "progressBarConfig";
            this.progressBarConfig.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // labelProgressBar
            // 
            resources.ApplyResources(this.labelProgressBar, "labelProgressBar");
            this.labelProgressBar.Name = "labelProgressBar";
            // 
            // bgw_setuptasks
            // 
            this.bgw_setuptasks.WorkerReportsProgress = true;
            this.bgw_setuptasks.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgw_setuptasks_DoWork);
            this.bgw_setuptasks.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgw_setuptasks_ProgressChanged);
            this.bgw_setuptasks.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgw_setuptasks_RunWorkerCompleted);
            // 
            // buttonNext
            // 
            resources.ApplyResources(this.buttonNext, "buttonNext");
            this.buttonNext.Image = global::Config.Setup.Properties.Resources.next;
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.UseVisualStyleBackColor = true;
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // labelProgressStep
            // 
            resources.ApplyResources(this.labelProgressStep, "labelProgressStep");
            this.labelProgressStep.Name = "labelProgressStep";
            // 
            // dgwDataSources
            // 
            this.dgwDataSources.AllowUserToAddRows = false;
            this.dgwDataSources.AllowUserToDeleteRows = false;
            this.dgwDataSources.AllowUserToResizeColumns = false;
            this.dgwDataSources.AllowUserToResizeRows = false;
            this.dgwDataSources.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            this.dgwDataSources.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgwDataSources.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Col_Client,
            this.Col_DS_Name,
            this.Col_DS_Type});
            resources.ApplyResources(this.dgwDataSources, "dgwDataSources");
            this.dgwDataSources.Name = "dgwDataSources";
            this.dgwDataSources.ReadOnly = true;
            this.dgwDataSources.RowHeadersVisible = false;
            this.dgwDataSources.ShowCellErrors = false;
            this.dgwDataSources.ShowCellToolTips = false;
            this.dgwDataSources.ShowEditingIcon = false;
            this.dgwDataSources.ShowRowErrors = false;
            // 
            // Col_Client
            // 
            resources.ApplyResources(this.Col_Client, "Col_Client");
            this.Col_Client.Name = "Col_Client";
            this.Col_Client.ReadOnly = true;
            // 
            // Col_DS_Name
            // 
            this.Col_DS_Name.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Col_DS_Name, "Col_DS_Name");
            this.Col_DS_Name.Name = "Col_DS_Name";
            this.Col_DS_Name.ReadOnly = true;
            // 
            // Col_DS_Type
            // 
            resources.ApplyResources(this.Col_DS_Type, "Col_DS_Type");
            this.Col_DS_Type.Name = "Col_DS_Type";
            this.Col_DS_Type.ReadOnly = true;
            // 
            // FormMain
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.labelProgressStep);
            this.Controls.Add(this.buttonNext);
            this.Controls.Add(this.labelProgressBar);
            this.Controls.Add(this.progressBarConfig);
            this.Controls.Add(this.buttonDetails);
            this.Controls.Add(this.toolStripMenu);
            this.Controls.Add(this.labelDataGrid);
            this.Controls.Add(this.dgwDataSources);
            this.Controls.Add(this.dataGridViewMessages);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMain";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.Shown += new System.EventHandler(this.FormMain_Shown);
            this.toolStripMenu.ResumeLayout(false);
            this.toolStripMenu.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMessages)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgwDataSources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelDataGrid;
        private System.Windows.Forms.ToolStrip toolStripMenu;
        private System.Windows.Forms.ToolStripDropDownButton tsbSettings;
        private System.Windows.Forms.ToolStripButton tsbClose;
        private System.Windows.Forms.ToolStripDropDownButton tsbPrinter;
        private System.Windows.Forms.ToolStripMenuItem tsmiAddExceptions;
        private System.Windows.Forms.ToolStripMenuItem tsmiChangeServer;
        private System.Windows.Forms.DataGridView dataGridViewMessages;
        private System.Windows.Forms.Button buttonDetails;
        private System.Windows.Forms.ProgressBar progressBarConfig;
        private System.Windows.Forms.Label labelProgressBar;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem tsmiVDDS;
        private System.Windows.Forms.ToolStripMenuItem tsmiReloadSettings;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.ComponentModel.BackgroundWorker bgw_setuptasks;
        private System.Windows.Forms.ToolStripMenuItem tsmiReinstallServices;
        private System.Windows.Forms.Button buttonNext;
        private System.Windows.Forms.ToolStripDropDownButton tsbOptions;
        private System.Windows.Forms.ToolStripMenuItem tsmiPrintPreview;
        private System.Windows.Forms.ToolStripMenuItem tsmiLoadThumbnails;
        private System.Windows.Forms.ToolStripMenuItem tsmiShow;
        private System.Windows.Forms.Label labelProgressStep;
        private System.Windows.Forms.DataGridView dgwDataSources;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_ArchiveID;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_Client;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_DTQ_Name;
        private System.Windows.Forms.ToolStripMenuItem tsmiShowDataSources;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnMsg;
        private System.Windows.Forms.DataGridViewImageColumn ColumnImage;
        private System.Windows.Forms.ToolStripMenuItem tsmiPrintColour;
        private System.Windows.Forms.ToolStripMenuItem tsmiColour;
        private System.Windows.Forms.ToolStripMenuItem tsmiGrey;
        private System.Windows.Forms.DataGridViewTextBoxColumn Col_Client;
        private System.Windows.Forms.DataGridViewTextBoxColumn Col_DS_Name;
        private System.Windows.Forms.DataGridViewTextBoxColumn Col_DS_Type;
        private System.Windows.Forms.ToolStripMenuItem tsmiImportEmailFromOutlook;
        private System.Windows.Forms.ToolStripMenuItem tsmiGreyscales;
        private System.Windows.Forms.ToolStripMenuItem tsmiQuickarchive;
        private System.Windows.Forms.ToolStripMenuItem tsmiShowQuickarchivDlg;
        private System.Windows.Forms.ToolStripMenuItem tsmiQuickArchiveSerial;
        private System.Windows.Forms.ToolStripMenuItem tsmiAdministrationDefaultFolder;
        private System.Windows.Forms.ToolStripMenuItem tsmiSierraDithering;
        private System.Windows.Forms.ToolStripMenuItem tsmiDefineDcomUser;
    }
}
