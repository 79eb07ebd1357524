/*
 * Shares a local folder: Create checks the path and share name, grants the Everyone account full
 * control in the folder's file-system ACL, creates a disk share through WMI Win32_Share, and turns
 * the WMI return code into a message or an exception. On an OS whose major version is above 5, it
 * then sets the share's DACL to one Everyone full-control ACE via SetShareInfo. The static Create
 * overloads build an instance from their arguments and reduce any exception to false. They never
 * set MaxAllowed, so it stays 0 on that path.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Management;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Config.WinAPIHelper
{
    #region SharedFolder Class

    public class SharedFolder
    {
        #region Private Members
        private string _folderPath = "";
        private string _shareName = "";
        private string _shareDescription = "";
        /// <summary>
        /// Defaults to 0 and is passed as MaximumAllowed both to Win32_Share.Create and to
        /// SetShareInfo.
        /// </summary>
        private int _maxAllowed;
        #endregion

        #region Public Properties
        public string FolderPath
        {
            get { return _folderPath; }
            set { _folderPath = value; }
        }
        public string ShareName
        {
            get { return _shareName; }
            set { _shareName = value; }
        }
        public string ShareDescription
        {
            get { return _shareDescription; }
            set { _shareDescription = value; }
        }
        public int MaxAllowed
        {
            get { return _maxAllowed; }
            set { _maxAllowed = value; }
        }
        #endregion

        #region Constructors
        public SharedFolder()
        {
        }
        #endregion

        #region Public Static Methods
        public static Boolean Create(string folderPath, string shareName,
            string shareDescription)
        {

            Boolean isSuccess = false;
            try
            {
                SharedFolder newShareFolder = new SharedFolder()
                {
                    FolderPath = folderPath,
                    ShareName = shareName,
                    ShareDescription = shareDescription
                };

                // Every failure, including ArgumentException, a missing folder, access errors and
                // WMI errors, is reduced to false. "Folder is already shared" also returns true.
                newShareFolder.Create();
                isSuccess = true;
            }
            catch (Exception) { }
            return isSuccess;
        }

        public static bool Create(string folderPath, string shareName)
        {
            // Same as the three-argument overload with an empty description.
            return Create(folderPath, shareName, "");
        }
        #endregion

        #region Public methods
        public void Create()
        {
            // A null FolderPath or ShareName throws NullReferenceException here rather than
            // ArgumentException, because Length is read before any check.
            if ((_folderPath.Length == 0) || _shareName.Length == 0) throw new ArgumentException();
            DirectoryInfo dirInfo = new DirectoryInfo(_folderPath);
            // A folder that does not exist cannot be shared, which the else branch below reports.
            if (dirInfo.Exists)
            {
                //Add the Everyone account to the Folder Permissions.
                // use the well-known SID to get the name for all languages
                var sec = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                // translate the SID to the local account name
                var ntAccount = (NTAccount)sec.Translate(typeof(NTAccount));

                DirectorySecurity acl = dirInfo.GetAccessControl();
                // The rule inherits to all files and subfolders below the folder.
                acl.AddAccessRule(new FileSystemAccessRule(ntAccount.Value, FileSystemRights.FullControl, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow));
                // The folder ACL is saved before the share is created, so it stays changed even if
                // the WMI call below fails.
                dirInfo.SetAccessControl(acl);

                if (dirInfo != null)
                {
                    ManagementClass classShare = new ManagementClass("Win32_Share");
                    ManagementBaseObject parameterShare = classShare.GetMethodParameters("Create");

                    //Setting parameter properties.
                    parameterShare["Description"]   = _shareDescription;
                    parameterShare["Name"]          = _shareName;
                    parameterShare["Path"]          = _folderPath;
                    // Type 0 asks Win32_Share.Create for a disk-drive share.
                    parameterShare["Type"]          = 0;
                    parameterShare["MaximumAllowed"] = _maxAllowed;
                    // Share permissions are not set here; the DACL is applied afterwards through
                    // SetShareInfo.
                    parameterShare["Password"] = null;
                    parameterShare["Access"] = null;

                    ManagementBaseObject shareOutParameter =
                        classShare.InvokeMethod("Create", parameterShare, null);

                    //Error Handling.
                    string result = "";
                    // Only the listed codes get a message. Any other nonzero code reaches the
                    // throw below with an empty message.
                    switch ((uint)(shareOutParameter.Properties["ReturnValue"].Value))
                    {
                        case 2:
                            result = "Access denied.";
                            break;
                        case 8:
                            result = "Unexpected Error.";
                            break;
                        case 9:
                            result = "Invalid Name used.";
                            break;
                        case 21:
                            result = "Invalid Parameter used.";
                            break;
                        case 22:
                            result = "Folder is already shared.";
                            break;
                        case 23:
                            result = "Path is redirected.";
                            break;
                        case 24:
                            result = "Device or Directory is unknown.";
                            break;
                        case 25:
                            result = "Net Name hasn't been found.";
                            break;
                    }

                    // Code 22 returns without an exception and skips the DACL step, so an existing
                    // share keeps its current permissions.
                    if ((uint)(shareOutParameter.Properties["ReturnValue"].Value) == 22u) return;

                    // For example, code 2 throws ApplicationException("Access denied."), while 0
                    // continues to the DACL step.
                    if ((uint)(shareOutParameter.Properties["ReturnValue"].Value) > 0)
                    {
                        throw new ApplicationException(result);
                    }

                    // Get a byte array for the account sid
                    byte[] sidArray = new byte[sec.BinaryLength];
                    // The SID's binary form goes into the Trustee's SID property, alongside the
                    // translated account name.
                    sec.GetBinaryForm(sidArray, 0);

                    // Form an ACE that Grants specified access(Full) to the identity named above.
                    ManagementObject aclTrustee = new ManagementClass(new ManagementPath("Win32_Trustee"), null);
                    aclTrustee["Name"] = ntAccount.Value;
                    aclTrustee["SID"] = sidArray;

                    ManagementObject aceEveryone = new ManagementClass(new ManagementPath("Win32_Ace"), null);
                    // The ACE grants FullControl, and its flags make it inherit to files and
                    // subfolders, matching the file-system rule added earlier.
                    aceEveryone["AccessMask"] = (int)FileSystemRights.FullControl;
                    aceEveryone["AceFlags"] = AceFlags.ObjectInherit | AceFlags.ContainerInherit; //applies ACE to children if any
                    aceEveryone["AceType"] = AceType.AccessAllowed;
                    aceEveryone["Trustee"] = aclTrustee;

                    ManagementObject securityDescriptor = new ManagementClass(new ManagementPath("Win32_SecurityDescriptor"), null);
                    // Marks the DACL as present so that the one-ACE list in the next line is used
                    // as the share's access list.
                    securityDescriptor["ControlFlags"] = (int)ControlFlags.DiscretionaryAclPresent;
                    securityDescriptor["DACL"] = new object[] { aceEveryone };

                    // On versions with major number 5 or below, the share is created but its DACL
                    // is left as Win32_Share.Create set it.
                    if (Environment.OSVersion.Version.Major > 5)
                    {
                        // Backslashes and single quotes are escaped so the name can sit inside the
                        // quoted key of the WMI object path. For example, a'b becomes a\'b.
                        string escapedShareName = ShareName.Replace("\\", "\\\\").Replace("'", "\\'");
                        ManagementObject set = new ManagementObject(classShare.Path + ".Name='" + escapedShareName + "'");
                        // Add(or edit) the DACL to the share
                        set.InvokeMethod("SetShareInfo", new object[] { _maxAllowed, _shareDescription, securityDescriptor });
                    }
                }
            }
            else
            {
                // Empty input gives ArgumentException, while a missing folder gives this exception
                // with the path as its message. The static Create turns both into false.
                throw new DirectoryNotFoundException(_folderPath);
            }
        }
        #endregion
    }
    #endregion
}
