/*
 * Holds the settings of a DICOM server service in one fixed XML file, including three lookup
 * tables keyed by archive ID or physician name. XmlSerializer cannot write dictionaries, so each
 * table is marked XmlIgnore and mirrored by a public array field. Save copies every dictionary
 * into its array before serializing, and Load copies the arrays back into the dictionaries and
 * then clears them. Several numeric setters drop out-of-range values, and this also applies to
 * values read from the file.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

namespace Config.Settings
{
	public class DicomMasterServer : SettingsBase
	{
		/// <summary>
		/// Static, so every instance reads and writes the same file name.
		/// </summary>
		private static string XmlFileName = "settings_dicomserver.xml";
		private string _DirToWatch = "";
		private string _Label1 = "";
		private string _Label2 = "";
		private string _Label3 = "";
		private string _Label4 = "";
		private string _DefaultPatient = "";
		private string _DefaultClient = "";
		private bool _DefaultClientPID = false;
		private bool _PatIDAndPGI = true;
		private bool _MDEntryPerDoc = false;
		private string _DefFolder = "DICOM-Modalität";
		private string _DefCategory = "DICOM-Bild";
		private uint _StartDelay = 60000;
		private uint _WaitTimeOut = 5000;		
		private uint _DBAutoClose = 15;
		private string _FileVersion = "";
		private Dictionary<ushort, bool> _IntegrationFile = new Dictionary<ushort, bool>();
		private string _PrefixToIgnore = "";
		private string _PostfixToIgnore = "";
		private Dictionary<ushort, string> _DefaultPatients = new Dictionary<ushort, string>();
		private Dictionary<string, ushort> _MapPGIReferringPhysiciansName = new Dictionary<string,ushort>();
		private bool _UseInstanceNumber = false;

		// Settings
		public string DirToWatch { get { return _DirToWatch; } set { _DirToWatch = value; } }
		public string Label1 { get { return _Label1; } set { _Label1 = value; } }
		public string Label2 { get { return _Label2; } set { _Label2 = value; } }
		public string Label3 { get { return _Label3; } set { _Label3 = value; } }
		public string Label4 { get { return _Label4; } set { _Label4 = value; } }

		public string DefaultPatient { get { return _DefaultPatient; } set { _DefaultPatient = value; } }
		public string DefaultClient { get { return _DefaultClient; } set { _DefaultClient = value; } }
		public bool DefaultClientPID { get { return _DefaultClientPID; } set { _DefaultClientPID = value; } }
		public bool MDEntryPerDoc { get { return _MDEntryPerDoc; } set { _MDEntryPerDoc = value; } }

		public bool PatIDAndPGI { get { return _PatIDAndPGI; } set { _PatIDAndPGI = value; } }
		public string DefFolder { get { return _DefFolder; } set { _DefFolder = value; } }
		public string DefCategory { get { return _DefCategory; } set { _DefCategory = value; } }

		/// <summary>
		/// Values from 100 to 300000 are taken; anything else is ignored and the old value stays,
		/// so setting 50 keeps the default 60000. The single &amp; evaluates both sides but gives
		/// the same result as &amp;&amp;.
		/// </summary>
		public uint StartDelay {
			get { return _StartDelay; }
			set
			{
				if (value > 99 & value <= 300000)
				{
					_StartDelay = value;
				}
			}
		}
		/// <summary>
		/// Accepts 100 to 30000; an out-of-range value, including one read from the file, leaves
		/// 5000 in place.
		/// </summary>
		public uint WaitTimeOut {
			get { return _WaitTimeOut; }
			set
			{
				if (value > 99 & value <= 30000)
				{
					_WaitTimeOut = value;
				}
			}
		}
		/// <summary>
		/// Accepts 1 to 120; zero or, for example, 200 is ignored and the previous value, 15 by
		/// default, is kept.
		/// </summary>
		public uint DBAutoClose {
			get { return _DBAutoClose; }
			set
			{
				if (value != 0 & value <= 120)
				{
					_DBAutoClose = value;
				}
			}
		}

		public string FileVersion { get { return _FileVersion; } set { _FileVersion = value; } }

		[XmlIgnore()]
		public Dictionary<ushort, bool> IntegrationFile { get { return _IntegrationFile; } set { _IntegrationFile = value; } }
		/// <summary>
		/// Filled only around Save and Load; it mirrors IntegrationFile, whose ushort keys become
		/// ArchiveID and bool values XmlEnabled.
		/// </summary>
		[XmlArray("IntegrationFiles")]
		public IntegrationFile[] IntegrationFilesTmp;

		public string PrefixToIgnore { get { return _PrefixToIgnore; } set { _PrefixToIgnore = value; } }
		public string PostfixToIgnore { get { return _PostfixToIgnore; } set { _PostfixToIgnore = value; } }

		[XmlIgnore()]
		public Dictionary<ushort, string> DefaultPatients { get { return _DefaultPatients; } set { _DefaultPatients = value; } }
		[XmlArray("DefaultPatients")]
		public DefaultPatient[] DefaultPatientsTmp;

		[XmlIgnore()]
		public Dictionary<string, ushort> MapPGIReferringPhysiciansNames { get { return _MapPGIReferringPhysiciansName; } set { _MapPGIReferringPhysiciansName = value; } }
		[XmlArray("ReferringPhysiciansNameToArchiveIDs")]
		public MapReferringPhysiciansNameToArchiveID[] MapPGIReferringPhysiciansNamesTmp;

		public bool UseInstanceNumber { get { return _UseInstanceNumber; } set { _UseInstanceNumber = value; } }
		
		public static DicomMasterServer Load()
		{
			DicomMasterServer s = new DicomMasterServer();

			s.PathToXmlFile += PathToSettings();			
			if (File.Exists(s.PathToXmlFile + XmlFileName))
			{
				XmlSerializer serializer = new XmlSerializer(typeof(DicomMasterServer));
				using (TextReader textReader = new StreamReader(s.PathToXmlFile + XmlFileName))
				{
					s = (DicomMasterServer)serializer.Deserialize(textReader);
				}
				s.Valid = true;
			}

			// This runs whether or not a file was read; with no file the array is null and the
			// dictionary stays empty, since the XmlIgnore property keeps its initializer.
			if (s.IntegrationFilesTmp != null)
			{
				foreach (IntegrationFile II in s.IntegrationFilesTmp)
				{
					// Dictionary.Add throws ArgumentException if the file lists the same ArchiveID
					// twice, so a duplicate entry makes Load fail.
					s.IntegrationFile.Add(II.ArchiveID, II.XmlEnabled);
				}
				// Clearing the array leaves the dictionary as the only copy until Save rebuilds
				// it.
				s.IntegrationFilesTmp = null;
			}

			if (s.DefaultPatientsTmp != null)
			{
				foreach (DefaultPatient DP in s.DefaultPatientsTmp)
				{
					s.DefaultPatients.Add(DP.ArchiveID, DP.PatientID);
				}
				s.DefaultPatientsTmp = null;
			}

			if (s.MapPGIReferringPhysiciansNamesTmp != null)
			{
				foreach (MapReferringPhysiciansNameToArchiveID MR in s.MapPGIReferringPhysiciansNamesTmp)
				{
					// Keys here are physician name strings compared case-sensitively by the
					// default comparer, so two entries with exactly the same name also make Add
					// throw.
					s.MapPGIReferringPhysiciansNames.Add(MR.ReferringPhysiciansName, MR.ArchiveID);
				}
				s.MapPGIReferringPhysiciansNamesTmp = null;
			}
			
			return s;
		}
		public void Save()
		{
			// The arrays are rebuilt from the dictionaries on every call, so the dictionary
			// contents are what gets written; the arrays stay filled after Save.
			List<IntegrationFile> integrationFiles = new List<IntegrationFile>();
			foreach(KeyValuePair<ushort,bool> orderedKVP in  this.IntegrationFile)
			{
				IntegrationFile II = new IntegrationFile();
				II.ArchiveID = orderedKVP.Key;
				II.XmlEnabled = orderedKVP.Value;
				integrationFiles.Add(II);
			}
			IntegrationFilesTmp = integrationFiles.ToArray();

			List<DefaultPatient> defaultPatients = new List<DefaultPatient>();
			foreach (KeyValuePair<ushort, string> orderedKVP in DefaultPatients)
			{
				DefaultPatient DP = new DefaultPatient();
				DP.ArchiveID = orderedKVP.Key;
				DP.PatientID = orderedKVP.Value;
				defaultPatients.Add(DP);
			}
			DefaultPatientsTmp = defaultPatients.ToArray();

			List<MapReferringPhysiciansNameToArchiveID> physicianMaps = new List<MapReferringPhysiciansNameToArchiveID>();
			foreach (KeyValuePair<string, ushort> orderedKVP in MapPGIReferringPhysiciansNames)
			{
				MapReferringPhysiciansNameToArchiveID MR = new MapReferringPhysiciansNameToArchiveID();
				MR.ReferringPhysiciansName = orderedKVP.Key;
				MR.ArchiveID = orderedKVP.Value;
				physicianMaps.Add(MR);
			}
			MapPGIReferringPhysiciansNamesTmp = physicianMaps.ToArray();

			if (PathToXmlFile == null) PathToXmlFile = PathToSettings();
			// The condition reduces to Valid or no file yet: an instance not loaded from a file
			// writes its defaults only when the file is missing, so it never replaces an existing
			// file.
			if (Valid || !Valid && !File.Exists(PathToXmlFile + XmlFileName))
			{
				XmlSerializer serializer = new XmlSerializer(typeof(DicomMasterServer));
				using (TextWriter textWriter = new StreamWriter(PathToXmlFile + XmlFileName))
				{
					serializer.Serialize(textWriter, this);
				}
			}
		}
	}
}
