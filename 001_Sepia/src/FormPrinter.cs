/*
 * Reads a print-job ticket INI file, named by the first command-line argument, into a PrintData:
 * document name, page count, paper size and one TIFF path per page. It then deletes the ticket and
 * archives the pages through COM archive interfaces. On Load, if the client settings turn off
 * print preview, it archives at once and closes on success. Otherwise the Shown handler fills the
 * dialog and previews page 1, and the user can browse and rotate pages before OK archives them.
 * Rotations rewrite the page file on disk, and closing the form deletes the job's files.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading;
using DataSrc;
using CGPACS_DBSrv;
using System.IO;
using TracerClientNET;
using Config.Settings;
using System.Text;
using System.Linq;
using System.Drawing.Imaging;
using Sepia.Resources.AdditionalText;

// Ausgedruckte Dokumente werden in der Datenbank archiviert.


/*
Die Klasse bekommt einen jobname sowie Anzahl Seiten, Größen->
Einstellungen in ...ticket.ini

DSDocName	[Document] Name
LPJobOutputFile	[TIFF]    File0 
LPPrinterName	[Document] PrinterName
DWDocPrintJob -> visible?
DWDocSizeSpecified
SFAnonymizationRequired
SMsplBGroup
FNewForm
SDSDataType
SDOutputBin
SDOutputOption																						
SDEndsPage
SDPages				[Document] Pages
SDCopies			[Document] Copies
SDPaperWidth		[Document] PaperWidth
SDPaperHeight		[Document] PaperLength
SDPaperDefID
SDSizeX
SDSizeY
SDMargin.Left
SDMargin.Right
SDMargin.Bottom
SDMargin.Top

LPCTFLN			[TIFF] Compression
LPStorageFormat	[TIFF] StorageFormat
*/

namespace Sepia
{
    /// <summary>
    /// _printJob, _pageNumber and _imageRotated are the state shared by the constructor, the
    /// navigation handlers, the rotate handlers and the archiving path.
    /// </summary>
    public class FormPrinter : Form
    {
        /// <summary>
        /// Filled once in the constructor; Images holds one path per page, index 0 being page 1.
        /// </summary>
        private PrintData _printJob;
        /// <summary>
        /// Read from the same key as Images[0], so for a job with pages it is the first page file;
        /// generateMultipageTiff derives its output name and folder from it.
        /// </summary>
        private String tiffFileName;
        /// <summary>
        /// Reloaded each time ArchivePrint runs.
        /// </summary>
        private Installation _inst;
        /// <summary>
        /// Created in the constructor; every other method logs through it, so none of them may run
        /// before the constructor.
        /// </summary>
        private static Tracer _logger;

        private Button buttonOK;
        private Button buttonClose;
        private PictureBox pictureBoxPreview;
        private GroupBox groupBoxPreview;

        private Label labelPageCount;
        private Label labelTo;
        private Label labelPageNumber;
        private Label labelPage;
        private Button buttonBack;
        private Button buttonForward;
        private Button buttonFirst;
        private Button buttonLast;
        private ProgressBar progressBarArchive;
        private Button buttonRotateLeft;
        private Button buttonRotate;
        private Button buttonRotateRight;

        /// <summary>
        /// Das Dokument wird für die mvz own Medien Archiviert. 
        /// </summary>
        private static string patIDDailymail = "TAGESPOST";
        /// <summary>
        /// Written as DocPermission into each page's permission record in the MVZOwnMed branch of
        /// ArchivePrint.
        /// </summary>
        private static string docPermNoTeamNumber = "-1";
        /// <summary>
        /// When the archive picked at login has this ID, ArchivePrint skips
        /// SendAnalyseDefiToCNProxy.
        /// </summary>
        private static ushort dailyMailArchiveID = 9999;
        /// <summary>
        /// Module numbers queried through ILicenseConfig.IsModuleLicensed; both modules and the
        /// MVZOwnMed product are needed for the TAGESPOST branch in ArchivePrint.
        /// </summary>
        private int dailyMailModule = 18; //TAGESPOST-Modul?
        private int mvzModule = 24;// MVZ Modul?!

        /// <summary>
        /// Landscape takes the value 2 by implicit numbering.
        /// </summary>
        public enum PageOrientation { Portrait = 1, Landscape }

        /// <summary>
        /// The 1-based page shown in the preview, or 0 for a job without pages; the rotate handlers
        /// use _pageNumber - 1 as the index into Images.
        /// </summary>
        private int _pageNumber = 0;
        /// <summary>
        /// Set by any successful rotation; generateMultipageTiff reads it only when the job has a
        /// single page.
        /// </summary>
        private bool _imageRotated = false;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Failures while reading the ticket are logged, and the program ends: the constructor
        /// runs before the message loop, which Application.Exit would not stop.
        /// </summary>
        public FormPrinter()
        {
            // args[0] is the program path, so the ticket path is args[1].
            string[] args = System.Environment.GetCommandLineArgs();
            try
            {
                _logger = new Tracer();
                _logger.Init("Sepia");

                // Both failure branches throw, so the shared catch below logs the problem and ends
                // the process.
                if (args.Length < 2)
                {
                    _logger.AddTraceError("Command line is empty.");
                    throw new ArgumentException();
                }
                else if (!File.Exists(args[1]))
                {
                    _logger.AddTraceError("File not found - " + args[1]);
                    throw new ArgumentException();
                }
                else
                {
                    _logger.AddTraceInfo("Command line: " + System.Environment.CommandLine);
                    // Missing keys fall back to the defaults given: no name, zero pages, width
                    // 2100 and length 2970.
                    IniFile ticketFile = new IniFile(args[1]);
                    _printJob = new PrintData();
                    // 
                    // DSDocName
                    // 
                    _printJob.DocumentName = ticketFile.IniReadValue("Document", "Name", "");
                    // 
                    // SDPages
                    // 
                    _printJob.DocumentPages = ticketFile.IniReadValue("Document", "Pages", 0);
                    // 
                    // SDPaperWidth
                    // 
                    _printJob.DocumentWidth = ticketFile.IniReadValue("Document", "PaperWidth", 2100);
                    // 
                    // SDPaperLength
                    // 
                    _printJob.DocumentHeight = ticketFile.IniReadValue("Document", "PaperLength", 2970);
                    // 
                    // LPJobOutputFile File0
                    // 
                    tiffFileName = ticketFile.IniReadValue("TIFF", "File0", "");
                    // The page count decides how many File keys are read: with Pages=3, File0,
                    // File1 and File2 become Images[0] to Images[2]. A missing key adds the string
                    // "0", which fails the File.Exists check in LoadPreviewOfPage, so that page
                    // shows no preview.
                    for (int i = 0; i < _printJob.DocumentPages; i++)
                    {
                        _printJob.Images.Add(ticketFile.IniReadValue("TIFF", String.Format("File{0}", i), "0"));
                        _logger.AddTraceInfo("Added {0}", _printJob.Images[i]);
                    }

                    // The ticket is deleted only after every value is read; an exception before
                    // this point leaves it on disk.
                    File.Delete(args[1]);
                }
            }
            catch (Exception e)
            {
                _logger.AddTraceError(e.Message);
                Environment.Exit(1);
            }

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            this.Text = SepiaStringTable.WINDOW_TITLE;
            // Kept hidden here; FormPrinter_Shown makes it visible, and ArchivePrint hides it
            // again while its dialogs run.
            this.Visible = false;
        }

        /// <summary>
        /// The page label is left as it is; only the caption and the page count are filled.
        /// </summary>
        private void InitForm()
        {
            // Initialisierung Formular:      
            _pageNumber = (_printJob.DocumentPages) > 0 ? 1 : 0;

            //JobName 
            groupBoxPreview.Text = _printJob.DocumentName;

            //PageCount
            labelPageCount.Text = Convert.ToString(_printJob.DocumentPages);
        }

        #region Form Methods

        /// <summary>
        /// Runs before Shown. With preview turned off the whole archive run happens here, before
        /// the form has been shown; the Sleep blocks the UI thread for three seconds first.
        /// </summary>
        private void FormPrinter_Load(object sender, EventArgs e)
        {
            _logger.AddTraceInfo("hm...");

            // mini-wartezeit vor das hier geschaltet
            Thread.Sleep(3000);

            // SoftProof auslesen soll festlegen ob vor dem speichern eine Preview gezeigt wird
            Client client = Client.Load();
            // A job that could not be archived is shown, so that it is not lost.
            if ( !client.IsPrintPreviewActive )
            {
                // On failure ArchivePrint has already shown its error box; the Shown handler then
                // displays the form.
                if (ArchivePrint())
                    Close();
            }
        }

        /// <summary>
        /// Runs after Load unless Load closed the form, so also after a failed automatic archive.
        /// Page 1 is requested regardless of _pageNumber; with no pages LoadPreviewOfPage returns
        /// at once and the Paint handler shows the no-image text.
        /// </summary>
        private void FormPrinter_Shown(object sender, EventArgs e)
        {
            // Anzeige SIA-Printer Dialog
            InitForm();
            LoadPreviewOfPage(1);
            this.BringToFront();
            this.Visible = true;
        }

        /// <summary>
        /// Runs on every close path, including buttonClose without archiving, so the job's files
        /// are discarded then too.
        /// </summary>
        private void FormPrinter_FormClosing(object sender, FormClosingEventArgs e)
        {
            DeletePrintJob();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Deletes every file in the folder of the first page image, not only the listed pages, so
        /// the _multi TIFF that generateMultipageTiff writes into that folder goes as well. A
        /// failure while locating the folder is logged; a failure on one file ends the loop without
        /// a log entry.
        /// </summary>
        private void DeletePrintJob()
        {
            try
            {
                DirectoryInfo oFolder = new DirectoryInfo(Path.GetDirectoryName(_printJob.Images[0]));
                if (oFolder.Exists)
                {
                    try
                    {
                        foreach (FileInfo oFile in oFolder.GetFiles())
                        {
                            // A read-only flag would make Delete throw, so it is cleared first.
                            oFile.IsReadOnly = false;
                            oFile.Delete();
                        }
                    }
                    catch (Exception) { }
                }
            }
            catch (Exception e)
            {
                _logger.AddTraceError(e.Message);
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Archive first, because FormClosing deletes the page files that ArchivePrint reads. A
        /// job that could not be archived stays, to be archived again or closed.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // ArchivePrint hid the form before login, so on failure Show brings it back with OK
            // enabled again.
            if (ArchivePrint())
                this.Close();
            else
                this.Show();
        }

        /// <summary>
        /// Closes without archiving; FormClosing still deletes the page files.
        /// </summary>
        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Back and Forward keep _pageNumber within 1..DocumentPages, updating the label before the
        /// image loads.
        /// </summary>
        private void buttonBack_Click(object sender, EventArgs e)
        {
            // Anzeige der vorigen Seite
            if (_pageNumber > 1)
            {
                _pageNumber--;
                labelPageNumber.Text = _pageNumber.ToString();
                LoadPreviewOfPage(_pageNumber);
            }
        }

        /// <summary>
        /// With DocumentPages 3 and page 3 shown, a click changes nothing.
        /// </summary>
        private void buttonForward_Click(object sender, EventArgs e)
        {
            // Anzeige der nächste Seite
            if (_pageNumber < _printJob.DocumentPages)
            {
                _pageNumber++;
                labelPageNumber.Text = _pageNumber.ToString();
                LoadPreviewOfPage(_pageNumber);
            }

        }

        /// <summary>
        /// The Paint handler disables this button when there are no pages, so page 1 exists
        /// whenever it can be clicked.
        /// </summary>
        private void buttonFirst_Click(object sender, EventArgs e)
        {
            _pageNumber = 1;
            labelPageNumber.Text = _pageNumber.ToString();
            LoadPreviewOfPage(_pageNumber);
        }

        /// <summary>
        /// DocumentPages is also the 1-based number of the last page.
        /// </summary>
        private void buttonLast_Click(object sender, EventArgs e)
        {
            _pageNumber = _printJob.DocumentPages;
            labelPageNumber.Text = _pageNumber.ToString();
            LoadPreviewOfPage(_pageNumber);
        }

        #endregion

        //
        // Funktion fuer die Archivierung des Dokuments
        //
        //
        private bool ArchivePrint()
        {
            // Steps: login, license check, target document, TIFF build, archive, server signal,
            // page permissions. Any exception is reported once in a message box, and the session
            // is released after either outcome. The result tells whether the job was archived.
            bool archived = false;
            // Declared outside the try so the release after it can disconnect the session on both
            // outcomes.
            ISimplyArchive simplyArchive = null;
            ICGDocumentRecord docRec;
            IntPtr patList = IntPtr.Zero;
            int nInternalMasterDataID;
            bool isMvzOwnMedProduct;
            ushort tmpArchID;
            ushort archID;
            ushort docVer;
            int documentNo;
            string loginInfoBack = null;
            uint dwUserRights = 0;
            Guid guidLC;
            IntPtr ipLicenseConfig = IntPtr.Zero;
            try
            {
                _inst = Installation.Load();
                docRec = new CCGDocumentRecordClass();
                nInternalMasterDataID = 0;
                // The MVZOwnMed product decides, together with the licences, the target document,
                // and on its own whether per-page permissions are written.
                isMvzOwnMedProduct = ((ProductID) _inst.ProductID).Equals(ProductID.MVZOwnMed);
                // Stays disabled after a successful run; the catch enables it again.
                buttonOK.Enabled = false;
                tmpArchID = 1;
                archID = 1;
                docVer = 1;
                documentNo = 0;
                // Callers restore visibility: buttonOK_Click calls Show on failure, and after a
                // failed run from Load the Shown handler sets Visible.
                this.Hide();

                // login gui
                simplyArchive = new CSimplyArchiveClass();
                // The login fills tmpArchID and archID by reference; archID is later compared with
                // dailyMailArchiveID.
                simplyArchive.InitWithLoginGui(ref tmpArchID, ref archID);

                guidLC = typeof(ILicenseConfig).GUID;
                // The server interface for the requested GUID comes back in ipLicenseConfig,
                // together with the user rights.
                simplyArchive.QuerySrvInterface(ref guidLC, ref ipLicenseConfig, ref dwUserRights);
                ILicenseConfig lc = Marshal.GetObjectForIUnknown(ipLicenseConfig) as ILicenseConfig;
                bool isDailyMail = lc.IsModuleLicensed(dailyMailModule) > 0;
                bool isMvz = lc.IsModuleLicensed(mvzModule) > 0;
                // All three must hold; for example, the MVZOwnMed product with only module 18
                // licensed takes the GetDataEx path.
                bool isMvzOwnMed_Archive = isMvzOwnMedProduct && isDailyMail && isMvz;
                if (isMvzOwnMed_Archive)
                {
                    // Die PatientenID "TAGESPOST" spricht den DatabasePatienten an, welcher die
                    // neuen MedienDaten für die nachträgliche Archivierung aufnimmt.
                    simplyArchive.CheckMD(patIDDailymail,  ref nInternalMasterDataID, ref patList);
                    // Only a positive ID replaces the initial documentNo of 0.
                    if ( nInternalMasterDataID > 0 )
                        documentNo = nInternalMasterDataID;
                }
                else
                {
                    // A dialog owned by this window fills docVer, archID, documentNo and
                    // loginInfoBack by reference.
                    simplyArchive.GetDataEx( this.Handle.ToInt32(), ref docVer, ref archID, ref documentNo, ref loginInfoBack );
                }

                // These preset fields are what ArchiveWithDocumentGUI receives, besides the TIFF
                // path and documentNo.
                docRec.DocumentType = (ushort)Document_Type.Undefined;
                docRec.CreationDate = DateTime.Now;
                docRec.DataSource = (ushort)Document_Source.PrintDial;
                docRec.PageNumber = 1;
                docRec.VersionNumber = 1;
                int pageCount = 0;
                _logger.AddTraceInfo("Pages: {0}", _printJob.DocumentPages);
                // One TIFF for all pages, built from the page files, including any rotations
                // already written to disk.
                string tiffPath = generateMultipageTiff();
                // pageCount is filled here and is used below as the number of pages that get
                // permissions. If it returns 3, pages 1 to 3 each get one permission link and one
                // doctors link.
                simplyArchive.ArchiveWithDocumentGUI(tiffPath, docRec, documentNo, ref pageCount);
                // Set right after the archive call, so an exception in the later steps still shows
                // the error box and enables OK again, yet the method returns true and the caller
                // closes the form.
                archived = true;

                //Archivieren des Staffelkopfes beauftragen
                if (archID != dailyMailArchiveID)
                {
                    simplyArchive.SendAnalyseDefiToCNProxy();
                }
                // SyncDocument catches its own errors, so a failed signal does not stop the
                // permission step.
                SyncDocument(ref simplyArchive, ref docRec, documentNo);

                //function verwendet um medien dokumente spezial ausdrucke mit infomanager gruppenrechten aus zu statten
                //TeamNr wird auf -1 gesetzte gruppen rechte werden noch vom infomanager initialsiert.
                ushort lastPage = System.Convert.ToUInt16(pageCount);
                // Depends on the product alone, whether or not the licences led to the TAGESPOST
                // path.
                if (isMvzOwnMedProduct)
                {
                    // One record of each kind is reused; every field is set again on each pass.
                    ICGDocPermissionRecord docPermissionRecord = new CCGDocPermissionRecordClass();
                    ICGDoctorsRecord doctorsRecord = new CCGDoctorsRecordClass();
                    // A pageCount of 0 skips the loop; the Convert.ToUInt16 before it throws
                    // OverflowException for a negative value or one above 65535, which ends in the
                    // catch.
                    for (ushort page = 1; page <= lastPage; ++page)
                    {
                        // The IDs are read from docRec after archiving; they are the same on every
                        // pass, and only PageNo changes.
                        tmpArchID = docRec.ArchiveID;
                        uint tmpDocID = docRec.DocumentID;
                        docVer = docRec.VersionNumber;
                        docPermissionRecord.@readonly = false;
                        docPermissionRecord.ArchiveID = tmpArchID;
                        docPermissionRecord.DocumentID = tmpDocID;
                        docPermissionRecord.VersionNo = docVer;
                        docPermissionRecord.DocPermission = docPermNoTeamNumber;
                        docPermissionRecord.PageNo = page;
                        simplyArchive.ArchiveDocPermissionLink(docPermissionRecord);

                        doctorsRecord.ArchiveID = tmpArchID;
                        doctorsRecord.DocumentID = tmpDocID;
                        doctorsRecord.VersionNo = docVer;
                        doctorsRecord.PageNo = page;
                        doctorsRecord.@readonly = false;

                        simplyArchive.ArchiveDoctorsLink(doctorsRecord);
                    }
                }
            }
            catch (Exception e)
            {
                _logger.AddTraceError(e.Message);
                // Shown once, whichever step threw.
                MessageBox.Show("Der Druck konnte nicht archiviert werden.", this.Text);
                buttonOK.Enabled = true;
            }
            finally
            {
                // Runs on both outcomes, before the session is released.
                progressBarArchive.Visible = false;
            }
            // Archive Session freigeben
            ReleaseSimplyArchive(ref simplyArchive);
            return archived;
        }
        
        /// <summary>
        /// Kommuniziert mit dem Infomanager um den Suchanfragen-Cache zn aktualisieren.
        /// Dies passiert in einem "try" block, da für den Fall das der DB-Proxy nicht erreichbar ist
        /// es auch gut usability ist, wenn der user denoch weiter arbeiten kann
        /// und dokumente angezeigt werden und archiviert.
        /// </summary>
        /// <param name="simplyArchive"></param>
        /// <param name="documentRecord"></param>
        /// <param name="internalMasterDataID"></param>
        private void SyncDocument(ref ISimplyArchive simplyArchive, ref ICGDocumentRecord documentRecord, int internalMasterDataID)
        {
            Guid clsID;
            uint userRights = 0;
            try
            {
                clsID = typeof(IDBServer).GUID;
                // Passed by reference and read back after QuerySrvInterface.
                IntPtr pRes = new IntPtr(29121969);
                simplyArchive.QuerySrvInterface(ref clsID, ref pRes, ref userRights);
                // A failed cast is caught and logged as a warning like any other error here.
                CDBServer server = (CDBServer)Marshal.GetObjectForIUnknown(pRes);
                // The internalMasterDataID argument is the documentNo that ArchivePrint used for
                // the archive call.
                server.SignalNewDoc(userRights, TeServerSignalTraits.Signal_Trait_DBIndex, Environment.MachineName, documentRecord.ArchiveID, internalMasterDataID, documentRecord.FolderID, documentRecord.DocumentID, 1);
            }
            catch (Exception e)
            {
                _logger.AddTraceWarning("IDBServer::SignalNewDoc failed - " + e.ToString());
            }
        }

        /// <summary>
        /// Any exception from DisconnectEx is swallowed, including the one raised when the session
        /// was never created; the ref parameter clears the caller's variable.
        /// </summary>
        private void ReleaseSimplyArchive(ref ISimplyArchive isa)
        {
            try
            {
                isa.DisconnectEx();
            }
            catch (Exception) { }
            finally
            {
                if (isa != null)
                    isa = null;
            }
        }

        // Laden des zugehörigen TIF-Files in PictureBox
        private void LoadPreviewOfPage(int pageNo)
        {
            // pageNo is 1-based. An index out of range or a missing file leaves the current
            // preview untouched. A file that cannot be read leaves the preview empty.
            if (pageNo < 1 || pageNo > _printJob.Images.Count())
                return;

            if (!File.Exists(_printJob.Images[pageNo - 1]))
                return;

            Image decodedImage = null;
            FileStream stream = null;
            try
            {
                // The previous image is disposed before it is replaced, so each page change
                // releases the last bitmap.
                if (pictureBoxPreview.Image != null)
                    pictureBoxPreview.Image.Dispose();
                pictureBoxPreview.Image = null;

                stream = new FileStream(_printJob.Images[pageNo - 1], FileMode.Open, FileAccess.ReadWrite);
                // The box shows a clone, so the decoded image tied to the stream can be disposed
                // and the file left free for the rotate handlers to rewrite and for
                // DeletePrintJob.
                using (decodedImage = Image.FromStream(stream))
                {
                    stream.Close();
                    stream = null;
                    pictureBoxPreview.Image = (Image)decodedImage.Clone();
                    decodedImage.Dispose();
                }
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(SepiaStringTable.IDS_ERROR_LOADING_MULTI_TIF + e.Message);
                // This cleanup covers failures that occur before the using block disposes the
                // image.
                if (decodedImage != null)
                    decodedImage.Dispose();
                if (stream != null)
                    stream.Close();
            }
        }

        /// <summary>
        /// Die PictureBox zeigt, je nach Größe der eingelederen Bilder an...
        /// zur Anpassung der Anzeige diese Methode
        /// </summary>
        /// <param name="image"> zu resizendes Bild</param>
        /// <param name="width"> Zu skalierende Breite</param>
        /// <param name="height">Zu skalierende Höhe</param>
        /// <returns></returns>
        public Bitmap ResizeImage(Image image, int width, int height)
        {
            var destImage = new Bitmap(width, height);

            destImage.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            using (var graphics = Graphics.FromImage(destImage))
            {
                graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                graphics.DrawImage(image, 0, 0, destImage.Width, destImage.Height);
            }
            return destImage;
        }

        /// <summary>
        /// Runs on every repaint of the preview box. With no pages it draws the no-image text
        /// centred in the box, zeroes and disables the page labels and navigation buttons, and logs
        /// an error each time; otherwise it adds nothing to the picture.
        /// </summary>
        private void pictureBoxPreview_Paint(object sender, PaintEventArgs e)
        {
            // Wurden die Bilder geladen, ansonsten Hinweis
            if (_printJob.DocumentPages == 0)
            {
                _logger.AddTraceError("No image has been found!");
                using (Font font = new Font("Arial", 12, FontStyle.Bold))
                using (SolidBrush sBrush = new SolidBrush(Color.Black))
                using (StringFormat format = new StringFormat())
                {
                    format.LineAlignment = StringAlignment.Center;
                    format.Alignment = StringAlignment.Center;
                    Rectangle rect = pictureBoxPreview.ClientRectangle;
                    e.Graphics.DrawString(SepiaStringTable.IDS_NO_IMAGE, font, sBrush, rect, format);
                }

                labelPageNumber.Text = "0";
                labelPageNumber.Enabled = false;
                labelPageCount.Text = "0";
                labelPageCount.Enabled = false;
                buttonLast.Enabled = false;
                buttonFirst.Enabled = false;
                buttonForward.Enabled = false;
                buttonBack.Enabled = false;
            }
        }

        /// <summary>
        /// Maps a TIFF compression tag code to its display text; 6 and any unlisted code keep the
        /// automatic text set first. For example, 5 yields IDS_LZW and 32946 yields IDS_DEFLATE.
        /// </summary>
        private string CompressionModeString(int nCompressionMode)
        {
            string sz = SepiaStringTable.IDS_AUTOMATIC;

            switch (nCompressionMode)
            {
                case 0:
                    sz = SepiaStringTable.IDS_AUTOMATIC;
                    break;
                case 1:
                    sz = SepiaStringTable.IDS_NONE;
                    break;
                case 2:
                    sz = SepiaStringTable.IDS_CCITT_MODIFIED_HUFFMAN_RLE;
                    break;
                case 3:
                    sz = SepiaStringTable.IDS_CCITT_GROUP_3FAX_ENCODING;
                    break;
                case 4:
                    sz = SepiaStringTable.IDS_CCITT_GROUP_4FAX_ENCODING;
                    break;
                case 5:
                    sz = SepiaStringTable.IDS_LZW;
                    break;
                case 7:
                    sz = SepiaStringTable.IDS_JPEG_DCT;
                    break;
                case 8:
                    sz = SepiaStringTable.IDS_ADOBE_DEFLATE;
                    break;
                case 32773:
                    sz = SepiaStringTable.IDS_MACINTOSH_RLE;
                    break;
                case 32946:
                    sz = SepiaStringTable.IDS_DEFLATE;
                    break;
                case 6:
                    break;
            }

            return sz;
        }

        /// <summary>
        /// Rotiert das angezeigte Bild um 90° nach links. Hierbei wird das aktuelle Bild in der PictureBox sowie
        /// die auf der Festplatte hinterlegte Bild rotiert.
        /// </summary>
        private void buttonRotateLeft_Click(object sender, EventArgs e)
        {
            Image decodedImage = null;
            FileStream stream = null;
            try
            {
                if (pictureBoxPreview.Image != null)
                    pictureBoxPreview.Image.Dispose();
                pictureBoxPreview.Image = null;

                // With _pageNumber 0 the index is -1, and the resulting exception ends in the
                // message box below.
                stream = new FileStream(_printJob.Images[_pageNumber - 1], FileMode.Open, FileAccess.ReadWrite);
                using (decodedImage = Image.FromStream(stream))
                {
                    // Image von Platte rotieren
                    decodedImage.RotateFlip(RotateFlipType.Rotate270FlipNone);
                    stream.Close();
                    stream = null;
                    pictureBoxPreview.Image = (Image)decodedImage.Clone();

                    // The stream was closed above, so the page file can be overwritten here;
                    // saveTiffImage disposes the clone it receives.
                    saveTiffImage((Image)decodedImage.Clone(), _printJob.Images[_pageNumber - 1]);
                    decodedImage.Dispose();
                    // Tells generateMultipageTiff that a single-page file has already been
                    // rewritten as an uncompressed TIFF.
                    _imageRotated = true;
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                if (decodedImage != null)
                    decodedImage.Dispose();
                if (stream != null)
                    stream.Close();
            }
        }

        /// <summary>
        /// Rotiert das angezeigte Bild um 90° nach rechts. Hierbei wird das aktuelle Bild in der PictureBox sowie
        /// die auf der Festplatte hinterlegte Bild rotiert.
        /// </summary>
        private void buttonRotateRight_Click(object sender, EventArgs e)
        {
            // Same steps as buttonRotateLeft_Click; only the rotation differs.
            Image decodedImage = null;
            FileStream stream = null;
            try
            {
                if (pictureBoxPreview.Image != null)
                    pictureBoxPreview.Image.Dispose();
                pictureBoxPreview.Image = null;

                stream = new FileStream(_printJob.Images[_pageNumber - 1], FileMode.Open, FileAccess.ReadWrite);
                using (decodedImage = Image.FromStream(stream))
                {
                    // Image von Platte rotieren
                    decodedImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    stream.Close();
                    stream = null;
                    pictureBoxPreview.Image = (Image)decodedImage.Clone();

                    saveTiffImage((Image)decodedImage.Clone(), _printJob.Images[_pageNumber - 1]);
                    decodedImage.Dispose();
                    _imageRotated = true;
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                if (decodedImage != null)
                    decodedImage.Dispose();
                if (stream != null)
                    stream.Close();
            }
        }

        /// <summary>
        /// Rotiert das angezeigte Bild um 180°. Hierbei wird das aktuelle Bild in der PictureBox sowie
        /// die auf der Festplatte hinterlegte Bild rotiert.
        /// </summary>
        private void buttonRotate_Click(object sender, EventArgs e)
        {
            // Same steps as the other rotate handlers, with a half turn.
            Image decodedImage = null;
            FileStream stream = null;
            try
            {
                if (pictureBoxPreview.Image != null)
                    pictureBoxPreview.Image.Dispose();
                pictureBoxPreview.Image = null;

                stream = new FileStream(_printJob.Images[_pageNumber - 1], FileMode.Open, FileAccess.ReadWrite);
                using (decodedImage = Image.FromStream(stream))
                {
                    // Image von Platte rotieren
                    decodedImage.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    stream.Close();
                    stream = null;
                    pictureBoxPreview.Image = (Image)decodedImage.Clone();

                    saveTiffImage((Image)decodedImage.Clone(), _printJob.Images[_pageNumber - 1]);
                    decodedImage.Dispose();
                    _imageRotated = true;
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                if (decodedImage != null)
                    decodedImage.Dispose();
                if (stream != null)
                    stream.Close();
            }
        }

        /// <summary>
        /// Generiert eine Multipage-Tiff, zur Vorbereitung der DB-Speicherung
        /// </summary>
        private String generateMultipageTiff()
        {
            // The output sits beside the first page file, so a first page of spool\page.tif gives
            // spool\page_multi.tif, which DeletePrintJob later removes with the rest of that
            // folder.
            var newTiffFileName = System.IO.Path.Combine(Path.GetDirectoryName(tiffFileName), System.IO.Path.GetFileNameWithoutExtension(tiffFileName) + "_multi.tif");

            // count images
            int count = _printJob.Images.Count();
            // A count of 0 also takes this branch. Without a rotation the page is re-encoded into
            // the _multi file; after a rotation the page file is already an uncompressed TIFF and
            // is returned as it is.
            if (count <= 1)
            {
                if (!_imageRotated)
                {
                    Image image = Image.FromFile(tiffFileName);
                    saveTiffImage(image, newTiffFileName);
                    image.Dispose();
                    return newTiffFileName;
                }
                else
                    return tiffFileName;
            }
            else
            {
                // GDI+ builds a multipage TIFF in a fixed order: Save with MultiFrame, one SaveAdd
                // with FrameDimensionPage per further page, then SaveAdd with Flush to close the
                // file.
                var encoder = System.Drawing.Imaging.Encoder.SaveFlag;
                // First throws InvalidOperationException if no TIFF encoder is installed.
                ImageCodecInfo info = ImageCodecInfo.GetImageEncoders().First(i => i.MimeType == "image/tiff");

                EncoderParameters ep = new EncoderParameters(2);
                ep.Param[0] = new EncoderParameter(encoder, (long)EncoderValue.MultiFrame); // each image is stored as separate frame
                ep.Param[1] = new EncoderParameter(System.Drawing.Imaging.Encoder.Compression, (long)EncoderValue.CompressionNone); // no compression

                // multiImage holds page 1 and keeps the output open until Flush; for 3 pages that
                // is Save of page 1, SaveAdd of pages 2 and 3, then Flush.
                using (Image multiImage = Image.FromFile(_printJob.Images[0]))
                {
                    multiImage.Save(newTiffFileName, info, ep);

                    ep.Param[0] = new EncoderParameter(encoder, (long)EncoderValue.FrameDimensionPage); // changing multipage values to concatenate next pages to multipage file

                    for (int i = 1; i < count; ++i )
                    {
                        using (Image frame = Image.FromFile(_printJob.Images[i]))
                        {
                            multiImage.SaveAdd(frame, ep);
                        }
                    }

                    ep.Param[0] = new EncoderParameter(encoder, (long)EncoderValue.Flush); // cleaning up file and encoding structure
                    multiImage.SaveAdd(ep);
                }

                return newTiffFileName;
            }
        }

        /// <summary>
        /// Writes the image as an uncompressed TIFF to filePath, replacing any file there, and
        /// disposes it, so callers must pass an image they no longer need; the rotate handlers pass
        /// a clone.
        /// </summary>
        private void saveTiffImage(Image image, String filePath)
        {
            var encoder = System.Drawing.Imaging.Encoder.Compression;
            EncoderParameters ep = new EncoderParameters(1);

            ImageCodecInfo info = ImageCodecInfo.GetImageEncoders().First(i => i.MimeType == "image/tiff");

            ep.Param[0] = new EncoderParameter(encoder, (long)EncoderValue.CompressionNone);
            image.Save(filePath, info, ep);

            image.Dispose();

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPrinter));
          this.buttonOK = new System.Windows.Forms.Button();
          this.buttonClose = new System.Windows.Forms.Button();
          this.groupBoxPreview = new System.Windows.Forms.GroupBox();
          this.progressBarArchive = new System.Windows.Forms.ProgressBar();
          this.labelPageNumber = new System.Windows.Forms.Label();
          this.labelPage = new System.Windows.Forms.Label();
          this.labelPageCount = new System.Windows.Forms.Label();
          this.labelTo = new System.Windows.Forms.Label();
          this.buttonRotate = new System.Windows.Forms.Button();
          this.buttonRotateRight = new System.Windows.Forms.Button();
          this.buttonRotateLeft = new System.Windows.Forms.Button();
          this.buttonFirst = new System.Windows.Forms.Button();
          this.buttonLast = new System.Windows.Forms.Button();
          this.buttonForward = new System.Windows.Forms.Button();
          this.buttonBack = new System.Windows.Forms.Button();
          this.pictureBoxPreview = new System.Windows.Forms.PictureBox();
          this.groupBoxPreview.SuspendLayout();
          ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPreview)).BeginInit();
          this.SuspendLayout();
          // 
          // buttonOK
          // 
          resources.ApplyResources(this.buttonOK, "buttonOK");
          this.buttonOK.ForeColor = System.Drawing.SystemColors.ControlText;
          this.buttonOK.Name = "buttonOK";
          this.buttonOK.UseVisualStyleBackColor = true;
          this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
          // 
          // buttonClose
          // 
          resources.ApplyResources(this.buttonClose, "buttonClose");
          this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
          this.buttonClose.ForeColor = System.Drawing.SystemColors.ControlText;
          this.buttonClose.Name = "buttonClose";
          this.buttonClose.UseVisualStyleBackColor = true;
          this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
          // 
          // groupBoxPreview
          // 
          resources.ApplyResources(this.groupBoxPreview, "groupBoxPreview");
          this.groupBoxPreview.Controls.Add(this.buttonRotate);
          this.groupBoxPreview.Controls.Add(this.buttonRotateRight);
          this.groupBoxPreview.Controls.Add(this.buttonRotateLeft);
          this.groupBoxPreview.Controls.Add(this.progressBarArchive);
          this.groupBoxPreview.Controls.Add(this.buttonFirst);
          this.groupBoxPreview.Controls.Add(this.buttonLast);
          this.groupBoxPreview.Controls.Add(this.buttonForward);
          this.groupBoxPreview.Controls.Add(this.buttonBack);
          this.groupBoxPreview.Controls.Add(this.labelPageNumber);
          this.groupBoxPreview.Controls.Add(this.labelPage);
          this.groupBoxPreview.Controls.Add(this.labelPageCount);
          this.groupBoxPreview.Controls.Add(this.labelTo);
          this.groupBoxPreview.Controls.Add(this.pictureBoxPreview);
          this.groupBoxPreview.ForeColor = System.Drawing.SystemColors.HotTrack;
          this.groupBoxPreview.Name = "groupBoxPreview";
          this.groupBoxPreview.TabStop = false;
          // 
          // progressBarArchive
          // 
          resources.ApplyResources(this.progressBarArchive, "progressBarArchive");
          this.progressBarArchive.Name = "progressBarArchive";
          this.progressBarArchive.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
          // 
          // labelPageNumber
          // 
          resources.ApplyResources(this.labelPageNumber, "labelPageNumber");
          this.labelPageNumber.Name = "labelPageNumber";
          // 
          // labelPage
          // 
          resources.ApplyResources(this.labelPage, "labelPage");
          this.labelPage.ForeColor = System.Drawing.SystemColors.ControlText;
          this.labelPage.Name = "labelPage";
          // 
          // labelPageCount
          // 
          resources.ApplyResources(this.labelPageCount, "labelPageCount");
          this.labelPageCount.Name = "labelPageCount";
          // 
          // labelTo
          // 
          resources.ApplyResources(this.labelTo, "labelTo");
          this.labelTo.ForeColor = System.Drawing.SystemColors.ControlText;
          this.labelTo.Name = "labelTo";
          // 
          // buttonRotate
          // 
          resources.ApplyResources(this.buttonRotate, "buttonRotate");
          this.buttonRotate.Image = global::Sepia.Properties.Resources.refresh2;
          this.buttonRotate.Name = "buttonRotate";
          this.buttonRotate.UseVisualStyleBackColor = true;
          this.buttonRotate.Click += new System.EventHandler(this.buttonRotate_Click);
          // 
          // buttonRotateRight
          // 
          resources.ApplyResources(this.buttonRotateRight, "buttonRotateRight");
          this.buttonRotateRight.Image = global::Sepia.Properties.Resources.redo2;
          this.buttonRotateRight.Name = "buttonRotateRight";
          this.buttonRotateRight.UseVisualStyleBackColor = true;
          this.buttonRotateRight.Click += new System.EventHandler(this.buttonRotateRight_Click);
          // 
          // buttonRotateLeft
          // 
          resources.ApplyResources(this.buttonRotateLeft, "buttonRotateLeft");
          this.buttonRotateLeft.Image = global::Sepia.Properties.Resources.undo3;
          this.buttonRotateLeft.Name = "buttonRotateLeft";
          this.buttonRotateLeft.UseVisualStyleBackColor = true;
          this.buttonRotateLeft.Click += new System.EventHandler(this.buttonRotateLeft_Click);
          // 
          // buttonFirst
          // 
          resources.ApplyResources(this.buttonFirst, "buttonFirst");
          this.buttonFirst.Image = global::Sepia.Properties.Resources.media_beginning;
          this.buttonFirst.Name = "buttonFirst";
          this.buttonFirst.UseVisualStyleBackColor = true;
          this.buttonFirst.Click += new System.EventHandler(this.buttonFirst_Click);
          // 
          // buttonLast
          // 
          resources.ApplyResources(this.buttonLast, "buttonLast");
          this.buttonLast.Image = global::Sepia.Properties.Resources.media_end;
          this.buttonLast.Name = "buttonLast";
          this.buttonLast.UseVisualStyleBackColor = true;
          this.buttonLast.Click += new System.EventHandler(this.buttonLast_Click);
          // 
          // buttonForward
          // 
          resources.ApplyResources(this.buttonForward, "buttonForward");
          this.buttonForward.Image = global::Sepia.Properties.Resources.media_step_forward;
          this.buttonForward.Name = "buttonForward";
          this.buttonForward.UseVisualStyleBackColor = true;
          this.buttonForward.Click += new System.EventHandler(this.buttonForward_Click);
          // 
          // buttonBack
          // 
          resources.ApplyResources(this.buttonBack, "buttonBack");
          this.buttonBack.Image = global::Sepia.Properties.Resources.media_step_back;
          this.buttonBack.Name = "buttonBack";
          this.buttonBack.UseVisualStyleBackColor = true;
          this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
          // 
          // pictureBoxPreview
          // 
          resources.ApplyResources(this.pictureBoxPreview, "pictureBoxPreview");
          this.pictureBoxPreview.BackColor = System.Drawing.SystemColors.Control;
          this.pictureBoxPreview.Name = "pictureBoxPreview";
          this.pictureBoxPreview.TabStop = false;
          this.pictureBoxPreview.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxPreview_Paint);
          // 
          // FormPrinter
          // 
          resources.ApplyResources(this, "$this");
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.Controls.Add(this.groupBoxPreview);
          this.Controls.Add(this.buttonClose);
          this.Controls.Add(this.buttonOK);
          this.DoubleBuffered = true;
          this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
          this.Name = "FormPrinter";
          this.TopMost = true;
          this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormPrinter_FormClosing);
          this.Load += new System.EventHandler(this.FormPrinter_Load);
          this.Shown += new System.EventHandler(this.FormPrinter_Shown);
          this.groupBoxPreview.ResumeLayout(false);
          this.groupBoxPreview.PerformLayout();
          ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPreview)).EndInit();
          this.ResumeLayout(false);

        }
        #endregion
    }
}
