/*
 * Holds scanner options and moves them to and from an XML file with XmlSerializer. Load always
 * reads the template file from the settings folder and marks the result Valid only when that file
 * existed. ChangeFileName then points the same instance at a numbered file, and Save writes every
 * public property there, but only when Valid is set. XmlFileName is a private field, so it is
 * never stored in the file and every deserialized object starts with the template name.
 */
using System.Xml.Serialization;
using System.IO;

namespace Config.Settings
{
	public class DSScanner : SettingsBase
	{
		/// <summary>
		/// The file of this instance: the template, until ChangeFileName names a device's file.
		/// </summary>
		private string XmlFileName = "settings_scanner_tpl.xml";
		/// <summary>
		/// Initializers are the defaults: XmlSerializer builds the object through the parameterless
		/// constructor, so any element missing from the file keeps the value given here.
		/// </summary>
		private bool _ScanDirectly = false;
		private bool _ProvideScannerSoftware = true;
		private bool _DontFreeTransferBuffer = false;
		private bool _TriggerArchiving = false;
		private bool _ArchivingWithoutConfirmation = false;
		private bool _UseCanonPictureCorrection = false;
		private bool _CloseTwainDialogAfterScan = true;
		private uint _Preference1 = 0;
		private uint _Preference2 = 0;
		private uint _Preference3 = 0;
		private bool _RestoreFocus = true;
		private bool _transferImageAsFile = false;
		private bool _initLightpathFirst = false;
		private bool _discardBlankPages = false;
		private bool _useMedPlanDetection = false;

		/// <summary>
		/// Each public property is written as an XML element of the same name; renaming one makes
		/// existing files lose that value, which then falls back to its initializer.
		/// </summary>
		public bool ScanDirectly { get { return _ScanDirectly; } set { _ScanDirectly = value; } }
		public bool ProvideScannerSoftware { get { return _ProvideScannerSoftware; } set { _ProvideScannerSoftware = value; } }
		public bool DontFreeTransferBuffer { get { return _DontFreeTransferBuffer; } set { _DontFreeTransferBuffer = value; } }
		public bool TriggerArchiving { get { return _TriggerArchiving; } set { _TriggerArchiving = value; } }
		public bool ArchivingWithoutConfirmation { get { return _ArchivingWithoutConfirmation; } set { _ArchivingWithoutConfirmation = value; } }
		public bool UseCanonPictureCorrection { get { return _UseCanonPictureCorrection; } set { _UseCanonPictureCorrection = value; } }
		public bool CloseTwainDialogAfterScan { get { return _CloseTwainDialogAfterScan; } set { _CloseTwainDialogAfterScan = value; } }
		public uint Preference1 { get { return _Preference1; } set { _Preference1 = value; } }
		public uint Preference2 { get { return _Preference2; } set { _Preference2 = value; } }
		public uint Preference3 { get { return _Preference3; } set { _Preference3 = value; } }
		public bool RestoreFocus { get { return _RestoreFocus; } set { _RestoreFocus = value; } }

		public bool TransferImageAsFile { get { return _transferImageAsFile; } set { _transferImageAsFile = value;  } }

		public bool InitLightpathFirst { get { return _initLightpathFirst; } set { _initLightpathFirst = value; } }

		public bool DiscardBlankPages { get { return _discardBlankPages; } set { _discardBlankPages = value; } }

		public bool UseMedPlanDetection { get { return _useMedPlanDetection; } set { _useMedPlanDetection = value; } }

		public DSScanner() : base()
		{
		}

		/// <summary>
		/// Loads the template's settings.
		/// </summary>
		public static DSScanner Load()
		{
			DSScanner s = new DSScanner();
			
			// The folder path and the file name are joined by plain concatenation, so no separator
			// is inserted between them.
			s.PathToXmlFile += PathToSettings();
			if (File.Exists(s.PathToXmlFile + s.XmlFileName))
			{
				XmlSerializer serializer = new XmlSerializer(typeof(DSScanner));
				using (TextReader textReader = new StreamReader(s.PathToXmlFile + s.XmlFileName))
				{
					s = (DSScanner)serializer.Deserialize(textReader);
				}
				s.Valid = true;
			}
			return s;
		}
		public void Save()
		{
			if (Valid)
			{
				// The object Load returns is the deserialized one, not the instance whose path was
				// built, so its path may be null here and is rebuilt.
				if (PathToXmlFile == null) PathToXmlFile = PathToSettings();
				XmlSerializer serializer = new XmlSerializer(typeof(DSScanner));
				using (TextWriter textWriter = new StreamWriter(PathToXmlFile + XmlFileName))
				{
					serializer.Serialize(textWriter, this);
				}
			}
		}
		public void ChangeFileName(ushort idx)
		{
			// For example, idx 2 gives settings_scanner_2.xml; Load never calls this, so only Save
			// follows the new name.
			XmlFileName = "settings_scanner_" + idx.ToString() + ".xml";
		}
	}
}
