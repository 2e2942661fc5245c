extern alias server;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;
using S = server::CitizenFX.Core;

// The host stand-ins keep their state in statics, as the one game host does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Support
{
    public static readonly Assembly ServerScript = typeof(FenreRa.Server.ServerMain).Assembly;
    public static readonly Assembly ClientScript = typeof(FenreRa.Client.ClientMain).Assembly;
    public static readonly Assembly[] None = new Assembly[0];

    /// <summary>The resource folder shipped with the server script.</summary>
    public static string Shipped
    {
        get
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "001_FenreRa")))
                dir = dir.Parent;
            return Path.Combine(dir.FullName, "001_FenreRa", "TelleRen-Riot");
        }
    }

    /// <summary>A TelleRen-Riot resource folder with the shipped manifest and these settings.</summary>
    public static string Resource(string settings)
    {
        string folder = Path.Combine(AppContext.BaseDirectory, "resources", Guid.NewGuid().ToString("N"), "TelleRen-Riot");
        Directory.CreateDirectory(folder);
        File.Copy(Path.Combine(Shipped, "fxmanifest.lua"), Path.Combine(folder, "fxmanifest.lua"));
        File.WriteAllText(Path.Combine(folder, "settings.ini"), settings);
        return folder;
    }

    /// <summary>The arguments of each event of that name that the server sent to the player.</summary>
    public static object[][] Sent(S.Player player, string name) =>
        S.ServerHost.Events.Where(e => e.Target == player.Handle && e.Name == "TelleRen-Riot:" + name).Select(e => e.Args).ToArray();
}
