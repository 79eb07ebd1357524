/*
 * Maintains the VDDS media entries for the archive in VDDS_MMI.ini in the Windows directory: a PVS
 * section, an archive BVS section, two topic BVS sections and PAVDTQ_ sections, each pointing at
 * tool executables under Client\VDDS of the install directory. SetupVDDSMedia is the entry point;
 * it sends a missing file to CreateVDDSMedia, which writes everything with the fixed PVS limit,
 * and an existing file to UpdateVDDSMedia, which first reads the registered archive name and PVS
 * limit. The single IniEdit field carries a current section, so methods calling ReadKey or
 * WriteKey without a section depend on the Section set just before them.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Resources;

using Config.Settings;
using Config.WinAPIHelper;

/*
Es gibt einen  einzigen VDDS-Abschnitt in der VDDS_MMI.ini für pro Media eine Instanz ....

Der VDDS Abschnitt lautet für PraxisArchiv

[PraxisArchiv]
PVSLIMIT = PVS_ARCHIV  
			

oder für Visionary (analog Moviestar!): 

[Visionary]
PVSLIMIT = PVS_VIS 
			

Der PVS-Index in der VDDS_MMI.ini für Archive und Moviestar ist dann wieder der gleiche Unterabschnitt,
wie im Visionary-Eintrag
(und das Archiv läuft genau so unter dem PVS_STAND_ALONE wie der Visionary-Eintrag):
 */

namespace Config.Setup 
{
    /// <summary>
    /// Summary description for VDDS.
    /// </summary>
    public class VDDS
    {
        #region CONSTANTS
        /// <summary>
        /// private
        /// </summary>
        private const string VDDS_MMI_Ini = "VDDS_MMI.ini";
        /// <summary>
        /// Upper bound for the numbered index keys NAME1 to NAME255 that every scan below walks.
        /// </summary>
        private const ushort VDDS_Max = 255;
        /// <summary>
        /// Serves as the section name of the archive's PVS section and as the value GetPVSLimit
        /// treats as the archive's own limit.
        /// </summary>
        private const string VDDS_PVS_LIMIT = "PVS_ARCHIV";
        private const string VDDS_Name = "PraxisArchiv - SoldaLor";
        private const string VDDS_NameOld = "PraxisArchiv - RalriDor";
        private const string VDDS_PVS_Topic = "SOLDALOR_PRAXISARCHIV";
        private const string VDDS_PVS_TopicOld = "CDP_PRAXISARCHIV";
        private const string VDDS_BVS_Topic = "SOLDALOR_PRAXISARCHIV";
        private const string VDDS_BVS_TopicOld = "CDP_PRAXISARCHIV";
        private const string VDDS_BVS_Name = "Erfassung über PraxisArchiv - SoldaLor";
        /// <summary>
        /// BVS topics starting with this prefix count as the archive's own, so UpdatePAVDTQs
        /// refreshes them and DeleteAllArchiveBVSSections removes them.
        /// </summary>
        private const string VDDS_PAV_DTQ = "PAVDTQ_";
        private const string VDDS_Version = "1.3";
        private const string VDDS_Any_PVS = "ANY_PVS";
        #endregion
        #region PRIVATE MEMBER
        private Config.Settings.Installation inst;
        /// <summary>
        /// Opened once on PathToIni by the constructor and shared by all methods; its Section
        /// property is state that ReadKey, WriteKey and DeleteKey use implicitly.
        /// </summary>
        private Config.WinAPIHelper.IniEdit ini;
        #endregion
        #region PUBLIC PROPERTIES
        /// <summary>
        /// full path to the vdds_mmi.ini
        /// </summary>
        public string PathToIni
        {
            get;
            set;
        }
        /// <summary>
        /// full path to the vdds directory of the archive
        /// </summary>
        public string PathToVDDS
        {
            get;
            set;
        }
        #endregion
        #region PUBLIC METHODS
        /// <summary>
        /// Konstruktor
        /// </summary>
        public VDDS()
        {
            inst = Config.Settings.Installation.Load();
            // With windir set to C:\Windows this gives C:\Windows\VDDS_MMI.ini.
            PathToIni = System.Environment.GetEnvironmentVariable("windir") + "\\" + VDDS_MMI_Ini;
            // InstallDir is concatenated directly, so it must end with a path separator for the
            // tool paths built from PathToVDDS to be valid.
            PathToVDDS = inst.InstallDir + "Client\\VDDS\\";
            ini = new IniEdit(PathToIni);
        }

        /// <summary>
        /// creates or updates sections for the PaVDDS on installation/update
        /// </summary>
        public void SetupVDDSMedia()
        {
            // Only a missing file is built from scratch; an existing file of any size, even empty,
            // has a length of at least 0 and goes to UpdateVDDSMedia.
            if (!File.Exists(PathToIni))
            {
                CreateVDDSMedia();
            }
            else
            {
                FileInfo fiVDDS = new FileInfo(PathToIni);
                if (fiVDDS.Length >= 0)
                {
                    UpdateVDDSMedia();
                }
                else
                {
                    CreateVDDSMedia();
                }
            }	
        }
        /// <summary>
        /// Writes every entry with the fixed limit PVS_ARCHIV, overwriting the archive's own
        /// sections and registering the new topic in the BVS index.
        /// </summary>
        public void CreateVDDSMedia()
        {
            CreateArchiveEntries(VDDS_PVS_LIMIT);
            CreateBVSSectionNewName(VDDS_PVS_LIMIT);
            CreateBVSSectionOldName(VDDS_PVS_LIMIT);
        }

        public void UpdateVDDSMedia()
        {
            // With no archive registered the entries are written; a registered archive is replaced
            // only when its NAME is VDDS_Name or VDDS_NameOld, so another archive's registration
            // is kept.
            bool update = true;
            string sArchiv = GetVDDSArchiv();
            if (sArchiv.Length > 0)
            {
                update = ((sArchiv == VDDS_Name) || (sArchiv == VDDS_NameOld));
            }
            // The limit is passed on to every section written below; an empty value means no
            // PVSLIMIT key is written.
            string sPVSLimit = GetPVSLimit();
            if (update)
            {
                CreateArchiveEntries(sPVSLimit);
            }
            CreateBVSSectionNewName(sPVSLimit);
            CreateBVSSectionOldName(sPVSLimit);
            UpdatePAVDTQs(sPVSLimit);
        }

        /// <summary>
        /// Deinstallation
        /// </summary>
        public void DeinstallVDDSMedia()
        {
        }
        #endregion
        #region PRIVATE METHODS
        /// <summary>
        /// Scans the PVS index NAME1 to NAME255; for each non-empty entry it checks that the
        /// section named sPVS has a NAME key, then matches when the entry equals sPVS or sPVS is
        /// ANY_PVS, in which case the first such entry is enough. Leaves ini.Section set to PVS and
        /// returns false when the file is missing.
        /// </summary>
        bool IsVDDSMediaPVSPresent(string sPVS)
        {
            bool bPVSPresent = false;
            if (File.Exists(PathToIni))
            {
                ini.Section = "PVS";
                string sKey = "";
                string sValue = "";
                ushort iCount = 1;
                while (iCount <= VDDS.VDDS_Max)
                {
                    sKey = "NAME";
                    sKey += iCount.ToString();
                    sValue = ini.ReadKey(sKey);
                    if (sValue.Length > 0)
                    {
                        sKey = sValue;
                        sValue = ini.ReadKeyInSection("NAME", sPVS);
                        if (sValue.Length > 0)
                        {
                            if ((sPVS == sKey) || (sPVS == VDDS.VDDS_Any_PVS))
                            {
                                bPVSPresent = true;
                                break;
                            }
                        }
                    }
                    iCount++;
                }
            }
            return bPVSPresent;
        }
        /// <summary>
        /// Two-step lookup: the Archiv entry in PVS gives a section name, whose NAME value is
        /// returned; if it gives PVS_ARCHIV, the result is the NAME written by CreatePVSSection. An
        /// empty string means no archive is registered.
        /// </summary>
        string GetVDDSArchiv()
        {
            string sArchivName = ini.ReadKeyInSection("Archiv", "PVS");
            if (sArchivName.Length > 0)
            {
                sArchivName = ini.ReadKeyInSection("NAME", sArchivName);
            }
            return sArchivName;
        }
        /// <summary>
        /// erstellt den VDDS-Abschnitt für PraxisArchiv - der bei der "normalen? Archive.ini" zu finden ist
        /// Außerdem erfolgt der Eintrag in der BVS-Abschnitten.
        /// </summary>
        void CreatePVSSection()
        {
            string sPath = PathToVDDS + "MmoInfIm.exe";
            // Paths go through IO.LongPathToShortPath before being written, as for every
            // executable path in this class.
            sPath = IO.LongPathToShortPath(sPath);
            ini.Section = VDDS_PVS_LIMIT;
            ini.WriteKey("NAME", VDDS_Name);
            ini.WriteKey("MMOINFIMPORT", sPath);
            ini.WriteKey("MMOINFIMPORT_OS", "1");
            ini.WriteKey("MMOINFIMPORT_EVENT", "");
            ini.WriteKey("STAGES", "123456");
            ini.WriteKey("VERSION", VDDS_Version);
        }

        /// <summary>
        /// Writes one BVS section with four tool executables, each with _OS set to 1 and an empty
        /// _EVENT. NAME, PVSLIMIT and the ;INFO line are written only when non-empty, so
        /// UpdatePAVDTQs, passing empty strings, refreshes tool paths while keeping any name and
        /// limit already in the section. Sets ini.Section, which later calls inherit.
        /// </summary>
        void CreateBVSSection(string section, string name, string pvsLimit, string comment)
        {
            ini.Section = section;
            if (name.Length > 0)
            {
                ini.WriteKey("NAME", name);
            }
            string sPath = PathToVDDS + "PaDatImp.exe";
            sPath = IO.LongPathToShortPath(sPath);
            ini.WriteKey("PATDATIMPORT", sPath);
            ini.WriteKey("PATDATIMPORT_OS", "1");
            ini.WriteKey("PATDATIMPORT_EVENT", "");
            sPath = PathToVDDS + "MmoInfEx.exe";
            sPath = IO.LongPathToShortPath(sPath);
            ini.WriteKey("MMOINFEXPORT", sPath);
            ini.WriteKey("MMOINFEXPORT_OS", "1");
            ini.WriteKey("MMOINFEXPORT_EVENT", "");
            sPath = PathToVDDS + "MMOExprt.exe";
            sPath = IO.LongPathToShortPath(sPath);
            ini.WriteKey("MMOEXPORT", sPath);
            ini.WriteKey("MMOEXPORT_OS", "1");
            ini.WriteKey("MMOEXPORT_EVENT", "");
            sPath = PathToVDDS + "MmoView.exe";
            sPath = IO.LongPathToShortPath(sPath);
            ini.WriteKey("MMOVIEW", sPath);
            ini.WriteKey("MMOVIEW_OS", "1");
            ini.WriteKey("MMOVIEW_EVENT", "");
            ini.WriteKey("SUPPORTSELECT", "1");
            ini.WriteKey("SUPPORTNEW", "1");
            ini.WriteKey("SUPPORTINFO", "1");
            ini.WriteKey("SUPPORTDEPTH", "1");
            ini.WriteKey("SUPPORTTHUMBNAILS", "1");
            ini.WriteKey("STAGES", "123456");
            ini.WriteKey("VERSION", VDDS_Version);
            if (pvsLimit.Length > 0)
            {
                ini.WriteKey("PVSLIMIT", pvsLimit);
            }
            if (comment != "")
            {
                // A key beginning with a semicolon makes the written line read as an INI comment.
                ini.WriteKey(";INFO", comment);
            }
        }

        /// <summary>
        /// Registers the new topic in the BVS index at the slot GetFreeIndex picks, then writes its
        /// section.
        /// </summary>
        void CreateBVSSectionNewName(string sPVSLimit)
        {
            ini.Section = "BVS";
            string sBVSIndex = GetFreeIndex(VDDS_BVS_Topic);
            ini.WriteKey(sBVSIndex, VDDS_BVS_Topic);
            CreateBVSSection(VDDS_BVS_Topic, VDDS_BVS_Name, sPVSLimit, "");
        }

        void CreateBVSSectionOldName(string sPVSLimit)
        {
            // The old topic's section is written but not added to the BVS index.
            CreateBVSSection(VDDS_BVS_TopicOld, VDDS_BVS_Name, sPVSLimit,
                "NICHT LÖSCHEN! AUS KOMPATIBILITÄTSGRÜNDEN FÜR PATIENTENBERATER BENÖTIGT!");
        }

        /// <summary>
        /// Scans NAME1 onward in the current section, which callers set to BVS, and stops at the
        /// first key holding sName or the first empty key, returning that key's name. With NAME1=X
        /// and NAME2 empty the result is NAME2; with NAME2 already holding sName it is also NAME2.
        /// An empty string is returned when all 255 keys hold other names.
        /// </summary>
        string GetFreeIndex(string sName)
        {
            string sValue = "";
            string sIndex = "";
            ushort iCount = 1;
            while (iCount <= VDDS.VDDS_Max)
            {
                sIndex = "NAME" + iCount.ToString();
                sValue = ini.ReadKey(sIndex);
                if (sValue.Length > 0)
                {
                    if (sValue == sName)
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
                iCount++;
            }
            return (iCount <= VDDS_Max) ? sIndex : "";
        }
        /// <summary>
        /// legt alle Einträge im Archiv-Abschnitt an
        /// </summary>
        void CreateArchiveEntries(string sPVSLimit)
        {
            // The ARCHIV entries in the PVS and BVS lists point to the two sections written after
            // them; GetVDDSArchiv and DeleteArchiveEntries read and remove these same entries.
            ini.WriteKeyInSection("ARCHIV", VDDS_PVS_LIMIT, "PVS");
            CreatePVSSection();
            ini.WriteKeyInSection("ARCHIV", "BVS_ARCHIV", "BVS");
            CreateBVSSection("BVS_ARCHIV", VDDS_Name, sPVSLimit, "");
        }

        /// <summary>
        /// Refreshes every PAVDTQ_ section listed in the BVS index NAME1 to NAME255, rewriting only
        /// tool paths and fixed keys.
        /// </summary>
        void UpdatePAVDTQs(string sPVSLimit)
        {
            string sBVSName = "";
            ushort iCount = 1;
            do
            {
                sBVSName = ini.ReadKeyInSection("NAME" + iCount.ToString(), "BVS");
                if (sBVSName.Length > 0)
                {
                    if (sBVSName.StartsWith(VDDS_PAV_DTQ))
                    {
                        CreateBVSSection(sBVSName, "", "", "");
                    }
                }
                iCount++;
            } while (iCount <= VDDS_Max);
        }

        /// <summary>
        /// Own BVS topics are always removed; the ARCHIV entries and their sections are removed
        /// only when the registered archive carries one of the two known names.
        /// </summary>
        void DeleteArchiveEntries()
        {
            DeleteAllArchiveBVSSections();
            string sArchiv = GetVDDSArchiv();
            if ((sArchiv == VDDS_Name) || (sArchiv == VDDS_NameOld))
            {
                ini.DeleteKeyInSection("ARCHIV", "PVS");
                ini.DeleteSection(VDDS_PVS_LIMIT);
                ini.DeleteKeyInSection("ARCHIV", "BVS");
                ini.DeleteSection("BVS_ARCHIV");
            }
        }

        /// <summary>
        /// Removes only the first index key whose value matches, together with the section of that
        /// name.
        /// </summary>
        void DeleteBVSSection(string sBVSSection)
        {
            string sValue = "";
            ushort iCount = 1;
            ini.Section = "BVS";
            do
            {
                sValue = ini.ReadKey("NAME" + iCount.ToString());
                if (sValue.Length > 0)
                {
                    if (sValue == sBVSSection)
                    {
                        ini.DeleteKey("NAME" + iCount.ToString());
                        ini.DeleteSection(sValue);
                        break;
                    }
                }
                iCount++;
            } while (iCount <= VDDS.VDDS_Max);
        }

        /// <summary>
        /// Removes every matching index key and its section across all 255 slots; the numbering
        /// keeps gaps, which GetFreeIndex later fills first.
        /// </summary>
        void DeleteAllArchiveBVSSections()
        {
            string sValue = "";
            ushort iCount = 1;
            ini.Section = "BVS";
            do
            {
                sValue = ini.ReadKey("NAME" + iCount.ToString());
                if (sValue.Length > 0)
                {
                    if ((sValue.StartsWith(VDDS.VDDS_PAV_DTQ)) || (sValue == VDDS.VDDS_PVS_Topic) ||
                        (sValue == VDDS.VDDS_BVS_TopicOld) || (sValue == VDDS.VDDS_PVS_TopicOld))
                    {
                        ini.DeleteKey("NAME" + iCount.ToString());
                        ini.DeleteSection(sValue);
                    }
                }
                iCount++;
            } while (iCount <= VDDS.VDDS_Max);
        }

        /// <summary>
        /// Reads the limit from the file's first line and the name from its second; an empty name
        /// becomes the limit in brackets, so PVS_X with an empty second line gives [PVS_X]. Returns
        /// false with both outputs empty when the file is missing.
        /// </summary>
        bool GetServerPVSLimit(string sFilePath, out string sPVSLimit, out string sPVSName)
        {
            bool bRet = false;
            sPVSLimit = "";
            sPVSName = "";
            if (File.Exists(sFilePath))
            {
                StreamReader streamReader;
                streamReader = new StreamReader(sFilePath);
                sPVSLimit = streamReader.ReadLine();
                sPVSName = streamReader.ReadLine();
                streamReader.Close();
                if (sPVSName.Length == 0)
                {
                    sPVSName = "[" + sPVSLimit + "]";
                }
                bRet = true;
            }
            return bRet;
        }
        /// <summary>
        /// Takes the first non-empty of the PVSLIMIT key under the old topic, then under the new
        /// topic, then NAME1 in the PVS index.
        /// </summary>
        string GetIniPVSLimit()
        {
            string sPVSLimit = "";
            sPVSLimit = ini.ReadKeyInSection("PVSLIMIT", VDDS.VDDS_BVS_TopicOld);
            if (sPVSLimit.Length == 0)
            {
                sPVSLimit = ini.ReadKeyInSection("PVSLIMIT", VDDS.VDDS_BVS_Topic);
                if (sPVSLimit.Length == 0)
                {
                    sPVSLimit = ini.ReadKeyInSection("NAME1", "PVS");
                }
            }
            return sPVSLimit;
        }
        /// <summary>
        /// Returns the limit from GetIniPVSLimit unchanged, except that the archive's own limit
        /// becomes empty: PVS_ARCHIV gives an empty string, PVS_VIS gives PVS_VIS.
        /// </summary>
        string GetPVSLimit()
        {
            string sPVSLimit = "";
            string sPVSName = "";
            bool bUpdatePVS = true;
            sPVSLimit = GetIniPVSLimit();
            if (sPVSLimit.Length > 0)
            {
                if (sPVSLimit == VDDS.VDDS_PVS_LIMIT)
                {
                    sPVSLimit = "";
                }
                else
                {
                    bUpdatePVS = false;
                }
                if (sPVSLimit.Length > 0)
                {
                    bool pvsPresent = IsVDDSMediaPVSPresent(sPVSLimit);
                    if (pvsPresent)
                    {
                        sPVSName = ini.ReadKeyInSection("NAME", sPVSLimit);
                        if (sPVSName.Length > 0)
                        {
                        }
                        else
                        {
                            bUpdatePVS = true;
                        }
                    }
                }
            }
            return sPVSLimit;
        }
        #endregion
    }
}
