/*
 * Stores inbox optimizer options in a fixed XML file, building the full path with Path.Combine on
 * every call instead of keeping it in PathToXmlFile. Its three setters throw
 * ArgumentOutOfRangeException instead of ignoring bad values. Since XmlSerializer assigns through
 * them and Load has no catch, an out-of-range value in the file makes Load throw.
 */
using System;
using System.Xml.Serialization;
using System.IO;

namespace Config.Settings
{
	[Serializable()]
	public class InBoxOptimizer : SettingsBase
	{
		private static string XmlFileName = "settings_inboxoptimizer.xml";
		private int _StartTime = 12;
        public int StartTime 
        { 
            get { return _StartTime; } 
            set 
            { 
                // Accepts 0 to 23; 24 or a negative value throws and the old value stays.
                if (value >= 0 && value < 24)
                {
                    _StartTime = value;
                }
                else
                {
                    throw new System.ArgumentOutOfRangeException();
                }
            } 
        }

		private int _DeleteDocsInDays = 14;
		public int DeleteDocsInDays 
        {
			get { return _DeleteDocsInDays; }
			set 
            {
                // Accepts 0 to 99; for example 100 throws and 14 stays on a new instance.
                if (value >= 0 && value <= 99)
                {
                    _DeleteDocsInDays = value;
                }
                else
                {
                    throw new System.ArgumentOutOfRangeException();
                }
            }		
        }

		private int _ShowMsgDocCountGreater = 200;
		public int ShowMsgDocCountGreater
        {
            get { return _ShowMsgDocCountGreater; }
            set
            {
                // Accepts 10 to 1000, so setting 5 throws while the default is 200.
                if (value >= 10 && value <= 1000)
                {
                    _ShowMsgDocCountGreater = value;
                }
                else
                {
                    throw new System.ArgumentOutOfRangeException();
                }
            }
        }

		public static InBoxOptimizer Load()
		{
			InBoxOptimizer s = new InBoxOptimizer();

			// Path.Combine inserts a separator when the folder lacks one, unlike the plain
			// concatenation the other settings classes use.
			string fileName = Path.Combine(PathToSettings(), XmlFileName);
			if (File.Exists(fileName))
			{
				XmlSerializer serializer = new XmlSerializer(typeof(InBoxOptimizer));
				using (TextReader textReader = new StreamReader(fileName))
				{
					s = (InBoxOptimizer)serializer.Deserialize(textReader);
				}
				s.Valid = true;
			}
			return s;
		}

		public void Save()
		{
			string fileName = Path.Combine(PathToSettings(), XmlFileName);
			// Same as Valid or no file yet: an instance not loaded from a file writes only where
			// no file exists.
			if (Valid || !Valid && !File.Exists(fileName))
			{
				XmlSerializer serializer = new XmlSerializer(typeof(InBoxOptimizer));
				using (TextWriter textWriter = new StreamWriter(fileName))
				{
					serializer.Serialize(textWriter, this);
				}
			}
		}
	}
}
