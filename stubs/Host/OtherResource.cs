// Stand-in for the other resources that the utilities call through exports (TelleRen-Notify,
// pNotify and ox_target, not rebuilt): it records every export call it gets and keeps the
// ox_target options added and not removed; Select raises an option's event back on the
// client, as the player's pick in ox_target would.
extern alias client;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using C = client::CitizenFX.Core;

public class OtherResource : DynamicObject
{
    public readonly List<(string Name, object[] Args)> Calls = new List<(string, object[])>();
    public readonly Dictionary<string, IDictionary<string, object>> Options = new Dictionary<string, IDictionary<string, object>>();

    /// <summary>Starts a resource of this name on the client.</summary>
    public static OtherResource Start(string name)
    {
        var resource = new OtherResource();
        C.ClientHost.Resources[name] = resource;
        return resource;
    }

    public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
    {
        Calls.Add((binder.Name, args));
        if (binder.Name.StartsWith("remove"))
            Options.Remove((string)args[0]);
        foreach (var option in args.OfType<object[]>().SelectMany(a => a).OfType<IDictionary<string, object>>())
            Options[(string)option["name"]] = option;
        result = null;
        return true;
    }

    /// <summary>The player picks the named option on an entity.</summary>
    public void Select(string option, int entity) =>
        C.ClientHost.Raise((string)Options[option]["event"], new Dictionary<string, object> { ["entity"] = entity });
}
