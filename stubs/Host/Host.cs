// Stand-in for the game server and the game client that load the TelleRen-Riot resource (a
// whole host program, not rebuilt). It plays the host's part and no more: it starts the
// resource on both sides, loads the server and client scripts that its fxmanifest.lua names
// (creating every BaseScript in them), connects one player, carries the events between the
// two sides, runs the frames and prints what the scripts log. HTTP requests to the licence
// server reach LicenceServer, its stand-in, which always refuses.
extern alias server;
extern alias client;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using S = server::CitizenFX.Core;
using C = client::CitizenFX.Core;

public static class Host
{
    /// <summary>Starts the resource kept in folder on both sides and loads its scripts: the ones
    /// given, else the ones its manifest names.</summary>
    public static void Start(string folder, Assembly[] serverScripts = null, Assembly[] clientScripts = null)
    {
        folder = Path.GetFullPath(folder).TrimEnd('/');
        S.ServerHost.Start(Path.GetFileName(folder), folder);
        C.ClientHost.Start(Path.GetFileName(folder), folder);
        S.ServerHost.Http[LicenceServer.Name] = LicenceServer.Answer;
        foreach (Assembly script in serverScripts ?? Scripts("server_script"))
            S.ServerHost.Load(script);
        foreach (Assembly script in clientScripts ?? Scripts("client_script"))
            C.ClientHost.Load(script);
    }

    static Assembly[] Scripts(string key) =>
        S.ServerHost.Metadata(key).Select(file => Assembly.LoadFrom(Path.Combine(S.ServerHost.ResourceFolder, file))).ToArray();

    /// <summary>Connects a player to the server; this machine's client plays as that player.</summary>
    public static S.Player Connect(string name, float x, float y, float z)
    {
        S.Player player = S.ServerHost.Connect(name, x, y, z);
        C.ClientHost.AddPlayer(int.Parse(player.Handle), new C.Vector3(x, y, z), true);
        player.Connection = C.ClientHost.Raise;
        C.ClientHost.ToServer = (eventName, args) => S.ServerHost.Raise(eventName, player, args);
        return player;
    }

    /// <summary>Runs both sides frame by frame; a resource stopped on the server stops on the client.</summary>
    public static void Run(int ms)
    {
        for (int end = S.ServerHost.Now + ms; S.ServerHost.Now < end;)
        {
            S.ServerHost.Frame();
            C.ClientHost.Frame();
            C.ClientHost.Started &= S.ServerHost.Started;
        }
    }

    static void Main(string[] args)
    {
        if (args.FirstOrDefault() == "example")
        {
            Example.Run();
            return;
        }
        S.ServerHost.Echo = C.ClientHost.Echo = true;
        Start(args.FirstOrDefault() ?? "001_FenreRa/TelleRen-Riot");
        Connect("player", 0, 0, 0);
        S.ServerHost.Raise("onResourceStart", null, S.ServerHost.Resource);
        Run(15000);
        Console.WriteLine(S.ServerHost.Resource + (S.ServerHost.Started ? " is running" : " was stopped"));
    }
}
