// Stand-in for the product's tracer client (TracerClientNET), which sends trace lines to the
// tracer process: here the lines are written to "<name>.log" in the trace folder of the tracer
// settings (the installation's Trace folder when they name none), unless tracing is disabled.
using System;
using System.IO;
using Config.Settings;

namespace TracerClientNET
{
  public class Tracer
  {
    private string _file;

    public void Init(string name)
    {
      ArchiveTracer settings = ArchiveTracer.Load();
      if (settings.IsDisabled) return;
      string folder = settings.TracerFilePath.Length > 0 ? settings.TracerFilePath : ArchiveFolder.Trace;
      Directory.CreateDirectory(folder);
      _file = Path.Combine(folder, name + ".log");
    }

    public void AddTraceInfo(string message, params object[] args)
    {
      Write("INFO", message, args);
    }

    public void AddTraceWarning(string message, params object[] args)
    {
      Write("WARNING", message, args);
    }

    public void AddTraceError(string message, params object[] args)
    {
      Write("ERROR", message, args);
    }

    private void Write(string level, string message, object[] args)
    {
      if (_file == null) return;
      File.AppendAllText(_file, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + level + " " + (args.Length > 0 ? string.Format(message, args) : message) + Environment.NewLine);
    }
  }
}
