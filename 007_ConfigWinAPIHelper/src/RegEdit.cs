using System;
using Microsoft.Win32;


namespace Config.WinAPIHelper
{
    #region RegEdit class
    /// <summary>
    /// A class to deal with registry strings.
    /// </summary>
    public class RegEdit : IDisposable
    {
        /// <summary>
        /// Root hive handle chosen by SetHive. Dispose closes it, so after Dispose every method
        /// that reaches it fails.
        /// </summary>
        private RegistryKey _mainKey;
        /// <summary>
        /// Currently open subkey, or null. OpenSubKey(bool) reopens it when it is null, and for
        /// every write, so that a write never reuses a key left open read-only.
        /// </summary>
        private RegistryKey _regKey;
        private string      _regPath;
        private string      _subPath;

        public eRegError LastError;

        public RegistryKey RegKey
        { get { return _regKey; } set { _regKey = value; } }

        public string RegPath
        {
            get
            {
                return _regPath;
            }
            set
            {
                _regPath = value;
                // The key is closed before it is reopened. Without this, OpenSubKey(false) would
                // see a non-null key and keep the old path open. Setting null closes the key and
                // opens nothing.
                CloseSubKey();
                OpenSubKey(false);
            }
        }

        public string SubPath
        {
            get
            { return _subPath; }
            set
            { _subPath = value; }
        }

        /// <summary>
        /// Constructor for creating an instance of class 'RegEdit'.
        /// The default registry path will be 'HKEY_LOCAL_MACHINE\SOFTWARE\SYSALIN\PACS'.
        /// This constructor opens the base key HKLM\SOFTWARE\SYSALIN\PACS with only read access.
        /// </summary>
        /// <exception cref="System.ArgumentException">
        /// The registry key 'HKLM\SOFTWARE\SYSALIN\PACS' doesn't exist.
        /// </exception>
        public RegEdit()
        {
            // The default path is fixed and opened read-only. Writes through this instance go
            // through OpenSubKey(true), which reopens the key writable.
            SetHive(eRegHive.HKLM); _regPath = @"SOFTWARE\SYSALIN\PACS";
            _regKey = _mainKey.OpenSubKey(_regPath);
            if (_regKey == null)
            {
                throw new ArgumentException("The registry key 'HKLM\\SOFTWARE\\SYSALIN\\PACS' doesn't exist.");
            }
        }

        public RegEdit(eRegHive hive)
        {
            SetHive(hive);
            // No subkey is opened here. RegPath must be set, or a path-taking method used, before
            // any value call.
            _regKey = null;
        }

        /// <summary>
        /// Constructor for creating an instance of class 'RegEdit'.
        /// The hive will be set as 'HKEY_LOCAL_MACHINE'.
        /// </summary>
        /// <param name="regPath">Path of registry key w.r.t. HKEY_LOCAL_MACHINE.</param>
        /// <param name="writable">Specifies if the registry subkey will be opened in writable mode or not.</param>
        /// <exception cref="System.ArgumentException">
        /// The registry key doesn't exist.
        /// </exception>
        public RegEdit(string regPath, bool writable)
        {
            SetHive(eRegHive.HKLM);
            _regPath = regPath;
            // OpenSubKey returns null rather than throwing when the path is missing. The check
            // below turns that into ArgumentException.
            _regKey  = _mainKey.OpenSubKey(_regPath, writable);
            if (_regKey == null)
            {
                throw new ArgumentException("The registry key doesn't exist.");
            }
        }

        /// <summary>
        /// Constructor for creating an instance of class 'RegEdit'.
        /// </summary>
        /// <param name="hive">One of the sub-divisions of Windows registry.</param>
        /// <param name="regPath">Path of registry key w.r.t. the particular <c>hive</c>.</param>
        /// <param name="writable">Specifies if the registry subkey will be opened in writable mode or not.</param>
        /// <exception cref="System.ArgumentException">
        /// The registry key doesn't exist.
        /// </exception>
        public RegEdit(eRegHive hive, string regPath, bool writable)
        {
            SetHive(hive);
            _regPath = regPath;
            _regKey  = _mainKey.OpenSubKey(_regPath, writable);
            if (_regKey == null)
            {
                throw new ArgumentException("The registry key doesn't exist.");
            }
        }

        /// <summary>
        /// Implementing the dispose interface to dispose the Registry handle.
        /// </summary>
        public void Dispose()
        {
            if (_mainKey != null)
            {
                _mainKey.Close();
                _mainKey = null;
            }
            // The path fields are cleared only when a subkey was open. Assigning RegPath runs its
            // setter, which closes nothing here, because _regKey is already null, and opens
            // nothing, because the path is null.
            if (_regKey != null)
            {
                _regKey.Close();
                _regKey = null;
                RegPath = null;
                SubPath = null;
            }
        }

        /// <summary>
        /// Assigns the respective hive key enumeration.
        /// </summary>
        /// <param name="hive">One of the sub-divisions of Windows registry.</param>
        public void SetHive(eRegHive hive)
        {
            // An enum value not listed leaves _mainKey unchanged, null on a fresh instance, so
            // later OpenSubKey calls throw NullReferenceException.
            switch (hive)
            {
                case eRegHive.HKCR:
                    _mainKey = Registry.ClassesRoot; break;
                case eRegHive.HKCU:
                    _mainKey = Registry.CurrentUser; break;
                case eRegHive.HKLM:
                    _mainKey = Registry.LocalMachine; break;
                case eRegHive.HKU:
                    _mainKey = Registry.Users; break;
                case eRegHive.HKCC:
                    _mainKey = Registry.CurrentConfig; break;
            }
        }

        /// <summary>
        /// A helper method to open the registry subkey specified by the property 'RegPath', if it is not open yet.
        /// </summary>
        /// <param name="write">Specifies if the subkey is to be opened in write mode.</param>
        /// <exception cref="System.ArgumentException">
        /// No registry subkey found on specified registry path.
        /// </exception>
        private void OpenSubKey(bool write)
        {       
            // A write always reopens the key, writable and at the current RegPath. A read is a
            // no-op when a key is already open. With no path set, callers then dereference a null
            // _regKey.
            if (write && (_regKey != null))
            {
                _regKey.Close();
                _regKey = null;
            }
            if ((_regKey == null) && (_regPath != null))
            {
                // A subPath given to a write or delete overload opens the subkey below RegPath.
                _regKey = _mainKey.OpenSubKey(_subPath == null ? _regPath : _regPath + @"\" + _subPath, write);
                if (_regKey == null)
                    throw new ArgumentException("The registry key doesn't exist.");
            }
        }

        private void OpenSubKey(string regPath, bool write)
        {
            CloseSubKey();
            // The combined path is _regPath plus a backslash plus regPath. For example,
            // "SOFTWARE\A" and "B" open "SOFTWARE\A\B". Any open key is closed first, which also
            // clears _subPath.
            _regKey = _mainKey.OpenSubKey(_regPath + @"\" + regPath, write);
            if (_regKey == null)
            {
                throw new ArgumentException("The registry key doesn't exist.");
            }
        }

        private void CloseSubKey()
        {
            // _subPath is cleared on every close, so a subPath given to a write or delete overload
            // lasts for one call only.
            _subPath = null;
            if (_regKey != null)
            {
                _regKey.Close();
                _regKey = null;
            }
        }

        /// <summary>
        /// Retrieves the specified registry key's value. The name of the value is <c>valueName</c>.
        /// </summary>
        /// <param name="hive">One of the sub-divisions of Windows registry.</param>
        /// <param name="regPath">Path of registry key with respect to the chosen 'hive'.</param>
        /// <param name="valueName">Name of the Value to be retrieved.</param>
        /// <returns>Value of the specified Value.</returns>
        public static string RegValue(eRegHive hive, string regPath, string valueName)
        {
            // If the key is missing, the constructor throws ArgumentException, and that is not
            // caught here. Only value-read failures become an empty string.
            string regValue = "";
            using (RegEdit reg = new RegEdit(hive, regPath, false))
            {
                regValue = reg.RegValue(valueName);
            }
            return regValue;
        }

        public static int RegValueAsInt(eRegHive hive, string regPath, string valueName)
        {
            int regValue = 0;
            using (RegEdit reg = new RegEdit(hive, regPath, false))
            {
                regValue = reg.RegValueAsInt(valueName);
            }
            return regValue;
        }

        /// <summary>
        /// Retrieves the specified registry key's value. The name of the value is <c>valueName</c>.
        /// This call will open the key <c>regPath</c> under HKLM for read only access.
        /// </summary>
        /// <param name="regPath">Path of registry key with respect to HKLM.</param>
        /// <param name="valueName">Name of the value to be retrieved.</param>
        /// <returns>Value of the specified value.</returns>
        public static string RegValue(string regPath, string valueName)
        {
            string regValue = "";
            using (RegEdit reg = new RegEdit(regPath, false))
            {
                regValue = reg.RegValue(valueName);
            }
            return regValue;
        }

        public static int RegValueAsInt(string regPath, string valueName)
        {
            int regValue;
            using (RegEdit reg = new RegEdit(regPath, false))
            {
                regValue = reg.RegValueAsInt(valueName);
            }
            return regValue;
        }

        /// <summary>
        /// Returns the value in registry path for a particular valueName. If nothing is found then
        /// an empty string is returned.
        /// </summary>
        /// <param name="valueName">Name of the value to be read.</param>
        public string RegValue(string valueName)
        {
            string regValue = "";
            try
            {
                OpenSubKey(false);
                // A missing value yields "". A value that is not a string makes the cast throw,
                // which lands in the catch-all and also returns "".
                regValue = (string)_regKey.GetValue(valueName, "");
            }
            catch (ArgumentException)
            {
                // LastError is set only on failure and never reset here, so a stale error from an
                // earlier call survives a later success.
                LastError = eRegError.KEY_NOT_FOUND;
            }
            catch (System.Security.SecurityException)
            {
                LastError = eRegError.ACCESS_DENIED;
            }
            catch (UnauthorizedAccessException)
            {
                LastError = eRegError.ACCESS_DENIED;
            }
            catch (Exception)
            {
                LastError = eRegError.UNKNOWN;
            }
            return regValue;
        }

        /// <summary>
        /// Returns the value in registry path for a particular valueName. If nothing is found then 0 is returned.
        /// </summary>
        /// <param name="valueName">Name of the value to be read.</param>
        public int RegValueAsInt(string valueName)
        {
            int regValue = 0;
            try
            {
                OpenSubKey(false);
                // The cast to int needs a DWORD value. A string or QWORD value throws
                // InvalidCastException and returns 0 with LastError set to UNKNOWN.
                regValue = (int)_regKey.GetValue(valueName, 0);
            }
            catch (ArgumentException)
            {
                LastError = eRegError.KEY_NOT_FOUND;
            }
            catch (System.Security.SecurityException)
            {
                LastError = eRegError.ACCESS_DENIED;
            }
            catch (UnauthorizedAccessException)
            {
                LastError = eRegError.ACCESS_DENIED;
            }
            catch (Exception)
            {
                LastError = eRegError.UNKNOWN;
            }
            return regValue;
        }

        /// <summary>
        /// Returns the value in registry path for a particular valueName as an unsigned 16-bit integer. If nothing is found then 0 is returned.
        /// </summary>
        /// <param name="valueName">Name of the value to be read.</param>
        public ushort RegValueAsUInt16(string valueName)
        {
            // Convert.ToUInt16 throws OverflowException for values outside 0 to 65535, for example
            // a stored value of 70000 or -1. This method does not catch it.
            return Convert.ToUInt16(RegValueAsInt(valueName));
        }

        /// <summary>
        /// Returns the value in registry path for a particular valueName as an unsigned 32-bit integer. If nothing is found then 0 is returned.
        /// </summary>
        /// <param name="valueName">Name of the value to be read.</param>
        public uint RegValueAsUInt32(string valueName)
        {
            // A negative stored value throws OverflowException. A DWORD above int.MaxValue cannot
            // reach this method, because the int cast above fails first and 0 is returned.
            return Convert.ToUInt32(RegValueAsInt(valueName));
        }

        public bool RegValueAsBool(string valueName)
        {
            // Only strictly positive values count as true, so a stored -1 reads as false.
            return RegValueAsInt(valueName) > 0;
        }

        /// <summary>
        /// Returns the value in path containing registry path for a particular valueName. If the value is not
        /// found then "-1" is returned.
        /// </summary>
        /// <param name="valueName">Name of the value to be read.</param>
        /// <param name="subPath">Path to be appended w.r.t. RegPath</param>
        public string RegValueInSubKey(string valueName, string subPath)
        {
            string regValue = "";
            try
            {
                RegistryKey subKey = _mainKey.OpenSubKey(RegPath + @"\" + subPath);
                // If the subkey is missing, OpenSubKey returns null and GetValue throws
                // NullReferenceException, which the general catch maps to KEY_NOT_FOUND. "-1"
                // marks a missing value.
                regValue = (string)subKey.GetValue(valueName, "-1");
                subKey.Close();
                if (regValue == "-1") LastError = eRegError.VALUE_NOT_FOUND;
                else LastError = eRegError.SUCCESS;
            }
            catch (System.Security.SecurityException)
            {
                LastError = eRegError.ACCESS_DENIED;
            }
            catch (Exception)
            {
                LastError = eRegError.KEY_NOT_FOUND;
            }
            return regValue;
        }

        /// <summary>
        /// Returns the value in path containing registry path for a particular valueName as an integer.
        /// If the value is not found then -1 is returned.
        /// </summary>
        /// <param name="valueName">Name of the value to be read.</param>
        /// <param name="subPath">Path to be appended w.r.t. RegPath</param>
        public int RegValueInSubKeyAsInt(string valueName, string subPath)
        {
            int regValue = -1;
            try
            {
                RegistryKey subKey = _mainKey.OpenSubKey(RegPath + @"\" + subPath);
                // A missing value returns the default -1. A stored DWORD that really is -1
                // (0xFFFFFFFF) cannot be told apart from a missing value.
                regValue = (int) subKey.GetValue(valueName, -1);
                subKey.Close();
                if (regValue == -1) LastError = eRegError.VALUE_NOT_FOUND;
                else LastError = eRegError.SUCCESS;
            }
            catch (System.Security.SecurityException)
            {
                LastError = eRegError.ACCESS_DENIED;
            }
            catch (Exception)
            {
                LastError = eRegError.KEY_NOT_FOUND;
            }
            return regValue;
        }

        /// <summary>
        /// Returns the value in path containing registry path for a particular valueName as an boolean.
        /// If nothing is found then false is returned.
        /// </summary>
        /// <param name="valueName">Value of Name to be read.</param>
        /// <param name="subPath">Path to be appended w.r.t. RegPath</param>
        public bool RegValueInSubKeyAsBool(string valueName, string subPath)
        {
            // A missing value (-1) and any errors both give false.
            return RegValueInSubKeyAsInt(valueName, subPath) > 0;
        }

        public string RegValueInKey(string regPath, string valueName)
        {
            string regValue = "";
            try
            {
                // regPath is relative to the hive, not to RegPath. Every failure, including a
                // missing key or a non-string value, returns "" and sets LastError.
                using (RegistryKey key = _mainKey.OpenSubKey(regPath))
                {
                    regValue = (string)key.GetValue(valueName, "");
                }
            }
            catch (System.Security.SecurityException)
            {
                LastError = eRegError.ACCESS_DENIED;
            }
            catch (Exception)
            {
                LastError = eRegError.KEY_NOT_FOUND;
            }
            return regValue;
        }

        public int RegValueInKeyAsInt(string regPath, string valueName)
        {
            // A missing key reads as a missing value, -1. A non-DWORD value throws
            // InvalidCastException.
            using (RegistryKey key = _mainKey.OpenSubKey(regPath))
            {
                return key == null ? -1 : (int) key.GetValue(valueName, -1);
            }
        }

        public bool RegValueInKeyAsBool(string regPath, string valueName)
        {
            return RegValueInKeyAsInt(regPath, valueName) > 0;
        }

        #region WRITE
        /// <summary>
        /// Writes the specified value at the specified registry path.
        /// </summary>
        /// <param name="hive">One of the sub-divisions of Windows registry.</param>
        /// <param name="regPath">Registry path where the value will be placed.</param>
        /// <param name="valueName">Name of the value in the subkey.</param>
        /// <param name="value">Value to be written.</param>
        public static void WriteRegistryValueInKey(eRegHive hive, string regPath, string valueName, 
            string value)
        {
            // The key is opened writable in the constructor, so the OpenSubKey(true) inside
            // WriteRegistryValue reuses this handle.
            using (RegEdit reg = new RegEdit(hive, regPath, true))
            {
                reg.WriteRegistryValue(valueName, value);
            }
        }

        public static void WriteRegistryValueInKeyAsDword(eRegHive hive, string regPath, string valueName, 
            uint value)
        {
            using (RegEdit reg = new RegEdit(hive, regPath, true))
            {
                reg.WriteRegistryValueAsDword(valueName, value);
            }
        }

        /// <summary>
        /// Writes the specified value at the specified registry path.
        /// </summary>
        /// <param name="regPath">Registry path where the value will be placed.</param>
        /// <param name="valueName">Name of the Value in the subkey.</param>
        /// <param name="value">Value to be written.</param>
        public void WriteRegistryValueInKey(string regPath, string valueName, string value)
        {
            // Only the path field changes. The write reopens the key at the new path.
            _regPath = regPath;
            WriteRegistryValue(valueName, value);
        }

        public void WriteRegistryValueInKeyAsDword(string regPath, string valueName, uint value)
        {
            _regPath = regPath;
            WriteRegistryValueAsDword(valueName, value);
        }

        public void WriteRegistryValue(string valueName, string value)
        {
            try
            {
                OpenSubKey(true);
                // The value is always stored as REG_SZ, whatever the existing value's type.
                _regKey.SetValue(valueName, value, RegistryValueKind.String);
            }
            catch (ArgumentException)
            {
                LastError = eRegError.KEY_NOT_FOUND;
            }
            catch (System.Security.SecurityException)
            {
                LastError = eRegError.ACCESS_DENIED;
            }
            catch (Exception)
            {
                LastError = eRegError.UNKNOWN;
            }
            finally
            {
                // The key is always closed after a write, so the next call reopens from _regPath.
                // With the constructor-supplied key this also drops the writable handle.
                CloseSubKey();
            }
        }
        public void WriteRegistryValue(string valueName, string value, string subPath)
        {
            // This subPath is kept only until the next CloseSubKey. The write targets the subkey
            // at _regPath\subPath.
            _subPath = subPath;
            WriteRegistryValue(valueName, value);
        }

        public void WriteRegistryValueAsDword(string valueName, uint value)
        {
            try
            {
                OpenSubKey(true);
                // The uint is stored as a 32-bit DWORD. Reading it back with RegValueAsInt fails
                // the int cast for values above int.MaxValue.
                _regKey.SetValue(valueName, value, RegistryValueKind.DWord);
            }
            catch (ArgumentException)
            {
                LastError = eRegError.KEY_NOT_FOUND;
            }
            catch (System.Security.SecurityException)
            {
                LastError = eRegError.ACCESS_DENIED;
            }
            catch (Exception)
            {
                LastError = eRegError.UNKNOWN;
            }
            finally
            {
                CloseSubKey();
            }
        }

        public void WriteRegistryValueAsDword(string valueName, uint value, string subPath)
        {
            _subPath = subPath;
            WriteRegistryValueAsDword(valueName, value);
        }

        public void WriteRegistryValueAsBool(string valueName, bool value)
        {
            // true is stored as 1 and false as 0, which matches RegValueAsBool treating values
            // above 0 as true.
            WriteRegistryValueAsDword(valueName, Convert.ToUInt32(value));
        }

        public void WriteRegistryValueAsBool(string valueName, bool value, string subPath)
        {
            _subPath = subPath;
            WriteRegistryValueAsBool(valueName, value);
        }
        #endregion

        #region DELETE
        public void DeleteRegistryValue(string valueName)
        {
            try
            {
                OpenSubKey(true);
                // DeleteValue throws ArgumentException when the value does not exist, so a missing
                // value is reported as KEY_NOT_FOUND.
                _regKey.DeleteValue(valueName);
            }
            catch (ArgumentException)
            {
                LastError = eRegError.KEY_NOT_FOUND;
            }
            catch (System.Security.SecurityException)
            {
                LastError = eRegError.ACCESS_DENIED;
            }
            catch (Exception)
            {
                LastError = eRegError.UNKNOWN;
            }
            finally
            {
                CloseSubKey();
            }
        }
        public void DeleteRegistryValue(string valueName, string subPath)
        {
            _subPath = subPath;
            DeleteRegistryValue(valueName);
        }
        public void DeleteRegistryValueInKey(string regPath, string valueName)
        {
            _regPath = regPath;
            DeleteRegistryValue(valueName);
        }

        /// <summary>
        /// This method deletes the given valueName in the key at the specified registry path.
        /// </summary>
        /// <param name="hive">One of the sub-divisions of Windows registry.</param>
        /// <param name="regPath">Registry path where the value is placed.</param>
        /// <param name="valueName">Name of the Value in the subkey.</param>
        public static void DeleteRegistryValueInKey(eRegHive hive, string regPath, string valueName)
        {
            using (RegEdit reg = new RegEdit(hive, regPath, true))
            {
                reg.DeleteRegistryValue(valueName);
            }
        }
        #endregion

        public void CreatePath(string newPath)
        {
            // This needs an open _regKey, otherwise it throws NullReferenceException. The returned
            // key is not kept.
            _regKey.CreateSubKey(newPath).Close();
        }
    }
    #endregion
}
