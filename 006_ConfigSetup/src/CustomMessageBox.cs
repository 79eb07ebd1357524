using System.Drawing.Text;
using System.IO;
using System.Windows.Forms;
using System.Resources;

namespace Config.Setup
{
	/// <summary>
    /// Enumeration for image info the info box.
	/// </summary>
	public enum ImageInfo
	{
		/// <summary>
		/// no image
		/// </summary>
		None=0,
		/// <summary>
		/// image for success
		/// </summary>
		Ok,
		/// <summary>
		/// image for failure
		/// </summary>
		Fail,
		/// <summary>
		/// Information
		/// </summary>
		Info,
		/// <summary>
		/// Warning
		/// </summary>
		Warning,
	}

	/// <summary>
    /// container class for install/update properties.
	/// </summary>
	public struct InstallationProperties
	{
		/// <summary>
		/// Path of the source files
		/// </summary>
		public string SourceDir;
		/// <summary>
		/// Path of the data directory
		/// </summary>
		public string DataDir;
		/// <summary>
		/// Path of the directory for document server
		/// </summary>
		public string DokuServDir;
		/// <summary>
		/// Path of the directory for the closed archive
		/// </summary>
		public string ClosedDir;
		/// <summary>
		/// 0 no update, 1 update, 2 update with SQL migration
		/// </summary>
		public ushort IsUpdate;
		/// <summary>
		/// True if demo data to install
		/// </summary>
		public bool HasDemoData;
		/// <summary>
		/// True if the connection string is from the default access archive
		/// </summary>
		public bool IsDefaultDB;
		/// <summary>
		/// true if the archive for the reminder points to the installation path
		/// </summary>
		public bool ChangeArchive;
	}
}
