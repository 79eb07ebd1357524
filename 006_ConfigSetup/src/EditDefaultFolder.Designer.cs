namespace Config.Setup
{
    partial class EditDefaultFolder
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditDefaultFolder));
            this.lbDefaultFolders = new System.Windows.Forms.ListBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.tbNewFolder = new System.Windows.Forms.TextBox();
            this.btnAddFolderAll = new System.Windows.Forms.Button();
            this.btnDeleteFolderAll = new System.Windows.Forms.Button();
            this.lbArchives = new System.Windows.Forms.ListBox();
            this.labelNewFolder = new System.Windows.Forms.Label();
            this.labelArchivSelect = new System.Windows.Forms.Label();
            this.toolTipButtonAdd = new System.Windows.Forms.ToolTip(this.components);
            this.btnAddFolderArchive = new System.Windows.Forms.Button();
            this.btnRemoveFolderArchive = new System.Windows.Forms.Button();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.lbDefaultFoldersArchives = new System.Windows.Forms.ListBox();
            this.labelAllArchives = new System.Windows.Forms.Label();
            this.toolTipDelete = new System.Windows.Forms.ToolTip(this.components);
            this.toolTipMove = new System.Windows.Forms.ToolTip(this.components);
            this.toolTipListbox = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // lbDefaultFolders
            // 
            resources.ApplyResources(this.lbDefaultFolders, "lbDefaultFolders");
            this.lbDefaultFolders.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lbDefaultFolders.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbDefaultFolders.Name = "lbDefaultFolders";
            this.lbDefaultFolders.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.toolTipMove.SetToolTip(this.lbDefaultFolders, resources.GetString("lbDefaultFolders.ToolTip"));
            this.toolTipButtonAdd.SetToolTip(this.lbDefaultFolders, resources.GetString("lbDefaultFolders.ToolTip1"));
            this.toolTipDelete.SetToolTip(this.lbDefaultFolders, resources.GetString("lbDefaultFolders.ToolTip2"));
            this.toolTipListbox.SetToolTip(this.lbDefaultFolders, resources.GetString("lbDefaultFolders.ToolTip3"));
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Name = "btnClose";
            this.toolTipDelete.SetToolTip(this.btnClose, resources.GetString("btnClose.ToolTip"));
            this.toolTipButtonAdd.SetToolTip(this.btnClose, resources.GetString("btnClose.ToolTip1"));
            this.toolTipMove.SetToolTip(this.btnClose, resources.GetString("btnClose.ToolTip2"));
            this.toolTipListbox.SetToolTip(this.btnClose, resources.GetString("btnClose.ToolTip3"));
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // tbNewFolder
            // 
            resources.ApplyResources(this.tbNewFolder, "tbNewFolder");
            this.tbNewFolder.Name = "tbNewFolder";
            this.toolTipListbox.SetToolTip(this.tbNewFolder, resources.GetString("tbNewFolder.ToolTip"));
            this.toolTipDelete.SetToolTip(this.tbNewFolder, resources.GetString("tbNewFolder.ToolTip1"));
            this.toolTipButtonAdd.SetToolTip(this.tbNewFolder, resources.GetString("tbNewFolder.ToolTip2"));
            this.toolTipMove.SetToolTip(this.tbNewFolder, resources.GetString("tbNewFolder.ToolTip3"));
            // 
            // btnAddFolderAll
            // 
            resources.ApplyResources(this.btnAddFolderAll, "btnAddFolderAll");
            this.btnAddFolderAll.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnAddFolderAll.Name = "btnAddFolderAll";
            this.toolTipDelete.SetToolTip(this.btnAddFolderAll, resources.GetString("btnAddFolderAll.ToolTip"));
            this.toolTipButtonAdd.SetToolTip(this.btnAddFolderAll, resources.GetString("btnAddFolderAll.ToolTip1"));
            this.toolTipMove.SetToolTip(this.btnAddFolderAll, resources.GetString("btnAddFolderAll.ToolTip2"));
            this.toolTipListbox.SetToolTip(this.btnAddFolderAll, resources.GetString("btnAddFolderAll.ToolTip3"));
            this.btnAddFolderAll.UseVisualStyleBackColor = true;
            this.btnAddFolderAll.Click += new System.EventHandler(this.btnAddFolderAll_Click);
            // 
            // btnDeleteFolderAll
            // 
            resources.ApplyResources(this.btnDeleteFolderAll, "btnDeleteFolderAll");
            this.btnDeleteFolderAll.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnDeleteFolderAll.Name = "btnDeleteFolderAll";
            this.toolTipDelete.SetToolTip(this.btnDeleteFolderAll, resources.GetString("btnDeleteFolderAll.ToolTip"));
            this.toolTipButtonAdd.SetToolTip(this.btnDeleteFolderAll, resources.GetString("btnDeleteFolderAll.ToolTip1"));
            this.toolTipMove.SetToolTip(this.btnDeleteFolderAll, resources.GetString("btnDeleteFolderAll.ToolTip2"));
            this.toolTipListbox.SetToolTip(this.btnDeleteFolderAll, resources.GetString("btnDeleteFolderAll.ToolTip3"));
            this.btnDeleteFolderAll.UseVisualStyleBackColor = true;
            this.btnDeleteFolderAll.Click += new System.EventHandler(this.btnDeleteFolderAll_Click);
            // 
            // lbArchives
            // 
            resources.ApplyResources(this.lbArchives, "lbArchives");
            this.lbArchives.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lbArchives.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbArchives.FormattingEnabled = true;
            this.lbArchives.Name = "lbArchives";
            this.toolTipMove.SetToolTip(this.lbArchives, resources.GetString("lbArchives.ToolTip"));
            this.toolTipButtonAdd.SetToolTip(this.lbArchives, resources.GetString("lbArchives.ToolTip1"));
            this.toolTipDelete.SetToolTip(this.lbArchives, resources.GetString("lbArchives.ToolTip2"));
            this.toolTipListbox.SetToolTip(this.lbArchives, resources.GetString("lbArchives.ToolTip3"));
            this.lbArchives.SelectedIndexChanged += new System.EventHandler(this.lbArchives_SelectedIndexChanged);
            // 
            // labelNewFolder
            // 
            resources.ApplyResources(this.labelNewFolder, "labelNewFolder");
            this.labelNewFolder.Name = "labelNewFolder";
            this.toolTipDelete.SetToolTip(this.labelNewFolder, resources.GetString("labelNewFolder.ToolTip"));
            this.toolTipButtonAdd.SetToolTip(this.labelNewFolder, resources.GetString("labelNewFolder.ToolTip1"));
            this.toolTipMove.SetToolTip(this.labelNewFolder, resources.GetString("labelNewFolder.ToolTip2"));
            this.toolTipListbox.SetToolTip(this.labelNewFolder, resources.GetString("labelNewFolder.ToolTip3"));
            // 
            // labelArchivSelect
            // 
            resources.ApplyResources(this.labelArchivSelect, "labelArchivSelect");
            this.labelArchivSelect.Name = "labelArchivSelect";
            this.toolTipDelete.SetToolTip(this.labelArchivSelect, resources.GetString("labelArchivSelect.ToolTip"));
            this.toolTipButtonAdd.SetToolTip(this.labelArchivSelect, resources.GetString("labelArchivSelect.ToolTip1"));
            this.toolTipMove.SetToolTip(this.labelArchivSelect, resources.GetString("labelArchivSelect.ToolTip2"));
            this.toolTipListbox.SetToolTip(this.labelArchivSelect, resources.GetString("labelArchivSelect.ToolTip3"));
            // 
            // toolTipButtonAdd
            // 
            this.toolTipButtonAdd.AutoPopDelay = 5000;
            this.toolTipButtonAdd.BackColor = System.Drawing.Color.WhiteSmoke;
            this.toolTipButtonAdd.ForeColor = System.Drawing.Color.DarkRed;
            this.toolTipButtonAdd.InitialDelay = 500;
            this.toolTipButtonAdd.IsBalloon = true;
            this.toolTipButtonAdd.ReshowDelay = 100;
            this.toolTipButtonAdd.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.toolTipButtonAdd.ToolTipTitle = "Standardordner hinzufügen";
            // 
            // btnAddFolderArchive
            // 
            resources.ApplyResources(this.btnAddFolderArchive, "btnAddFolderArchive");
            this.btnAddFolderArchive.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnAddFolderArchive.Name = "btnAddFolderArchive";
            this.toolTipDelete.SetToolTip(this.btnAddFolderArchive, resources.GetString("btnAddFolderArchive.ToolTip"));
            this.toolTipButtonAdd.SetToolTip(this.btnAddFolderArchive, resources.GetString("btnAddFolderArchive.ToolTip1"));
            this.toolTipMove.SetToolTip(this.btnAddFolderArchive, resources.GetString("btnAddFolderArchive.ToolTip2"));
            this.toolTipListbox.SetToolTip(this.btnAddFolderArchive, resources.GetString("btnAddFolderArchive.ToolTip3"));
            this.btnAddFolderArchive.UseVisualStyleBackColor = true;
            this.btnAddFolderArchive.Click += new System.EventHandler(this.btnAddFolderArchive_Click);
            // 
            // btnRemoveFolderArchive
            // 
            resources.ApplyResources(this.btnRemoveFolderArchive, "btnRemoveFolderArchive");
            this.btnRemoveFolderArchive.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnRemoveFolderArchive.Name = "btnRemoveFolderArchive";
            this.toolTipDelete.SetToolTip(this.btnRemoveFolderArchive, resources.GetString("btnRemoveFolderArchive.ToolTip"));
            this.toolTipButtonAdd.SetToolTip(this.btnRemoveFolderArchive, resources.GetString("btnRemoveFolderArchive.ToolTip1"));
            this.toolTipMove.SetToolTip(this.btnRemoveFolderArchive, resources.GetString("btnRemoveFolderArchive.ToolTip2"));
            this.toolTipListbox.SetToolTip(this.btnRemoveFolderArchive, resources.GetString("btnRemoveFolderArchive.ToolTip3"));
            this.btnRemoveFolderArchive.UseVisualStyleBackColor = true;
            this.btnRemoveFolderArchive.Click += new System.EventHandler(this.btnRemoveFolderArchive_Click);
            // 
            // btnUp
            // 
            resources.ApplyResources(this.btnUp, "btnUp");
            this.btnUp.BackgroundImage = global::Config.Setup.Properties.Resources.arrow_up_green1;
            this.btnUp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnUp.Name = "btnUp";
            this.toolTipDelete.SetToolTip(this.btnUp, resources.GetString("btnUp.ToolTip"));
            this.toolTipButtonAdd.SetToolTip(this.btnUp, resources.GetString("btnUp.ToolTip1"));
            this.toolTipMove.SetToolTip(this.btnUp, resources.GetString("btnUp.ToolTip2"));
            this.toolTipListbox.SetToolTip(this.btnUp, resources.GetString("btnUp.ToolTip3"));
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // btnDown
            // 
            resources.ApplyResources(this.btnDown, "btnDown");
            this.btnDown.BackgroundImage = global::Config.Setup.Properties.Resources.arrow_down_green;
            this.btnDown.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnDown.Name = "btnDown";
            this.toolTipDelete.SetToolTip(this.btnDown, resources.GetString("btnDown.ToolTip"));
            this.toolTipButtonAdd.SetToolTip(this.btnDown, resources.GetString("btnDown.ToolTip1"));
            this.toolTipMove.SetToolTip(this.btnDown, resources.GetString("btnDown.ToolTip2"));
            this.toolTipListbox.SetToolTip(this.btnDown, resources.GetString("btnDown.ToolTip3"));
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // lbDefaultFoldersArchives
            // 
            resources.ApplyResources(this.lbDefaultFoldersArchives, "lbDefaultFoldersArchives");
            this.lbDefaultFoldersArchives.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lbDefaultFoldersArchives.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbDefaultFoldersArchives.FormattingEnabled = true;
            this.lbDefaultFoldersArchives.Name = "lbDefaultFoldersArchives";
            this.lbDefaultFoldersArchives.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.toolTipMove.SetToolTip(this.lbDefaultFoldersArchives, resources.GetString("lbDefaultFoldersArchives.ToolTip"));
            this.toolTipButtonAdd.SetToolTip(this.lbDefaultFoldersArchives, resources.GetString("lbDefaultFoldersArchives.ToolTip1"));
            this.toolTipDelete.SetToolTip(this.lbDefaultFoldersArchives, resources.GetString("lbDefaultFoldersArchives.ToolTip2"));
            this.toolTipListbox.SetToolTip(this.lbDefaultFoldersArchives, resources.GetString("lbDefaultFoldersArchives.ToolTip3"));
            // 
            // labelAllArchives
            // 
            resources.ApplyResources(this.labelAllArchives, "labelAllArchives");
            this.labelAllArchives.Name = "labelAllArchives";
            this.toolTipDelete.SetToolTip(this.labelAllArchives, resources.GetString("labelAllArchives.ToolTip"));
            this.toolTipButtonAdd.SetToolTip(this.labelAllArchives, resources.GetString("labelAllArchives.ToolTip1"));
            this.toolTipMove.SetToolTip(this.labelAllArchives, resources.GetString("labelAllArchives.ToolTip2"));
            this.toolTipListbox.SetToolTip(this.labelAllArchives, resources.GetString("labelAllArchives.ToolTip3"));
            // 
            // toolTipDelete
            // 
            this.toolTipDelete.BackColor = System.Drawing.Color.WhiteSmoke;
            this.toolTipDelete.ForeColor = System.Drawing.Color.DarkRed;
            this.toolTipDelete.IsBalloon = true;
            this.toolTipDelete.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.toolTipDelete.ToolTipTitle = "Standardordner entfernen";
            // 
            // toolTipMove
            // 
            this.toolTipMove.BackColor = System.Drawing.Color.WhiteSmoke;
            this.toolTipMove.ForeColor = System.Drawing.Color.DarkRed;
            this.toolTipMove.IsBalloon = true;
            this.toolTipMove.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.toolTipMove.ToolTipTitle = "Standardordner verschieben";
            // 
            // toolTipListbox
            // 
            this.toolTipListbox.BackColor = System.Drawing.Color.WhiteSmoke;
            this.toolTipListbox.ForeColor = System.Drawing.Color.DarkRed;
            // 
            // EditDefaultFolder
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.labelAllArchives);
            this.Controls.Add(this.btnRemoveFolderArchive);
            this.Controls.Add(this.btnAddFolderArchive);
            this.Controls.Add(this.lbDefaultFoldersArchives);
            this.Controls.Add(this.labelArchivSelect);
            this.Controls.Add(this.labelNewFolder);
            this.Controls.Add(this.lbArchives);
            this.Controls.Add(this.btnDeleteFolderAll);
            this.Controls.Add(this.btnAddFolderAll);
            this.Controls.Add(this.tbNewFolder);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lbDefaultFolders);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditDefaultFolder";
            this.ShowInTaskbar = false;
            this.toolTipListbox.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.toolTipDelete.SetToolTip(this, resources.GetString("$this.ToolTip1"));
            this.toolTipMove.SetToolTip(this, resources.GetString("$this.ToolTip2"));
            this.toolTipButtonAdd.SetToolTip(this, resources.GetString("$this.ToolTip3"));
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EditDefaultFolder_FormClosing);
            this.Load += new System.EventHandler(this.EditDefaultFolder_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
