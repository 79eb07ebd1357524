/*
 * Lets an administrator maintain default folder names, both in a shared list and per archive, on a
 * database server reached over COM. On load the form logs in, lists the archives and fills the
 * shared folder list; selecting an archive then reloads that archive's folder list. Every change
 * goes to the server first, and the list boxes are only updated after the call returns without
 * throwing. Archive id 0 with the final flag true addresses the shared list, while a real archive
 * id with the flag false addresses one archive. The login id taken at load is used by every call
 * and is given back when the form closes.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CGPACS_DBSrv;
using System.Runtime.InteropServices;
using Config.Settings;

#endregion Using Directives

namespace Config.Setup
{
    public partial class EditDefaultFolder : Form
    {
        /// <summary>
        /// Set by AdmLogin through its ref argument; 0 means no session. IFolderAdm calls take it
        /// cast to int.
        /// </summary>
        private uint _loginId = 0;
        private IDBServer _iDbServer;
        private IFolderAdm _iFolderAdm;
        private ListBox lbDefaultFolders;
        private Button btnClose;
        private TextBox tbNewFolder;
        private Button btnAddFolderAll;
        private Button btnDeleteFolderAll;
        private ListBox lbArchives;
        private Label labelNewFolder;
        private Label labelArchivSelect;
        private ToolTip toolTipButtonAdd;
        private ListBox lbDefaultFoldersArchives;
        private Button btnRemoveFolderArchive;
        private Button btnAddFolderArchive;
        private Label labelAllArchives;
        private Button btnUp;
        private Button btnDown;
        private ToolTip toolTipDelete;
        private ToolTip toolTipMove;
        private ToolTip toolTipListbox;

        public EditDefaultFolder()
        {
            InitializeComponent();
        }

        private void EditDefaultFolder_Load(object sender, EventArgs e)
        {
            // If login fails the form closes at once, so the list fills below only run with both
            // COM objects set.
            if (!ConnectToDbSrv())
            {
                Close();
            }
            else
            {
                // Archives are filled first because selecting the first archive raises
                // SelectedIndexChanged, which loads that archive's folders.
                FillListBoxArchives();
                FillListBoxDefaultFolders();
            }
        }

        private void EditDefaultFolder_FormClosing(object sender, FormClosingEventArgs e)
        {
            DisconnectFromDbSrv();
        }

        private bool ConnectToDbSrv()
        {
            bool success = false;
            Installation installation = Installation.Load();
            try
            {
                // The server name is compared with the machine name ignoring case; a different
                // name creates the COM classes by CLSID on that remote host, a matching one
                // creates them locally.
                if (string.Compare(installation.ServerName, Environment.MachineName, true) != 0)
                {
                    Type serverType =
                        Type.GetTypeFromCLSID(new Guid("E4E3305A-74EF-4BBE-9EFA-B2051AD68A43"), installation.ServerName);
                    _iDbServer = (IDBServer)Activator.CreateInstance(serverType);
                    Type admType =
                        Type.GetTypeFromCLSID(new Guid("9B01F4E7-8F9D-424A-B0FC-372B8EDC17F3"), installation.ServerName);
                    _iFolderAdm = (IFolderAdm)Activator.CreateInstance(admType);
                }
                else
                {
                    _iDbServer = new CDBServerClass();
                    _iFolderAdm = new CFolderAdmClass();
                }
                // Success is only set after login returns, so a COMException from creation or
                // login yields false. Other exception types are not caught here, and neither is
                // anything thrown by Installation.Load above the try.
                _iDbServer.AdmLogin("<admin-user>", "<admin-password>", ref _loginId);
                success = true;
            }
            catch (COMException)
            {
            }

            return (success);
        }

        private void DisconnectFromDbSrv()
        {
            // The fields are only cleared when a session exists, that is, when the login id is not
            // 0.
            if ((_iDbServer != null) && (_loginId != 0))
            {
                _iDbServer.Logout(_loginId);
                _iFolderAdm = null;
                _iDbServer = null;
            }
        }

        private void FillListBoxDefaultFolders()
        {
            try
            {
                object defaultFolders;
                // Archive id 0 selects the shared list, which this form shows in lbDefaultFolders.
                _iFolderAdm.GetDefaultFolders((int)_loginId, 0, out defaultFolders);
                lbDefaultFolders.Items.AddRange((string[])defaultFolders);
            }
            catch (Exception)
            {
            }
        }

        private void FillListBoxDefaultFoldersArchive()
        {
            // Cleared before the try, so an archive whose lookup fails shows an empty list instead
            // of the previous archive's folders.
            lbDefaultFoldersArchives.Items.Clear();
            try
            {
                object defaultFolders;
                // The id is parsed back out of the displayed "description - id" text.
                int id = ArchiveIdFromString((string)lbArchives.SelectedItem);
                _iFolderAdm.GetDefaultFolders((int)_loginId, id, out defaultFolders);
                if (defaultFolders == null) return;
                lbDefaultFoldersArchives.Items.AddRange((string[])defaultFolders);
            }
            catch (Exception)
            {
                
            }
        }

        private void FillListBoxArchives()
        {
            try
            {
                // Archives are requested by index 0, 1, 2 and so on. The loop only ends when the
                // call throws, and that exception is swallowed, so every archive returned before
                // it stays listed.
                uint i = 0;
                while(true)
                {
                    TArchiveInfo archiveInfo = new TArchiveInfo();
                    _iDbServer.GetAvailableArchivesEx(_loginId, i, ref archiveInfo);
                    // The entry text has the form "description - id", and ArchiveIdFromString
                    // relies on this.
                    lbArchives.Items.Add(ArchiveDescription(archiveInfo.sDescription) + " - " + Convert.ToString(archiveInfo.ushArchiveID));
                    i++;
                }

            }
            catch (Exception)
            {
                
            }
            
            // Setting the index raises SelectedIndexChanged, which fills the archive folder list.
            if (lbArchives.Items.Count > 0)
                lbArchives.SelectedIndex = 0;
        }

        /// <summary>
        /// Reads a zero-terminated byte buffer. It stops at the first 0, or uses the whole array if
        /// there is none. Each byte is one character of the Latin-1 range, umlauts included.
        /// </summary>
        private string ArchiveDescription(sbyte[] desc)
        {
            string arDesc = "";
            // Example: bytes 65, 66, 0, 67 give "AB", since reading stops at the first 0.
            foreach (sbyte c in desc)
            {
                if (c == 0)
                {
                    break;
                }
                arDesc = arDesc + (Convert.ToString((char) (byte) c));
            }

            return (arDesc);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnAddFolderAll_Click(object sender, EventArgs e)
        {
            if (tbNewFolder.Text.Length > 0)
                {
                    try
                    {
                        // Archive id 0 with the flag true writes into the shared list. The entry
                        // is only added to the list box after the server call succeeds.
                        _iFolderAdm.PutNewDefaultFolder((int) _loginId, 0, tbNewFolder.Text, 0, true);
                        lbDefaultFolders.Items.Add(tbNewFolder.Text);
                        lbDefaultFolders.Update();
                    }
                    catch (Exception)
                    {
                    }
                }
        }

        private void btnDeleteFolderAll_Click(object sender, EventArgs e)
        {
            // With several rows selected, SelectedItem is the lowest-index one, so one folder is
            // removed per click.
            if (lbDefaultFolders.SelectedItems.Count > 0)
                {
                    try
                    {
                        _iFolderAdm.DeleteFolder((int)_loginId, 0, (string)lbDefaultFolders.SelectedItem, true);
                        lbDefaultFolders.Items.Remove(lbDefaultFolders.SelectedItem);
                        lbDefaultFolders.Update();
                    }
                    catch (Exception)
                    {
                    }
                }
        }

        private void btnAddFolderArchive_Click(object sender, EventArgs e)
        {
            AddFolder();
        }

        private void btnRemoveFolderArchive_Click(object sender, EventArgs e)
        {
            DeleteFolder();
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            MoveFolderToAll();
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            MoveFolderToArchive();
        }

        private void AddFolder()
        {
            // Without a selected archive there is nowhere to add the folder.
            if (tbNewFolder.Text.Length == 0 || lbArchives.SelectedItem == null) return;
            try
            {
                var id = 0;
                foreach (string selectedArchive in lbArchives.SelectedItems)
                {
                    // Splitting on '-' and taking the last piece keeps descriptions that contain
                    // '-' working, as in ArchiveIdFromString.
                    var splitArchive = selectedArchive.Split('-');
                    id = Convert.ToInt32(splitArchive[splitArchive.Length - 1]);
                    _iFolderAdm.PutNewDefaultFolder((int)_loginId, id, tbNewFolder.Text, 0, false);
                }
                // The text is added once after the loop, however many archives were written.
                lbDefaultFoldersArchives.Items.Add(tbNewFolder.Text);
                lbDefaultFoldersArchives.Update();
            }
            catch (Exception)
            {
            }
        }

        private void DeleteFolder()
        {
           try
            {
                var id = 0;
                foreach (string selectedArchive in lbArchives.SelectedItems)
                {
                    // lbArchives keeps the default single selection, so this loop runs at most
                    // once.
                    id = ArchiveIdFromString(selectedArchive);
                    _iFolderAdm.DeleteFolder((int)_loginId, id, (string)lbDefaultFoldersArchives.SelectedItem, false);
                    lbDefaultFoldersArchives.Items.Remove(lbDefaultFoldersArchives.SelectedItem);
                }
                
                lbDefaultFoldersArchives.Update();
            }
            catch (Exception)
            {
            }
        }

        private int ArchiveIdFromString(string selectedArchive)
        {
            // Example: "Main - 7" splits into "Main " and " 7"; Convert.ToInt32 accepts the
            // surrounding whitespace and returns 7. A non-numeric last piece throws
            // FormatException, which the callers catch.
            var splitArchive = selectedArchive.Split('-');
            return Convert.ToInt32(splitArchive[splitArchive.Length - 1]);
        }

        private void MoveFolderToAll()
        {
            // Without a selected archive there is nothing to move.
            if (lbArchives.SelectedItem == null) return;
            int id = ArchiveIdFromString((string)lbArchives.SelectedItem);
            // The selection is copied into an array first, because removing items below would
            // change SelectedItems while it is being enumerated.
            string[] selectedFolders = new string[lbDefaultFoldersArchives.SelectedItems.Count];
            lbDefaultFoldersArchives.SelectedItems.CopyTo(selectedFolders, 0);
            foreach (var folder in selectedFolders)
            {
                try
                {
                    // The folder is added to the shared list before it is removed from the archive,
                    // so a failed add loses nothing. Each folder has its own try, so a failure
                    // skips only that folder's list updates, and is shown.
                    _iFolderAdm.PutNewDefaultFolder((int) _loginId, 0, folder, 0, true);
                    // Removes the folder from the selected archive after it has been added to the
                    // shared list.
                    _iFolderAdm.DeleteFolder((int) _loginId, id, folder, false);
                    lbDefaultFolders.Items.Add(folder);
                    lbDefaultFoldersArchives.Items.Remove(folder);
                    lbDefaultFolders.Update();
                    lbDefaultFoldersArchives.Update();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Text);
                }
            }
        }

        private void MoveFolderToArchive()
        {
            // Without a selected archive there is no target id, so nothing is moved.
            if (lbArchives.SelectedItem == null) return;
            int id = ArchiveIdFromString((string)lbArchives.SelectedItem);
            // The selection is copied for the same reason as in MoveFolderToAll, before the list
            // box is changed.
            string[] selectedFolders = new string[lbDefaultFolders.SelectedItems.Count];
            lbDefaultFolders.SelectedItems.CopyTo(selectedFolders, 0);
            foreach (var folder in selectedFolders)
            {
                try
                {
                    // The folder is added to the archive first and only then removed from the
                    // shared list, so a failed add leaves the shared entry in place.
                    _iFolderAdm.PutNewDefaultFolder((int)_loginId, id, folder, 0, false);
                    _iFolderAdm.DeleteFolder((int)_loginId, 0, folder, true);
                    lbDefaultFoldersArchives.Items.Add(folder);
                    lbDefaultFolders.Items.Remove(folder);
                    lbDefaultFolders.Update();
                    lbDefaultFoldersArchives.Update();
                }
                catch (Exception ex)
                {
                    // Each folder has its own try, so one failure is reported and the remaining
                    // folders are still moved.
                    MessageBox.Show(ex.Message, Text);
                }
            }

        }

        private void lbArchives_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs on every change of the archive selection, including the one set while the
            // archives are loaded.
            FillListBoxDefaultFoldersArchive();
        }
    }
}
