// Example: drives the COM client of the archive web service through every call, as a COM caller
// (a script or an older program) would. Start: mono WebServiceComClientExample.exe URL USER PASSWORD
using System;
using Valvivex.Archive.Server.ZenriLin;
using Valvivex.Archive.Server.ZenriLin.ComDto;

internal static class Program
{
    private static void Main(string[] args)
    {
        string user = args[1], password = args[2];
        IValvivexArchiveWebServiceComClient client = new ValvivexArchiveWebServiceComClient { ServiceUrl = args[0] };

        // The version comes first, as it takes no user or password; its parts are printed as the
        // product name and then major.minor.build.
        ComVersionInfo version = client.GetVersionInfo();
        Console.WriteLine("Version: {0} {1}.{2}.{3}", version.ProductName, version.MajorVersion, version.MinorVersion, version.BuildNumber);

        // Registers this program as an external messaging client in archive 1; the SessionId it
        // returns is what each later call passes as MessageClientId to name this client.
        ComMessagingClient me = client.AddExternalMessagingClient(new ComAddExternalMessageClientRequest
            { ArchiveId = 1, Username = user, Password = password, Name = "Beispiel-Client" });
        Console.WriteLine("Added client {0} ({1})", me.Name, me.SessionId);

        // Asks for the client list twice, first with OnlyForeign false and then with true, and
        // prints only how many clients each answer holds.
        foreach (bool onlyForeign in new[] { false, true })
        {
            ComMessagingClient[] clients = client.GetMessagingClientsFromExternal(new ComExternalMessagingClientRequest
            {
                Username = user, Password = password, MessageClientId = me.SessionId,
                MessagingClientRequest = new ComMessagingClientRequest { OnlyForeign = onlyForeign }
            });
            Console.WriteLine("Clients (OnlyForeign={0}): {1}", onlyForeign, clients.Length);
        }

        // Sends one message to all clients from the session registered above; the call answers
        // with a bool, which is printed as it comes.
        bool sent = client.AddMessageFromExternal(new ComAddExternalMessageRequest
        {
            Username = user, Password = password, MessageClientId = me.SessionId,
            Message = new ComMessage
            {
                SendToAll = true,
                Data = new ComExternalClientData
                {
                    syncView = "Dokument", actualLayer = 1,
                    documentPageVersion = new ComExternalClientDocumentPageVersion { Id = "4711-1-1" }
                }
            }
        });
        Console.WriteLine("Message sent: {0}", sent);

        // The token request carries the password as it is given, so it is passed base64-encoded.
        string token = client.GetAuthToken(new ComAuthTokenRequest
            { ArchiveId = "1", Username = user, Password = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(password)) });
        Console.WriteLine("Token: {0}", token);

        // Removes the client by its session id; this has to follow the list queries and the
        // message, which name the same id.
        Console.WriteLine("Removed: {0}", client.RemoveExternalMessagingClient(new ComRemoveExternalMessageClientRequest
            { Username = user, Password = password, MessageClientId = me.SessionId }));

        // A second registration with a wrong password; only UnauthorizedAccessException is caught
        // and its message printed, so any other exception ends the program.
        try
        {
            client.AddExternalMessagingClient(new ComAddExternalMessageClientRequest { ArchiveId = 1, Username = user, Password = "falsch", Name = "X" });
        }
        catch (UnauthorizedAccessException e)
        {
            Console.WriteLine("Wrong password: {0}", e.Message);
        }
    }
}
