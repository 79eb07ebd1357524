// Stand-in for the Windows Service Control Manager, which Mono does not have: the members of
// System.ServiceProcess.ServiceController that the project calls, over the service table that
// Windows keeps under HKLM\SYSTEM\CurrentControlSet\Services, here in Mono's registry. The stand-in
// sc.exe creates, configures and deletes the services in the same table. Services run no program:
// starting and stopping one changes the state kept in its key.
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace System.ServiceProcess
{
  public enum ServiceControllerStatus
  {
    Stopped = 1,
    StartPending = 2,
    StopPending = 3,
    Running = 4,
    ContinuePending = 5,
    PausePending = 6,
    Paused = 7
  }

  public class ServiceController : IDisposable
  {
    internal const string ServicesKey = @"SYSTEM\CurrentControlSet\Services";
    private const int Disabled = 4;

    public ServiceController(string name)
    {
      ServiceName = name;
    }

    /// <summary>
    /// The key name of the service; Mono's registry keeps key names in lower case, so the stand-in
    /// sc.exe also stores the name as it was given.
    /// </summary>
    public string ServiceName { get; private set; }

    public ServiceControllerStatus Status
    {
      get { return (ServiceControllerStatus)(int)Read("State", (int)ServiceControllerStatus.Stopped); }
    }

    public static ServiceController[] GetServices()
    {
      List<ServiceController> services = new List<ServiceController>();
      using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ServicesKey))
      {
        foreach (string name in key.GetSubKeyNames())
        {
          using (RegistryKey service = key.OpenSubKey(name))
          {
            if (service != null && service.GetValue("ImagePath") != null)
            {
              services.Add(new ServiceController((string)service.GetValue("ServiceName", name)));
            }
          }
        }
      }
      return services.ToArray();
    }

    /// <summary>
    /// Starts the service, which fails as on Windows when it is not installed or disabled.
    /// </summary>
    public void Start()
    {
      if ((int)Read("Start", Disabled) == Disabled)
      {
        throw new InvalidOperationException("Cannot start service " + ServiceName + " on computer '.'.");
      }
      Write((int)ServiceControllerStatus.Running);
    }

    public void Stop()
    {
      if (Status != ServiceControllerStatus.Stopped)
      {
        Write((int)ServiceControllerStatus.Stopped);
      }
      else
      {
        throw new InvalidOperationException("Cannot stop " + ServiceName + " service on computer '.'.");
      }
    }

    /// <summary>
    /// Waits until the service reaches the status; throws System.ServiceProcess.TimeoutException
    /// as on Windows when the time runs out first.
    /// </summary>
    public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
    {
      DateTime end = DateTime.Now + timeout;
      while (Status != desiredStatus)
      {
        if (DateTime.Now >= end) throw new TimeoutException("Time out has expired and the operation has not been completed.");
        Threading.Thread.Sleep(250);
      }
    }

    public void Dispose()
    {
    }

    private object Read(string valueName, object defaultValue)
    {
      using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ServicesKey + @"\" + ServiceName))
      {
        if (key == null)
        {
          throw new InvalidOperationException("Service " + ServiceName + " was not found on computer '.'.");
        }
        return key.GetValue(valueName, defaultValue);
      }
    }

    private void Write(int state)
    {
      using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ServicesKey + @"\" + ServiceName, true))
      {
        key.SetValue("State", state, RegistryValueKind.DWord);
      }
    }
  }

  public class TimeoutException : SystemException
  {
    public TimeoutException(string message) : base(message)
    {
    }
  }
}
