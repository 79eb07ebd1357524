/*
 * Tests the print archiver end to end. A helper writes a job folder of blank TIFF pages and an INI
 * ticket that lists them. Then either a separate mono process runs Sepia.exe on the ticket, or
 * FormPrinter is built in this process by swapping the runtime's command line for its constructor.
 * The in-process tests click the form's private buttons, then check the archive's database rows,
 * the frame widths of the stored multipage TIFF, the message boxes shown and what is left in the
 * job folder. Pages differ in width and are all 150 pixels high, so frame order and quarter turns
 * show up as widths.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CGPACS_DBSrv;
using Config.Settings;
using Sepia;
using Xunit;

namespace Tests
{
  public class SepiaTests
  {
    /// <summary>
    /// A print job as the virtual printer leaves it: portrait pages of different widths, so that
    /// their order and rotation can be told apart, and the ticket naming them.
    /// </summary>
    private static string Job(TestArchive archive, params int[] widths)
    {
      string folder = Directory.CreateDirectory(archive.Dir + "Job").FullName;
      string ticket = Path.Combine(folder, "ticket.ini");
      // The ticket states the page count up front. For widths 100, 110 and 120 it gets Pages=3,
      // and the loop then adds File0 to File2, each holding the full path of a page.
      File.WriteAllLines(ticket, new[] { "[Document]", "Name=Befund", "Pages=" + widths.Length, "[TIFF]" });
      for (int i = 0; i < widths.Length; i++)
      {
        string page = Path.Combine(folder, "page" + i + ".tif");
        // Each page is a blank bitmap widths[i] wide and 150 high, saved as TIFF and disposed
        // before its ticket line is appended.
        using (Bitmap bitmap = new Bitmap(widths[i], 150)) bitmap.Save(page, ImageFormat.Tiff);
        File.AppendAllText(ticket, "File" + i + "=" + page + Environment.NewLine);
      }
      return ticket;
    }

    /// <summary>
    /// Mono's own function that sets the command line its programs read.
    /// </summary>
    [DllImport("__Internal")]
    private static extern int mono_runtime_set_main_args(int argc, string[] argv);

    /// <summary>
    /// The form as Sepia starts with the ticket: its constructor reads the job from the command
    /// line, which is this process's own again afterwards.
    /// </summary>
    private static FormPrinter Form(string ticket)
    {
      // The current arguments are kept so that the finally block can put them back.
      string[] own = Environment.GetCommandLineArgs();
      // Two entries: the program path as argument zero and the ticket as the one argument that
      // FormPrinter's constructor reads.
      mono_runtime_set_main_args(2, new[] { Path.Combine(Machine.Bin, "Sepia.exe"), ticket });
      try
      {
        return new FormPrinter();
      }
      finally
      {
        // Runs even when the constructor throws, so later tests see this process's own command
        // line again.
        mono_runtime_set_main_args(own.Length, own);
      }
    }

    /// <summary>
    /// Returns each page frame's width in stored order. For a job of widths 100 and 110 whose
    /// second page was turned a quarter, it gives {100, 150}.
    /// </summary>
    private static int[] FrameWidths(byte[] tiff)
    {
      using (Image image = Image.FromStream(new MemoryStream(tiff)))
      {
        int[] widths = new int[image.GetFrameCount(FrameDimension.Page)];
        for (int i = 0; i < widths.Length; i++)
        {
          // Width reflects only the active frame, so each page is selected before its width is
          // read.
          image.SelectActiveFrame(FrameDimension.Page, i);
          widths[i] = image.Width;
        }
        return widths;
      }
    }

    [Fact]
    public void AJobWithoutPreviewIsArchivedWithoutTheWindow()
    {
      using (TestArchive archive = new TestArchive(printPreview: false))
      {
        string ticket = Job(archive, 100, 110, 120);
        // Sepia runs in its own mono process with the ticket as its only argument, and the quotes
        // keep paths with spaces whole.
        ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(Machine.Bin, "Sepia.exe") + "\" \"" + ticket + "\"") { UseShellExecute = false };
        using (Process sepia = Process.Start(start))
        {
          // Without a preview, the process must archive and exit by itself within 60 seconds,
          // since no window is closed for it.
          Assert.True(sepia.WaitForExit(60000));
        }

        object[] document = Assert.Single(archive.Query("SELECT PageCount, Content, InternalMasterDataID FROM Document"));
        // Three pages in gives three stored, and frame widths 100, 110 and 120 show the order kept
        // and no rotation.
        Assert.Equal(3L, document[0]);
        Assert.Equal(new[] { 100, 110, 120 }, FrameWidths((byte[])document[1]));
        // InternalMasterDataID is expected to be 0 here, unlike the licence test, where it joins
        // to a patient row.
        Assert.Equal(0L, document[2]);
        Assert.Single(archive.Query("SELECT * FROM ServerSignal"));
        Assert.Empty(archive.Query("SELECT * FROM DocPermission"));
        // The ticket and all the page files are removed once the job is archived.
        Assert.Empty(Directory.GetFiles(Path.GetDirectoryName(ticket)));
      }
    }

    [Fact]
    public void AMissingTicketEndsSepia()
    {
      using (TestArchive archive = new TestArchive())
      {
        // The ticket path does not exist, and standard error is redirected to check that no
        // exception text is printed.
        ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(Machine.Bin, "Sepia.exe") + "\" \"" + archive.Dir + "missing.ini\"")
        {
          UseShellExecute = false, RedirectStandardError = true
        };
        using (Process sepia = Process.Start(start))
        {
          // Standard error is read to its end before waiting, because a child blocked on a full
          // error pipe would never exit.
          Assert.DoesNotContain("Exception", sepia.StandardError.ReadToEnd());
          Assert.True(sepia.WaitForExit(30000));
        }
        // The failure is recorded in Sepia.log in the archive directory.
        Assert.Contains("File not found", File.ReadAllText(archive.Dir + "Sepia.log"));
      }
    }

    /// <summary>
    /// Paints the control as a repaint of its window does.
    /// </summary>
    private static void Paint(Control control)
    {
      // DrawToBitmap runs the control's paint code into a throwaway bitmap, so the preview paints
      // its current page as a window repaint would, including a page that cannot be loaded.
      using (Bitmap bitmap = new Bitmap(control.Width, control.Height)) control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
    }

    [Fact]
    public void APageThatCannotBeReadIsReportedAndItsJobIsKept()
    {
      Machine.OnOwnThread(() =>
      {
        using (TestArchive archive = new TestArchive())
        using (FormPrinter form = Form(Job(archive, 100, 110)))
        using (MessageBoxes boxes = new MessageBoxes())
        {
          // The second page is replaced by text after the form has read the ticket, so the failure
          // surfaces only when that page is shown and painted.
          File.WriteAllText(archive.Dir + "Job/page1.tif", "kein Bild");
          PictureBox preview = Private.Get<PictureBox>(form, "pictureBoxPreview");
          form.Show();
          Private.Click(Private.Get<Button>(form, "buttonForward"));
          Paint(preview);
          Private.Click(Private.Get<Button>(form, "buttonFirst"));
          // The first page is then spoiled too, and rotating and painting it gives a further point
          // where the failure is reported.
          File.WriteAllText(archive.Dir + "Job/page0.tif", "kein Bild");
          Private.Click(Private.Get<Button>(form, "buttonRotateRight"));
          Paint(preview);

          Private.Click(Private.Get<Button>(form, "buttonOK"));

          // Three message boxes in all, the last being the archive failure raised by OK.
          Assert.Equal(3, boxes.Shown.Count);
          Assert.Equal("Der Druck konnte nicht archiviert werden.", boxes.Shown[2]);
          // The form stays open with OK enabled and files left in the job folder, two by the count
          // below, so the job is kept for another try.
          Assert.False(form.IsDisposed);
          Assert.True(Private.Get<Button>(form, "buttonOK").Enabled);
          Assert.Equal(2, Directory.GetFiles(archive.Dir + "Job").Length);
        }
      });
    }

    [Fact]
    public void OkArchivesThePagesAsTheyAreShown()
    {
      Machine.OnOwnThread(() =>
      {
        using (TestArchive archive = new TestArchive())
        using (FormPrinter form = Form(Job(archive, 100, 110)))
        {
          form.Show();
          // The last page is number 2, counting from 1: the page 110 wide.
          Private.Click(Private.Get<Button>(form, "buttonLast"));
          Assert.Equal("2", Private.Get<Label>(form, "labelPageNumber").Text);
          // A quarter turn of that 110 by 150 page makes it 150 wide.
          Private.Click(Private.Get<Button>(form, "buttonRotateLeft"));
          Private.Click(Private.Get<Button>(form, "buttonFirst"));
          // buttonRotate leaves the first page's width at 100, as the next assertion checks.
          Private.Click(Private.Get<Button>(form, "buttonRotate"));
          Assert.Equal(100, Private.Get<PictureBox>(form, "pictureBoxPreview").Image.Width);

          Private.Click(Private.Get<Button>(form, "buttonOK"));

          object[] document = Assert.Single(archive.Query("SELECT PageCount, Content FROM Document"));
          Assert.Equal(2L, document[0]);
          // The stored frames follow the pages as shown: 100 for the first page, 150 for the
          // turned second page.
          Assert.Equal(new[] { 100, 150 }, FrameWidths((byte[])document[1]));
          Assert.Empty(Directory.GetFiles(archive.Dir + "Job"));
        }
      });
    }

    [Fact]
    public void CloseArchivesNothingAndEmptiesTheJobFolder()
    {
      Machine.OnOwnThread(() =>
      {
        using (TestArchive archive = new TestArchive())
        using (FormPrinter form = Form(Job(archive, 100, 110)))
        {
          form.Show();
          Private.Click(Private.Get<Button>(form, "buttonForward"));
          Private.Click(Private.Get<Button>(form, "buttonRotateRight"));
          // Closing after a rotation still stores nothing.
          Private.Click(Private.Get<Button>(form, "buttonClose"));

          // The archive database file is never created, so nothing was written.
          Assert.False(File.Exists(archive.DbFile));
          Assert.Empty(Directory.GetFiles(archive.Dir + "Job"));
        }
      });
    }

    [Fact]
    public void ASinglePageIsCopiedForTheArchiveUnlessItWasRotated()
    {
      Machine.OnOwnThread(() =>
      {
        using (TestArchive archive = new TestArchive())
        {
          // A job of one page, 130 wide.
          FormPrinter form = Form(Job(archive, 130));
          // Unrotated, the single page is copied to a file whose name ends in _multi.tif.
          Assert.EndsWith("page0_multi.tif", (string)Private.Call(form, "generateMultipageTiff"));
          Private.Set(form, "_imageRotated", true);
          // Once _imageRotated is set, the page file itself is returned instead.
          Assert.EndsWith("page0.tif", (string)Private.Call(form, "generateMultipageTiff"));
        }
      });
    }

    [Fact]
    public void WithoutTheLicencedModulesTheTargetIsThePatientOfTheLoginAndMvzPagesGetPermissions()
    {
      Machine.OnOwnThread(() =>
      {
        using (TestArchive archive = new TestArchive(ProductID.MVZOwnMed))
        {
          // AdmLogin fills the session number by reference, and the test only needs the login to
          // have taken place.
          uint session = 0;
          new CDBServerClass().AdmLogin("admin", "", ref session);
          // Two master data rows in archive 1; the document is expected to land on P-7, not on the
          // TAGESPOST row.
          archive.Query("INSERT INTO MasterData (ArchiveID, PatientID, Name) VALUES (1, 'TAGESPOST', 'Tagespost')");
          archive.Query("INSERT INTO MasterData (ArchiveID, PatientID, Name) VALUES (1, 'P-7', 'Muster')");
          FormPrinter form = Form(Job(archive, 100, 110));

          // ArchivePrint is called directly, without going through the buttons.
          Private.Call(form, "ArchivePrint");

          object[] document = Assert.Single(archive.Query("SELECT d.DocumentID, m.PatientID FROM Document d JOIN MasterData m ON m.InternalID = d.InternalMasterDataID"));
          Assert.Equal("P-7", document[1]);
          // Only the '-1' permissions of this document are kept, and their page numbers must be 1
          // and 2, one per page.
          Assert.Equal(new[] { 1L, 2L }, archive.Query("SELECT PageNo, DocumentID FROM DocPermission WHERE DocPermission = '-1'").FindAll(r => r[1].Equals(document[0])).ConvertAll(r => (long)r[0]));
          // Two DoctorsLink rows are expected for this print.
          Assert.Equal(2, archive.Query("SELECT * FROM DoctorsLink").Count);
          // No proxy request is made for any archive other than 1.
          Assert.Empty(archive.Query("SELECT * FROM ProxyRequest WHERE ArchiveID <> 1"));
        }
      });
    }
  }
}
