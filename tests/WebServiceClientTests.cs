/*
 * Runs an archive web service in-process on a free loopback port and checks the COM client's calls
 * against it. The constructor picks the port, starts the service and points the client at it.
 * Dispose stops the service, and because xUnit builds a fresh instance for each test, every test
 * gets its own server. Add and List wrap requests in the shared credentials. One test covers the
 * full lifecycle (version, register, list, send, token, remove), and the other checks refusals.
 */
using System;
using System.Net;
using System.Net.Sockets;
using StandIn.ArchiveWebService;
using Valvivex.Archive.Server.ZenriLin;
using Valvivex.Archive.Server.ZenriLin.ComDto;
using Xunit;

namespace Tests
{
  public sealed class WebServiceClientTests : IDisposable
  {
    private const string User = "arzt", Password = "geheimes Passwort";
    private readonly ArchiveWebService _service;
    private readonly IValvivexArchiveWebServiceComClient _client;

    public WebServiceClientTests()
    {
      // Binding to port 0 makes the OS choose an unused port, which is read back and released so
      // the service can bind it.
      TcpListener free = new TcpListener(IPAddress.Loopback, 0);
      free.Start();
      int port = ((IPEndPoint)free.LocalEndpoint).Port;
      free.Stop();
      _service = new ArchiveWebService(port, User, Password);
      _service.Start();
      _service.BeginServing();
      // The URL is built from the same port the service was given.
      _client = new ValvivexArchiveWebServiceComClient { ServiceUrl = "http://127.0.0.1:" + port + "/" };
    }

    public void Dispose()
    {
      _service.Stop();
    }

    /// <summary>
    /// The archive id is always 3, so the test expects the returned ArchiveId to be the string "3".
    /// </summary>
    private ComMessagingClient Add(string name)
    {
      return _client.AddExternalMessagingClient(new ComAddExternalMessageClientRequest
        { ArchiveId = 3, Username = User, Password = Password, Name = name });
    }

    /// <summary>
    /// With onlyForeign set, the test expects the caller's own client to be left out.
    /// </summary>
    private ComMessagingClient[] List(string clientId, bool onlyForeign)
    {
      return _client.GetMessagingClientsFromExternal(new ComExternalMessagingClientRequest
      {
        Username = User, Password = Password, MessageClientId = clientId,
        MessagingClientRequest = new ComMessagingClientRequest { OnlyForeign = onlyForeign }
      });
    }

    [Fact]
    public void TheComClientAddsListsSendsGetsATokenAndRemoves()
    {
      ComVersionInfo version = _client.GetVersionInfo();
      Assert.Equal("VALVIVEX Archive Web Service", version.ProductName);
      Assert.Equal(new[] { "5", "5", "0" }, new[] { version.MajorVersion, version.MinorVersion, version.BuildNumber });

      ComMessagingClient me = Add("Praxis");
      Assert.True(me.IsExternalClient);
      Assert.Equal("3", me.ArchiveId);
      Add("Labor");
      // Both clients are expected in registration order.
      Assert.Equal(new[] { "Praxis", "Labor" }, Array.ConvertAll(List(me.SessionId, false), c => c.Name));
      Assert.Equal("Labor", Assert.Single(List(me.SessionId, true)).Name);

      // The receiver is addressed by name, and the sender by the SessionId from Add.
      Assert.True(_client.AddMessageFromExternal(new ComAddExternalMessageRequest
      {
        Username = User, Password = Password, MessageClientId = me.SessionId,
        Message = new ComMessage
        {
          ReceiverName = "Labor",
          Data = new ComExternalClientData { syncView = "Befund", actualLayer = 2, documentPageVersion = new ComExternalClientDocumentPageVersion { Id = "7-1-1" } }
        }
      }));

      // The token request carries its password as it is set.
      Assert.NotEmpty(_client.GetAuthToken(new ComAuthTokenRequest { ArchiveId = "1", Username = User, Password = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(Password)) }));

      Assert.True(_client.RemoveExternalMessagingClient(new ComRemoveExternalMessageClientRequest { Username = User, Password = Password, MessageClientId = me.SessionId }));
      // Listing with the removed session id still succeeds and shows only the other client.
      Assert.Equal("Labor", Assert.Single(List(me.SessionId, false)).Name);
    }

    [Fact]
    public void AWrongPasswordIsRefused()
    {
      Assert.Throws<UnauthorizedAccessException>(() => _client.AddExternalMessagingClient(new ComAddExternalMessageClientRequest { Username = User, Password = "falsch", Name = "X" }));
      // This differs from the accepted token request by having no ArchiveId and an unencoded
      // password.
      Assert.Throws<UnauthorizedAccessException>(() => _client.GetAuthToken(new ComAuthTokenRequest { Username = User, Password = Password }));
    }
  }
}
