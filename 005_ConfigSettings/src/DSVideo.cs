/*
 * Holds the options of one video capture device and stores them in a per-device XML file through
 * XmlSerializer. Load takes the device index and names the file after it both before reading and
 * after deserializing. It sets Valid only when that file existed, and Save writes nothing unless
 * Valid is set. Unlike the scanner settings there is no fallback to the template file. Its name
 * only remains on an instance built directly with the constructor.
 */
using System.Xml.Serialization;
using System.IO;

namespace Config.Settings
{
	public class DSVideo : SettingsBase
	{
		/// <summary>
		/// The file of this instance's device; Load sets it, so a device loaded as 3 saves to
		/// settings_video_3.xml.
		/// </summary>
		private string XmlFileName = "settings_video_tpl.xml";
		/// <summary>
		/// Field initializers give the values used for any element missing from a file, since
		/// XmlSerializer creates the object with the parameterless constructor before setting what
		/// it reads; PictureCompress, for example, then stays 2.
		/// </summary>
		private ushort _PictureCompress = 2;
		private bool _UseMaximizeDisplay = false;
		private bool _ConfirmToAddImage = true;
		private string _VideoLastUsedFolder = "";
		private uint _VideoStartDelay = 100;
		private bool _AMVideoProcAmp = true;
		private int _TVFormat = 1;
		/// <summary>
		/// The picture controls from Brightness through Gain are kept as text; nothing in this
		/// class parses or checks them, so whatever string is set is written back unchanged.
		/// </summary>
		private string _Brightness = "";
		private string _Contrast = "";
		private string _Hue = "";
		private string _Saturation = "";
		private string _Sharpness = "";
		private string _Gamma = "";
		private string _WhiteBalance = "";
		private string _BacklightCompensation = "";
		private string _ColorEnable = "";
		private string _Gain = "";
		private bool _AMStreamConfig = true;
		private bool _UseFrameRate = false;
		private ushort _FrameRate = 15;
		private string _MediaType = "";
		private string _Format = "";
		private string _CaptureFile = "";
		private uint _CaptureFileSize = 250;
		private string _VideoCompression = "";
		private string _AudioCompression = "";
		private bool _IgnorePreviewPin = false;
		private bool _UseRecordingLength = true;
		private uint _RecordingLength = 10;
		private uint _MaxVideoFileSize = 200;
		private bool _AMAnalogVideoDecoder = true;
		private bool _AMCrossbar = true;
		/// <summary>
		/// Both crossbar pins start at -1 and, like every other property of this class, accept any
		/// value without a range check.
		/// </summary>
		private int _CrossbarPinInput = -1;
		private int _CrossbarPinOutput = -1;
		private bool _TriggerArchiving = false;
		private bool _ArchivingWithoutConfirmation = false;
		private bool _RestoreFocus = true;
		/// <summary>
		/// The Matrox group is serialized like the rest; a file that lacks one of these elements
		/// simply leaves that property at its initializer.
		/// </summary>
		private int _MatroxSaturation = 0;
		private int _MatroxBrightness = 0;
		private int _MatroxContrast = 0;
		private int _MatroxChannel = 0;
		private int _MatroxNCR = 0;
		private bool _MatroxSwapRedBlue = false;
		private string _MatroxBoard = "";

		/// <summary>
		/// Each public read/write property becomes one XML element named after it, so renaming a
		/// property makes values in existing files fall back to their defaults.
		/// </summary>
		public ushort PictureCompress { get { return _PictureCompress; } set { _PictureCompress = value; } }
		public bool UseMaximizeDisplay { get { return _UseMaximizeDisplay; } set { _UseMaximizeDisplay = value; } }
		public bool ConfirmToAddImage { get { return _ConfirmToAddImage; } set { _ConfirmToAddImage = value; } }
		public string VideoLastUsedFolder { get { return _VideoLastUsedFolder; } set { _VideoLastUsedFolder = value; } }
		public uint VideoStartDelay { get { return _VideoStartDelay; } set { _VideoStartDelay = value; } }
		public bool AMVideoProcAmp { get { return _AMVideoProcAmp; } set { _AMVideoProcAmp = value; } }
		public int TVFormat { get { return _TVFormat; } set { _TVFormat = value; } }
		public string Brightness { get { return _Brightness; } set { _Brightness = value; } }
		public string Contrast { get { return _Contrast; } set { _Contrast = value; } }
		public string Hue { get { return _Hue; } set { _Hue = value; } }
		public string Saturation { get { return _Saturation; } set { _Saturation = value; } }
		public string Sharpness { get { return _Sharpness; } set { _Sharpness = value; } }
		public string Gamma { get { return _Gamma; } set { _Gamma = value; } }
		public string WhiteBalance { get { return _WhiteBalance; } set { _WhiteBalance = value; } }
		public string BacklightCompensation { get { return _BacklightCompensation; } set { _BacklightCompensation = value; } }
		public string ColorEnable { get { return _ColorEnable; } set { _ColorEnable = value; } }
		public string Gain { get { return _Gain; } set { _Gain = value; } }
		public bool AMStreamConfig { get { return _AMStreamConfig; } set { _AMStreamConfig = value; } }
		public bool UseFrameRate { get { return _UseFrameRate; } set { _UseFrameRate = value; } }
		public ushort FrameRate { get { return _FrameRate; } set { _FrameRate = value; } }
		public string MediaType { get { return _MediaType; } set { _MediaType = value; } }
		public string Format { get { return _Format; } set { _Format = value; } }
		public string CaptureFile { get { return _CaptureFile; } set { _CaptureFile = value; } }
		public uint CaptureFileSize { get { return _CaptureFileSize; } set { _CaptureFileSize = value; } }
		public string VideoCompression { get { return _VideoCompression; } set { _VideoCompression = value; } }
		public string AudioCompression { get { return _AudioCompression; } set { _AudioCompression = value; } }
		public bool IgnorePreviewPin { get { return _IgnorePreviewPin; } set { _IgnorePreviewPin = value; } }
		public bool UseRecordingLength { get { return _UseRecordingLength; } set { _UseRecordingLength = value; } }
		public uint RecordingLength { get { return _RecordingLength; } set { _RecordingLength = value; } }
		public uint MaxVideoFileSize { get { return _MaxVideoFileSize; } set { _MaxVideoFileSize = value; } }
		public bool AMAnalogVideoDecoder { get { return _AMAnalogVideoDecoder; } set { _AMAnalogVideoDecoder = value; } }
		public bool AMCrossbar { get { return _AMCrossbar; } set { _AMCrossbar = value; } }
		public int CrossbarPinInput { get { return _CrossbarPinInput; } set { _CrossbarPinInput = value; } }
		public int CrossbarPinOutput { get { return _CrossbarPinOutput; } set { _CrossbarPinOutput = value; } }
		public bool TriggerArchiving { get { return _TriggerArchiving; } set { _TriggerArchiving = value; } }
		public bool ArchivingWithoutConfirmation { get { return _ArchivingWithoutConfirmation; } set { _ArchivingWithoutConfirmation = value; } }
		public bool RestoreFocus { get { return _RestoreFocus; } set { _RestoreFocus = value; } }
		public int MatroxSaturation { get { return _MatroxSaturation; } set { _MatroxSaturation = value; } }
		public int MatroxBrightness { get { return _MatroxBrightness; } set { _MatroxBrightness = value; } }
		public int MatroxContrast { get { return _MatroxContrast; } set { _MatroxContrast = value; } }
		public int MatroxChannel { get { return _MatroxChannel; } set { _MatroxChannel = value; } }
		public int MatroxNCR { get { return _MatroxNCR; } set { _MatroxNCR = value; } }
		public bool MatroxSwapRedBlue { get { return _MatroxSwapRedBlue; } set { _MatroxSwapRedBlue = value; } }
		public string MatroxBoard { get { return _MatroxBoard; } set { _MatroxBoard = value; } }

		public DSVideo() : base()
		{
		}
		
		public static DSVideo Load(ushort idx)
		{
			// This fresh instance, with its defaults, is what the caller gets when no device file
			// exists.
			DSVideo s = new DSVideo();
			// Naming the file first makes the existence check and the reader below look for this
			// device's file; for example, idx 0 gives settings_video_0.xml.
			s.ChangeFileName(idx);
			// The file name is concatenated after this path with no separator added, so any
			// separator must come from the path itself.
			s.PathToXmlFile += PathToSettings();
			if (File.Exists(s.PathToXmlFile + s.XmlFileName))
			{
				XmlSerializer serializer = new XmlSerializer(typeof(DSVideo));
				using (TextReader textReader = new StreamReader(s.PathToXmlFile + s.XmlFileName))
				{
					// The deserialized object replaces s, so it is given the device's file name again.
					s = (DSVideo)serializer.Deserialize(textReader);
				}
				s.ChangeFileName(idx);
				// Valid is set only here, after a successful read, and Save checks it before
				// writing.
				s.Valid = true;
			}
			return s;
		}
		public void Save()
		{
			if (Valid)
			{
				// The deserialized object replaces the one whose path Load built, so its
				// PathToXmlFile may be null; it is then rebuilt from PathToSettings().
				if (PathToXmlFile == null) PathToXmlFile = PathToSettings();
				XmlSerializer serializer = new XmlSerializer(typeof(DSVideo));
				// StreamWriter creates the file or overwrites an existing one, so the whole device
				// file is replaced by the current property values.
				using (TextWriter textWriter = new StreamWriter(PathToXmlFile + XmlFileName))
				{
					serializer.Serialize(textWriter, this);
				}
			}
		}
		public void ChangeFileName(ushort idx)
		{
			XmlFileName = "settings_video_" + idx.ToString() + ".xml";
		}
	}
}
