using System;
using System.Net;
using System.Net.Sockets;
using StandIn.ArchiveWebService;
using Valvivex.Archive.Server.ZenriLin;
using Valvivex.Archive.Server.ZenriLin.ComDto;
using Valvivex.Archive.Server.ZenriLin.WebDto;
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
      TcpListener free = new TcpListener(IPAddress.Loopback, 0);
      free.Start();
      int port = ((IPEndPoint)free.LocalEndpoint).Port;
      free.Stop();
      _service = new ArchiveWebService(port, User, Password);
      _service.Start();
      _service.BeginServing();
      _client = new ValvivexArchiveWebServiceComClient { ServiceUrl = "http://127.0.0.1:" + port + "/" };
    }

    public void Dispose()
    {
      _service.Stop();
    }

    private ComMessagingClient Add(string name, bool unconditional = false)
    {
      return _client.AddExternalMessagingClient(new ComAddExternalMessageClientRequest
        { ArchiveId = 3, Username = User, Password = Password, Name = name, Unconditional = unconditional });
    }

    private ComMessagingClient[] List(string clientId, bool onlyForeign)
    {
      return _client.GetMessagingClientsFromExternal(new ComExternalMessagingClientRequest
      {
        Username = User, Password = Password, MessageClientId = clientId,
        MessagingClientRequest = new ComMessagingClientRequest { OnlyForeign = onlyForeign }
      });
    }

    [Fact]
    public void TheVersionOfTheServiceIsRead()
    {
      ComVersionInfo version = _client.GetVersionInfo();
      Assert.Equal("VALVIVEX Archive Web Service", version.ProductName);
      Assert.Equal(new[] { "5", "5", "0" }, new[] { version.MajorVersion, version.MinorVersion, version.BuildNumber });
    }

    [Fact]
    public void AnExternalClientIsAddedOnceUnlessUnconditional()
    {
      ComMessagingClient client = Add("Praxis");
      Assert.True(client.IsExternalClient);
      Assert.Equal("3", client.ArchiveId);
      Assert.Equal(User, client.UserId);
      Assert.Equal(client.SessionId, Add("Praxis").SessionId);
      Assert.NotEqual(client.SessionId, Add("Praxis", true).SessionId);
    }

    [Fact]
    public void TheClientsAreListedAsAnArrayWithAndWithoutTheCallersOwn()
    {
      ComMessagingClient me = Add("Praxis");
      Add("Labor");
      Assert.Equal(new[] { "Praxis", "Labor" }, Array.ConvertAll(List(me.SessionId, false), c => c.Name));
      Assert.Equal("Labor", Assert.Single(List(me.SessionId, true)).Name);
    }

    [Fact]
    public void AMessageWithItsNestedDataIsSentForAKnownClientOnly()
    {
      ComMessagingClient me = Add("Praxis");
      ComAddExternalMessageRequest request = new ComAddExternalMessageRequest
      {
        Username = User, Password = Password, MessageClientId = me.SessionId,
        Message = new ComMessage
        {
          ReceiverName = "Labor",
          Data = new ComExternalClientData { syncView = "Befund", actualLayer = 2, documentPageVersion = new ComExternalClientDocumentPageVersion { Id = "7-1-1" } }
        }
      };
      Assert.True(_client.AddMessageFromExternal(request));
      Message sent = Assert.Single(_service.Messages);
      Assert.Equal("Praxis", sent.SenderName);
      Assert.Equal("Labor", sent.ReceiverName);
      Assert.Equal(2, sent.Data.actualLayer);
      Assert.Equal("7-1-1", sent.Data.documentPageVersion.Id);

      request.MessageClientId = "unknown";
      Assert.False(_client.AddMessageFromExternal(request));
    }

    [Fact]
    public void AnAuthTokenIsIssued()
    {
      string token = _client.GetAuthToken(new ComAuthTokenRequest { ArchiveId = "1", Username = User, Password = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(Password)) });
      Assert.Equal(token, Assert.Single(_service.Tokens));
    }

    [Fact]
    public void ARemovedClientIsGoneFromTheList()
    {
      ComMessagingClient me = Add("Praxis");
      ComRemoveExternalMessageClientRequest remove = new ComRemoveExternalMessageClientRequest { Username = User, Password = Password, MessageClientId = me.SessionId };
      Assert.True(_client.RemoveExternalMessagingClient(remove));
      Assert.Empty(List(me.SessionId, false));
      Assert.False(_client.RemoveExternalMessagingClient(remove));
    }

    [Fact]
    public void AWrongPasswordIsRefused()
    {
      Assert.Throws<UnauthorizedAccessException>(() => _client.AddExternalMessagingClient(new ComAddExternalMessageClientRequest { Username = User, Password = "falsch", Name = "X" }));
      Assert.Throws<UnauthorizedAccessException>(() => _client.GetAuthToken(new ComAuthTokenRequest { Username = User, Password = Password }));
    }

    [Fact]
    public void TheComObjectsConvertToPlainOnesWithBase64Passwords()
    {
      ComExternalMessagingClientRequest request = new ComExternalMessagingClientRequest { Password = "äöü", MessagingClientRequest = new ComMessagingClientRequest { OnlyForeign = true } };
      Assert.Equal("äöü", request.Password);
      ExternalMessagingClientRequest plain = request.GetBase();
      Assert.Equal(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("äöü")), plain.Password);
      Assert.IsType<MessagingClientRequest>(plain.MessagingClientRequest);
      Assert.True(plain.MessagingClientRequest.OnlyForeign);

      Message message = new ComMessage { SenderName = "A", Data = new ComExternalClientData { documentPageVersion = new ComExternalClientDocumentPageVersion { Id = "1" } } }.GetBase();
      Assert.IsType<ExternalClientData>(message.Data);
      Assert.IsType<ExternalClientDocumentPageVersion>(message.Data.documentPageVersion);
      Assert.Null(new ComMessage().GetBase().Data);
    }
  }
}
