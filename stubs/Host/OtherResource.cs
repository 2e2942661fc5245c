// Stand-in for the other resources that the utilities call through exports (TelleRen-Notify,
// pNotify and ox_target, not rebuilt): it records every export call it gets and keeps the
// ox_target options added and not removed, each on its target (a model, an entity, or a global
// kind such as GlobalVehicle), where a remove by target and option name takes it away; Select
// raises an option's event back on the client, as the player's pick in ox_target would.
extern alias client;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using C = client::CitizenFX.Core;

public class OtherResource : DynamicObject
{
    public readonly List<(string Name, object[] Args)> Calls = new List<(string, object[])>();
    public readonly List<(object Target, IDictionary<string, object> Option)> Options = new List<(object, IDictionary<string, object>)>();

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
        string kind = binder.Name.Replace("add", "").Replace("remove", "");
        object target = kind.StartsWith("Global") ? kind : args[0];
        if (binder.Name.StartsWith("remove"))
            Options.RemoveAll(o => Equals(o.Target, target) && Equals(o.Option["name"], args[^1]));
        foreach (var option in args.OfType<object[]>().SelectMany(a => a).OfType<IDictionary<string, object>>())
            Options.Add((target, option));
        result = null;
        return true;
    }

    /// <summary>The player picks the named option on an entity.</summary>
    public void Select(string option, int entity) =>
        C.ClientHost.Raise((string)Options.First(o => Equals(o.Option["name"], option)).Option["event"], new Dictionary<string, object> { ["entity"] = entity });
}
