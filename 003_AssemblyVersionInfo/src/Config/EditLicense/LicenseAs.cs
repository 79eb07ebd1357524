/*
 * Enumerates three license modes; Demo is the zero default.
 */
using System.Windows.Forms;
using CGPACS_DBSrv;
using System.Security.Cryptography;
using Config.Settings;

namespace Config.EditLicense
{
    public enum LicenseAs
    {
        Demo,
        Enter,
        Read
    };
}
