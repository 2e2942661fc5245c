extern alias server;
using System.Linq;
using FenreRa.Server;
using TelleRen;
using Xunit;
using S = server::CitizenFX.Core;
using API = server::CitizenFX.Core.Native.API;

public class ServerTests
{
    /// <summary>
    /// Settings template: string.Format puts the requirePermission value at {0}, and riot.use is
    /// the permission the tests grant.
    /// </summary>
    const string Permission = "[settings]\nDesyncKey = 1234567890\nrequirePermission = {0}\npermissionRequired = riot.use\n";

    [Fact]
    public void Start_with_the_refusing_licence_server_desyncs_and_stops_the_resource()
    {
        Host.Start(Support.Shipped, new[] { Support.ServerScript }, Support.None);
        S.Player player = Host.Connect("p", 0, 0, 0);
        // Another resource's start must log nothing, so only the start of TelleRen-Riot itself
        // runs licence validation.
        S.ServerHost.Raise("onResourceStart", null, "another-resource");
        Host.Run(500);
        Assert.Empty(S.ServerHost.Log);

        S.ServerHost.Raise("onResourceStart", null, "TelleRen-Riot");
        Host.Run(500);
        Assert.Contains("^3TelleRen-Riot ^0license validation ^1failed: licence refused^0", S.ServerHost.Log);
        // A refused licence sends the connected player exactly one Desync event and stops the
        // resource, so a later spawn starts no client script.
        Assert.Single(Support.Sent(player, "Desync"));
        Assert.False(S.ServerHost.Started);
        S.ServerHost.Raise("TelleRen-Riot:PlayerSpawned", player);
        Host.Run(100);
        Assert.Empty(Support.Sent(player, "StartScript"));
    }

    /// <summary>
    /// A reply with Success false logs its Error, and a reply that is not JSON logs a data error;
    /// both leave the licence invalid. With Success true, CurrentVersion is compared with the
    /// manifest version: 2.0 reports an update, 0.5 reports the resource as newer, and 1.0 logs
    /// v1.0 as up to date.
    /// </summary>
    [Theory]
    [InlineData("{\"Success\":\"false\",\"Error\":\"bad key\"}", false, "license validation ^1failed: bad key")]
    [InlineData("<html>", false, "Data Response Error (probably a malformed key)")]
    [InlineData("{\"Success\":\"true\",\"CurrentVersion\":\"2.0\"}", true, "UPDATE AVAILABLE")]
    [InlineData("{\"Success\":\"true\",\"CurrentVersion\":\"0.5\"}", true, "is newer than the latest version")]
    [InlineData("{\"Success\":\"true\",\"CurrentVersion\":\"1.0\"}", true, "v1.0 ^2is up to date")]
    public void A_licence_reply_sets_validity_and_compares_the_manifest_version(string reply, bool valid, string logged)
    {
        Host.Start(Support.Shipped, new[] { Support.ServerScript }, Support.None);
        // The reply arrives as the body of an HTTP response with status 200, and its outcome lands
        // in the static licensing.Instance.valid flag.
        S.ServerHost.Raise("__cfx_internal:httpResponse", null, 7, 200, reply, null);
        Host.Run(10);
        Assert.Equal(valid, licensing.Instance.valid);
        Assert.Contains(S.ServerHost.Log, line => line.Contains(logged));
    }

    /// <summary>
    /// With requirePermission false the client starts with the flag true whether or not riot.use
    /// was granted. With it true, the flag follows the grant.
    /// </summary>
    [Theory]
    [InlineData("false", false, true)]
    [InlineData("true", true, true)]
    [InlineData("true", false, false)]
    public void PlayerSpawned_starts_the_client_with_the_permission_rule(string requirePermission, bool granted, bool hasPerm)
    {
        Host.Start(Support.Resource(string.Format(Permission, requirePermission)), new[] { Support.ServerScript }, Support.None);
        S.Player player = Host.Connect("p", 0, 0, 0);
        if (granted)
            S.ServerHost.Allow(player, "riot.use");
        // The 5678 sync comes first; the next test shows that a non-matching sync leaves the spawn
        // without StartScript.
        S.ServerHost.Raise("TelleRen-Riot:appsync", null, 5678);
        S.ServerHost.Raise("TelleRen-Riot:PlayerSpawned", player);
        Host.Run(10);
        // Exactly one StartScript is sent, and its second argument is the permission flag.
        Assert.Equal(hasPerm, Assert.Single(Support.Sent(player, "StartScript"))[1]);
    }

    [Fact]
    public void Only_the_settings_sync_value_synchronizes_and_only_its_key_gets_the_handle_back()
    {
        Host.Start(Support.Shipped, new[] { Support.ServerScript }, Support.None);
        S.Player player = Host.Connect("p", 0, 0, 0);
        // A sync of 1234 does not unlock the client, so this spawn gets no StartScript.
        S.ServerHost.Raise("TelleRen-Riot:appsync", null, 1234);
        S.ServerHost.Raise("TelleRen-Riot:PlayerSpawned", player);
        Host.Run(10);
        Assert.Empty(Support.Sent(player, "StartScript"));

        S.ServerHost.Raise("TelleRen-Riot:appsync", null, 5678);
        S.ServerHost.Raise("TelleRen-Riot:PlayerSpawned", player);
        // Only the key ending in the synced 5678 gets StartScript's prop handle back in
        // DesyncReturn; the key ending in 5679 gets a different value.
        S.ServerHost.Raise("TelleRen-Riot:DesyncProtector", player, "abcd5678");
        S.ServerHost.Raise("TelleRen-Riot:DesyncProtector", player, "abcd5679");
        Host.Run(10);
        object prophandle = Assert.Single(Support.Sent(player, "StartScript"))[0];
        object[][] replies = Support.Sent(player, "DesyncReturn");
        Assert.Equal(prophandle, replies[0][0]);
        Assert.NotEqual(prophandle, replies[1][0]);
    }

    [Fact]
    public void Peds_are_created_killed_for_their_owner_and_cleared_with_their_player()
    {
        Host.Start(Support.Resource(string.Format(Permission, "true")), new[] { Support.ServerScript }, Support.None);
        // a sits at the origin, b at x 100 and c at y 100. Only a and b get riot.use, so c's
        // CreatePed is refused and three peds exist.
        S.Player a = S.ServerHost.Connect("a", 0, 0, 0), b = S.ServerHost.Connect("b", 100, 0, 0), c = S.ServerHost.Connect("c", 0, 100, 0);
        S.ServerHost.Allow(a, "riot.use");
        S.ServerHost.Allow(b, "riot.use");
        S.ServerHost.Raise("TelleRen-Riot:CreatePed", a, 123u, 1f, 0f, 0f);
        S.ServerHost.Raise("TelleRen-Riot:CreatePed", a, 123u, 2f, 0f, 0f);
        S.ServerHost.Raise("TelleRen-Riot:CreatePed", b, 123u, 99f, 0f, 0f);
        S.ServerHost.Raise("TelleRen-Riot:CreatePed", c, 123u, 0f, 99f, 0f);
        Host.Run(200);
        ServerMain main = S.ServerHost.Scripts.OfType<ServerMain>().Single();
        int[] created = Support.Sent(a, "PedCreated").Select(args => (int)args[0]).ToArray();
        // PedCreated to a carries the network ids of a's peds, in the order Peds holds them.
        Assert.Equal(main.Peds.Where(p => p.owner == a).Select(p => API.NetworkGetNetworkIdFromEntity(p.ped.Handle)), created);
        Assert.Equal(3, main.Peds.Count);
        Assert.Empty(Support.Sent(c, "PedCreated"));

        // b may not kill a's first ped; a may: a, whose character is closest to it, owns it and is told.
        S.ServerHost.Raise("TelleRen-Riot:KillPed", b, created[0]);
        Host.Run(10);
        Assert.Empty(Support.Sent(a, "KillPed"));
        S.ServerHost.Raise("TelleRen-Riot:KillPed", a, created[0]);
        Host.Run(10);
        Assert.Equal(created[0], Assert.Single(Support.Sent(a, "KillPed"))[0]);
        Assert.Equal(2, main.Peds.Count);

        // a's client is gone, so the server deletes a's last ped itself.
        int last = API.NetworkGetEntityFromNetworkId(created[1]);
        // Dropping a takes its remaining ped out of Peds and deletes the entity, while b's ped
        // stays. No further KillPed goes to a, and none goes to b.
        S.ServerHost.Drop(a, "quit");
        Host.Run(10);
        Assert.Equal(b, Assert.Single(main.Peds).owner);
        Assert.False(S.ServerHost.Entities.ContainsKey(last));
        Assert.Single(Support.Sent(a, "KillPed"));
        Assert.Empty(Support.Sent(b, "KillPed"));
    }
}
