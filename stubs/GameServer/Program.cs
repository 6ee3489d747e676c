// A plain stand-in for the game's dedicated server, which is not rebuilt. On loopback it prints
// each command and answers the admin protocol from FILE's players and maps and six settings.
using System.Net;
using System.Net.Sockets;

string[] settings = { "allowspectating", "allowfreespectating", "lockspectatingteam0", "lockspectatingteam1", "matchmode", "lockteams" };
var values = settings.ToDictionary(name => name, name => "0");
var players = new List<string>();
var maps = new List<string>();
foreach (string line in File.ReadAllLines(args[1]))
{
    string[] words = line.Split(' ', 4);
    if (words[0] == "player")
        players.Add($"Player: {players.Count} Role: {words[1]} Score: {words[2]} Name: {words[3]}");
    else if (words[0] == "map")
        maps.Add($"Map: {maps.Count} {line.Substring(4)}");
}

var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
listener.Start();
Console.WriteLine($"Listening on {listener.LocalEndpoint}");
while (true)
{
    using var client = listener.AcceptTcpClient();
    using var reader = new StreamReader(client.GetStream());
    using var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\n" };
    try
    {
        for (string command; (command = reader.ReadLine()) != null;)
        {
            Console.WriteLine(command);
            string[] words = command.Split(' ');
            if (command == "listplayers")
                players.ForEach(writer.WriteLine);
            else if (command == "listmaps")
                maps.ForEach(writer.WriteLine);
            else if (command == "listsettings")
                foreach (string name in settings)
                    writer.WriteLine($"{name} {values[name]}");
            else if (words.Length == 2 && values.ContainsKey(words[0]) && (words[1] == "0" || words[1] == "1"))
            {
                values[words[0]] = words[1];
                writer.WriteLine(command);
            }
            else
                writer.WriteLine($"Unknown command: {command}");
        }
    }
    catch (IOException)
    {
    }
}
