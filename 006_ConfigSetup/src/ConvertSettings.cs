/*
 * Rewrites XML settings files in the settings folder in place. One method forces fixed values into
 * three elements of the document server file. The other turns "-1" into "true" for chosen elements
 * across client, server, device and viewer files. Each file is read through an XmlReader that
 * accepts fragments and skips whitespace and comments, edited at the root's direct children, and
 * saved back to the same path. Errors within one file are swallowed, so a missing or malformed
 * file stays as it was with no message.
 */
using System;
using System.IO;
using System.Xml;
using Config.Settings;


namespace Config.Setup
{
    public class ConvertSettings
    {
        /// <summary>
        /// Only elements already under the root are changed; a missing one is not added, and the
        /// fixed text replaces whatever value was there.
        /// </summary>
        public static void AdjustDocumentServerSettings()
        {
            try
            {
                XmlReaderSettings ds = new XmlReaderSettings();
                ds.ConformanceLevel = ConformanceLevel.Fragment;
                ds.IgnoreWhitespace = true;
                ds.IgnoreComments = true;
                XmlDocument doc = new XmlDocument();
                // ArchiveFolder.Settings is joined by plain concatenation, so it must end with a
                // path separator.
                string setting = ArchiveFolder.Settings + "settings_documentserver.xml";

                using (XmlReader reader = XmlReader.Create(setting, ds))
                {
                    doc.Load(reader);

                    XmlNode node = doc.DocumentElement.SelectSingleNode("DVDSize");
                    if (node != null) node.InnerText = "4000";
                    node = doc.DocumentElement.SelectSingleNode("MoveCheckCycle");
                    if (node != null) node.InnerText = "0";
                    node = doc.DocumentElement.SelectSingleNode("WriteTimeout");
                    if (node != null) node.InnerText = "0";
                }
                // Saved only after the using block has closed the reader, which holds the file
                // open; comments skipped at load are not written back.
                doc.Save(setting);
            }
            catch (Exception) {}
        }

        /// <summary>
        /// LockState is checked in both the database and the document server file, and every
        /// settings_scanner* or settings_video* file gets its tag list. Unlike CheckValues,
        /// GetFiles throws to the caller if the settings folder is missing.
        /// </summary>
        public static void ValidateToUpdate()
        {
            string[] tagList = {"DBSrvEvents", "UseXRayScreen", "VddsMediaUseSupportNew",
									 "EnableSafeStampLoad", "HideZ1", "MinimizeNotHide", 
									 "OmmitRechercheAtAblageDokument", "EnableNewPatients",
									 "IsPrintPreviewActive"};
            CheckValues(tagList, ArchiveFolder.Settings + "settings_client.xml");

            tagList = new[] {"LockState"};
            CheckValues(tagList, ArchiveFolder.Settings + "settings_dbserver.xml");
            CheckValues(tagList, ArchiveFolder.Settings + "settings_documentserver.xml");

            tagList = new[] { "SkipEvents" };
            CheckValues(tagList, ArchiveFolder.Settings + "settings_footswitch.xml");

            tagList = new[] { "WaitBurnJob" };
            CheckValues(tagList, ArchiveFolder.Settings + "settings_medicaldisk.xml");

            tagList = new[] { "WaitDisplay" };
            CheckValues(tagList, ArchiveFolder.Settings + "settings_dicomviewer.xml");

            tagList = new[] { "DefaultClientPID", "MDEntryPerDoc" };
            CheckValues(tagList, ArchiveFolder.Settings + "settings_dicomserver.xml");

            tagList = new[] { "DelayLoad", "AllowImportKodakFiles" };
            CheckValues(tagList, ArchiveFolder.Settings + "settings_datasource.xml");

            tagList = new[] {"ScanDirectly", "ProvideScannerSoftware", "DontFreeTransferBuffer"};
            DirectoryInfo di = new DirectoryInfo(ArchiveFolder.Settings);
            foreach (FileInfo file in di.GetFiles("settings_scanner*"))
            {
                CheckValues(tagList, file.FullName);
            }

            tagList = new[] { "UseMaximizeDisplay", "ConfirmToAddImage", "AMVideoProcAmp",
									"AMStreamConfig", "UseFrameRate", "IgnorePreviewPin", "UseRecordingLength",
									"AMAnalogVideoDecoder", "AMCrossbar", "MatroxSwapRedBlue"};
            foreach (FileInfo file in di.GetFiles("settings_video*"))
            {
                CheckValues(tagList, file.FullName);
            }
        }

        private static void CheckValues(string[] tags, string pathToXml)
        {
            try
            {
                XmlReaderSettings conf = new XmlReaderSettings();
                conf.ConformanceLevel = ConformanceLevel.Fragment;
                conf.IgnoreWhitespace = true;
                conf.IgnoreComments = true;
                XmlDocument doc = new XmlDocument();

                using (XmlReader reader = XmlReader.Create(pathToXml, conf))
                {
                    doc.Load(reader);

                    foreach (string tag in tags)
                    {
                        XmlNode node = doc.DocumentElement.SelectSingleNode(tag);
                        if (node == null) continue;

                        // Only the exact text -1 changes, e.g. <HideZ1>-1</HideZ1> becomes
                        // <HideZ1>true</HideZ1>; 0 or false stay as they are. SelectSingleNode
                        // finds only the first direct child of that name.
                        if (node.InnerText == "-1")
                        {
                            node.InnerText = "true";
                        }
                    }
                }
                doc.Save(pathToXml);
            }
            catch (Exception) {}
        }
    }
}
