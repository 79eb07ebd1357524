using System;

namespace Config.Settings
{
  /// <summary>
  /// A Dicom worklist modality.
  /// </summary>
  public class DicomModality
  {
    public string Label;
    public string AET;
    public string Type;
    public string FullName;
    public string Active;
  }
}
