// Stand-in for the product's fax dispatcher (FaxDispatcher.exe), which is not available here. The
// fax settings dialog starts it after installing the fax server; it hands out no faxes and ends.
using System;

namespace StandIn.FaxDispatcher
{
  internal static class Program
  {
    private static void Main()
    {
      Console.WriteLine("FaxDispatcher stand-in: no fax server to dispatch for.");
    }
  }
}
