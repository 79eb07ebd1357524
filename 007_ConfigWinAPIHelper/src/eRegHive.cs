namespace Config.WinAPIHelper
{
    /// <summary>
    /// The hives of the Windows registry that RegEdit opens.
    /// </summary>
    public enum eRegHive
    {
        HKCR,
        HKCU,
        HKLM,
        HKU,
        HKCC
    }

    /// <summary>
    /// Result of the last failed RegEdit call.
    /// </summary>
    public enum eRegError
    {
        SUCCESS = 0,
        KEY_NOT_FOUND,
        VALUE_NOT_FOUND,
        ACCESS_DENIED,
        UNKNOWN
    }
}
