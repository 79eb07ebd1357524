/*
 * Stores foot switch options in a fixed XML file via XmlSerializer; Load marks the result Valid
 * when the file existed, and Save writes when Valid is set or no file exists yet. Three sound
 * setters check ranges and silently keep the old value on bad input. Because the serializer goes
 * through the setters, out-of-range values in the file are dropped the same way.
 */
using System.Xml.Serialization;
using System.IO;

namespace Config.Settings
{
	public class FootSwitch : SettingsBase
	{
		private static string XmlFileName = "settings_footswitch.xml";
		/// <summary>
		/// Initializers give the values kept for elements missing from the file; the port, timing
		/// and KaVo values take any uint without checks.
		/// </summary>
		private uint _PortNumber = 0;
		private string _FootSwitchType = "";
		private uint _MinSignalLength = 100;
		private uint _MinDelayLength = 100;
		private uint _KaVoMinDelayLength = 1;
		private uint _KaVoTimeout = 1;
		private bool _SkipEvents = false;
		private string _SpecialComMode = "";
		private ushort _PlaySoundType = 0;
		private string _PlaySoundFile = "";
		private uint _PlayFrequency = 500;
		private uint _PlayDuration = 250;

		public uint PortNumber { get { return _PortNumber; } set { _PortNumber = value; } }
		public string FootSwitchType { get { return _FootSwitchType; } set { _FootSwitchType = value; } }
		public uint MinSignalLength { get { return _MinSignalLength; } set { _MinSignalLength = value; } }
		public uint MinDelayLength { get { return _MinDelayLength; } set { _MinDelayLength = value; } }
		public uint KaVoMinDelayLength { get { return _KaVoMinDelayLength; } set { _KaVoMinDelayLength = value; } }
		public uint KaVoTimeout { get { return _KaVoTimeout; } set { _KaVoTimeout = value; } }
		public bool SkipEvents { get { return _SkipEvents; } set { _SkipEvents = value; } }
		public string SpecialComMode { get { return _SpecialComMode; } set { _SpecialComMode = value; } }
		public ushort PlaySoundType
		{
			get { return _PlaySoundType; }
			set
			{
				// Only 0, 1 and 2 are taken; setting 3 leaves the previous value.
				if (value < 3)
				{
					_PlaySoundType = value;
				}
			}
		}
		public string PlaySoundFile { get { return _PlaySoundFile; } set { _PlaySoundFile = value; } }
		public uint PlayFrequency
		{
			get { return _PlayFrequency; }
			set
			{
				// Accepts 50 to 10000; setting 20 on a new instance keeps the default 500.
				if ((value >= 50) && (value <= 10000))
				{
					_PlayFrequency = value;
				}
			}
		}
		public uint PlayDuration
		{
			get { return _PlayDuration; }
			set
			{
				// Accepts 50 to 2500; setting 3000 on a new instance keeps 250.
				if ((value >= 50) && (value <= 2500))
				{
					_PlayDuration = value;
				}
			}
		}

		public static FootSwitch Load()
		{
			FootSwitch s = new FootSwitch();

			s.PathToXmlFile += PathToSettings();
			if (File.Exists(s.PathToXmlFile + XmlFileName))
			{
				XmlSerializer serializer = new XmlSerializer(typeof(FootSwitch));
				using (TextReader textReader = new StreamReader(s.PathToXmlFile + XmlFileName))
				{
					s = (FootSwitch)serializer.Deserialize(textReader);
				}
				s.Valid = true;
			}
			return s;
		}
		public void Save()
		{
			if (PathToXmlFile == null) PathToXmlFile = PathToSettings();
			// Equivalent to Valid or no file yet, so an instance not loaded from a file never
			// overwrites an existing one.
			if (Valid || !Valid && !File.Exists(PathToXmlFile + XmlFileName))
			{
				XmlSerializer serializer = new XmlSerializer(typeof(FootSwitch));
				using (TextWriter textWriter = new StreamWriter(PathToXmlFile + XmlFileName))
				{
					serializer.Serialize(textWriter, this);
				}
			}
		}
	}
}
