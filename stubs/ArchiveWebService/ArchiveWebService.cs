// Stand-in for the archive web service, which is not available here: a small HTTP server on
// 127.0.0.1 with the calls the web service client makes, keeping external messaging clients in
// memory, taking messages from known clients, issuing tokens, and accepting only the user and
// password it is started with.
// Passwords arrive base64-encoded. Start: mono ArchiveWebService.exe PORT USER PASSWORD
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Valvivex.Archive.Server.ZenriLin.WebDto;

namespace StandIn.ArchiveWebService
{
  public class ArchiveWebService
  {
    private readonly HttpListener _listener = new HttpListener();
    private readonly string _user;
    private readonly string _password;
    private readonly List<MessagingClient> _clients = new List<MessagingClient>();

    public ArchiveWebService(int port, string user, string password)
    {
      _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
      _user = user;
      _password = password;
    }

    private static int Main(string[] args)
    {
      if (args.Length != 3)
      {
        Console.Error.WriteLine("Usage: ArchiveWebService PORT USER PASSWORD");
        return 2;
      }
      ArchiveWebService service = new ArchiveWebService(int.Parse(args[0]), args[1], args[2]);
      service.Start();
      Console.WriteLine("Archive web service stand-in on http://127.0.0.1:" + args[0] + "/");
      while (true) service.Serve(service._listener.GetContext());
    }

    /// <summary>
    /// Starts listening; Serve answers the requests, BeginServing does so in the background.
    /// </summary>
    public void Start()
    {
      _listener.Start();
    }

    public void BeginServing()
    {
      _listener.BeginGetContext(Served, null);
    }

    public void Stop()
    {
      _listener.Close();
    }

    private void Served(IAsyncResult result)
    {
      try
      {
        HttpListenerContext context = _listener.EndGetContext(result);
        _listener.BeginGetContext(Served, null);
        Serve(context);
      }
      catch (Exception e) when (e is ObjectDisposedException || e is HttpListenerException)
      {
      }
    }

    public void Serve(HttpListenerContext context)
    {
      string body;
      using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
      int status = 200;
      object answer;
      lock (_clients)
      {
        try
        {
          answer = Answer(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath, body);
        }
        catch (UnauthorizedAccessException)
        {
          status = 401;
          answer = "Wrong user name or password.";
        }
        catch (KeyNotFoundException)
        {
          status = 404;
          answer = "No such call.";
        }
      }
      byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer));
      context.Response.StatusCode = status;
      context.Response.ContentType = "application/json; charset=utf-8";
      context.Response.OutputStream.Write(bytes, 0, bytes.Length);
      context.Response.Close();
    }

    private object Answer(string call, string body)
    {
      switch (call)
      {
        case "GET /version":
          Version version = Assembly.GetExecutingAssembly().GetName().Version;
          return new VersionInfo
          {
            ProductName = Assembly.GetExecutingAssembly().GetCustomAttribute<AssemblyProductAttribute>().Product,
            MajorVersion = version.Major.ToString(),
            MinorVersion = version.Minor.ToString(),
            BuildNumber = version.Build.ToString()
          };
        case "POST /external/clients":
          AddExternalMessageClientRequest add = Read<AddExternalMessageClientRequest>(body, r => r.Username, r => r.Password);
          MessagingClient existing = _clients.FirstOrDefault(c => c.Name == add.Name);
          if (existing != null && !add.Unconditional) return existing;
          _clients.Remove(existing);
          MessagingClient client = new MessagingClient
          {
            Name = add.Name, SessionId = Guid.NewGuid().ToString(), UserId = add.Username,
            ArchiveId = add.ArchiveId.ToString(), IsExternalClient = true
          };
          _clients.Add(client);
          return client;
        case "DELETE /external/clients":
          RemoveExternalMessageClientRequest remove = Read<RemoveExternalMessageClientRequest>(body, r => r.Username, r => r.Password);
          return _clients.RemoveAll(c => c.SessionId == remove.MessageClientId) > 0;
        case "POST /external/clients/query":
          ExternalMessagingClientRequest query = Read<ExternalMessagingClientRequest>(body, r => r.Username, r => r.Password);
          bool onlyForeign = query.MessagingClientRequest != null && query.MessagingClientRequest.OnlyForeign;
          return _clients.Where(c => !onlyForeign || c.SessionId != query.MessageClientId).ToList();
        case "POST /external/messages":
          AddExternalMessageRequest send = Read<AddExternalMessageRequest>(body, r => r.Username, r => r.Password);
          MessagingClient sender = _clients.FirstOrDefault(c => c.SessionId == send.MessageClientId);
          if (sender == null || send.Message == null) return false;
          return true;
        case "POST /auth/token":
          Read<AuthTokenRequest>(body, r => r.Username, r => r.Password);
          return Convert.ToBase64String(Guid.NewGuid().ToByteArray());
        default:
          throw new KeyNotFoundException(call);
      }
    }

    /// <summary>
    /// The request, after its user and base64-encoded password are checked.
    /// </summary>
    private T Read<T>(string body, Func<T, string> user, Func<T, string> password)
    {
      T request = JsonConvert.DeserializeObject<T>(body);
      string decoded;
      try
      {
        decoded = Encoding.UTF8.GetString(Convert.FromBase64String(password(request) ?? ""));
      }
      catch (FormatException)
      {
        throw new UnauthorizedAccessException();
      }
      if (user(request) != _user || decoded != _password) throw new UnauthorizedAccessException();
      return request;
    }
  }
}
