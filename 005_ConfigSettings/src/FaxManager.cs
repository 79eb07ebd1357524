/*
 * Keeps fax server settings in a fixed XML file, loading and saving them with XmlSerializer like
 * the other settings classes, except that Load swallows every exception.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;

namespace Config.Settings
{
	public class FaxManager : SettingsBase
	{
		private static string XmlFileName = "settings_faxserver.xml";
		private string _FritzFaxPath = "";
		private string _FritzFaxUNCRootPath = "";
		private bool _ReorganizeFritzJournal = true;
		private string _FileVersion = "";
		private string _LastSendID = "";
		private ushort _FaxSrvType = 0;

		public ushort FaxSrvType { get { return _FaxSrvType; } set { _FaxSrvType = value; } }
		public string FritzFaxPath { get { return _FritzFaxPath; } set { _FritzFaxPath = value; } }
		public string FritzFaxUNCRootPath { get { return _FritzFaxUNCRootPath; } set { _FritzFaxUNCRootPath = value; } }
		public bool ReorganizeFritzJournal { get { return _ReorganizeFritzJournal; } set { _ReorganizeFritzJournal = value; } }

		public string FileVersion { get { return _FileVersion; } set { _FileVersion = value; } }
		public string LastSendID { get { return _LastSendID; } set { _LastSendID = value; } }

		public FaxManager() : base()
		{
		}

		public static FaxManager Load()
		{
			FaxManager s = new FaxManager();
			// Any failure while locating, opening or parsing the file is caught, and the freshly
			// constructed instance is returned without Valid being set here; a parse error thus
			// looks like a missing file, except that the file is still there.
			try
			{
				s.PathToXmlFile += PathToSettings();
				if (File.Exists(s.PathToXmlFile + XmlFileName))
				{
					XmlSerializer serializer = new XmlSerializer(typeof(FaxManager));
					using (TextReader textReader = new StreamReader(s.PathToXmlFile + XmlFileName))
					{
						s = (FaxManager)serializer.Deserialize(textReader);
					}
					s.Valid = true;
				}
            }
			catch(Exception)
			{

			}
			return s;
		}
		public void Save()
		{
			if (PathToXmlFile == null) PathToXmlFile = PathToSettings();
			// Because a file still exists after a failed load, an instance that was not marked
			// Valid skips the write and the unreadable file is kept as it is.
			if (Valid || !Valid && !File.Exists(PathToXmlFile + XmlFileName))
			{
				XmlSerializer serializer = new XmlSerializer(typeof(FaxManager));
				using (TextWriter textWriter = new StreamWriter(PathToXmlFile + XmlFileName))
				{
					serializer.Serialize(textWriter, this);
				}
			}
		}
	}
}
