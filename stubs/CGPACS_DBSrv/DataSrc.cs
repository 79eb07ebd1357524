// Stand-in for the record classes and enums (DataSrc) of the archive database server's COM
// library: the members the programs use.
using System;

namespace DataSrc
{
  public enum Document_Type
  {
    Undefined = 0
  }

  public enum Document_Source
  {
    Undefined = 0,
    PrintDial = 4
  }

  public interface ICGDocumentRecord
  {
    ushort ArchiveID { get; set; }
    uint FolderID { get; set; }
    uint DocumentID { get; set; }
    ushort VersionNumber { get; set; }
    ushort PageNumber { get; set; }
    ushort DocumentType { get; set; }
    ushort DataSource { get; set; }
    DateTime CreationDate { get; set; }
  }

  public class CCGDocumentRecordClass : ICGDocumentRecord
  {
    public ushort ArchiveID { get; set; }
    public uint FolderID { get; set; }
    public uint DocumentID { get; set; }
    public ushort VersionNumber { get; set; }
    public ushort PageNumber { get; set; }
    public ushort DocumentType { get; set; }
    public ushort DataSource { get; set; }
    public DateTime CreationDate { get; set; }
  }

  public interface ICGDocPermissionRecord
  {
    bool @readonly { get; set; }
    ushort ArchiveID { get; set; }
    uint DocumentID { get; set; }
    ushort VersionNo { get; set; }
    ushort PageNo { get; set; }
    string DocPermission { get; set; }
  }

  public class CCGDocPermissionRecordClass : ICGDocPermissionRecord
  {
    public bool @readonly { get; set; }
    public ushort ArchiveID { get; set; }
    public uint DocumentID { get; set; }
    public ushort VersionNo { get; set; }
    public ushort PageNo { get; set; }
    public string DocPermission { get; set; }
  }

  public interface ICGDoctorsRecord
  {
    bool @readonly { get; set; }
    ushort ArchiveID { get; set; }
    uint DocumentID { get; set; }
    ushort VersionNo { get; set; }
    ushort PageNo { get; set; }
  }

  public class CCGDoctorsRecordClass : ICGDoctorsRecord
  {
    public bool @readonly { get; set; }
    public ushort ArchiveID { get; set; }
    public uint DocumentID { get; set; }
    public ushort VersionNo { get; set; }
    public ushort PageNo { get; set; }
  }
}
