/*
 * Drives the client script end to end: each test starts the resource on both sides with the test's
 * server and client scripts, connects one player, and works the riot menu through the riot command
 * and queued item picks. It then checks the client's entities, log, events and registered
 * commands. Spawned, Riot and Pick go in that order: Spawned resets the host and the menu list,
 * Riot opens the one menu, and Pick selects an item of it. Time passes only through Host.Run, so
 * each step runs frames to let the queued events and Delays finish.
 */
extern alias server;
extern alias client;
using System;
using System.Linq;
using MenuAPI;
using Xunit;
using C = client::CitizenFX.Core;
using S = server::CitizenFX.Core;
using API = client::CitizenFX.Core.Native.API;

public class ClientTests
{
    /// <summary>
    /// A crowd weapon whose hash is not in this list counts as melee in the weapon theory.
    /// </summary>
    static readonly uint[] Firearms = new[] { "weapon_pistol", "weapon_pistol_mk2", "weapon_revolver", "weapon_snspistol", "weapon_pumpshotgun" }
        .Select(w => (uint)API.GetHashKey(w)).ToArray();

    /// <summary>Server and client joined, the server synchronized as ResourceStart does behind a
    /// valid licence, and the player spawned.</summary>
    static void Spawned(string folder, bool granted = false)
    {
        // Menus is static and Host.Start does not clear it, so a menu left by an earlier test
        // would make every Menus.Single() throw.
        MenuController.Menus.Clear();
        Host.Start(folder, new[] { Support.ServerScript }, new[] { Support.ClientScript });
        S.Player player = Host.Connect("p", 0, 0, 0);
        if (granted)
            S.ServerHost.Allow(player, "riot.use");
        S.ServerHost.Raise("TelleRen-Riot:appsync", null, 5678);
        // 1500 ms runs 150 frames on each side (FrameTime is 10), letting the handshake events
        // pass between the sides.
        Host.Run(1500);
    }

    static Menu Riot()
    {
        C.ClientHost.RunCommand("riot");
        // One 10 ms frame, so that work the command queued for the next frame runs before the menu
        // is read.
        Host.Run(10);
        return MenuController.Menus.Single();
    }

    static void Pick(string text)
    {
        Menu menu = MenuController.Menus.Single();
        // The pick is queued as input and runs inside the next frame; text matching no item gives
        // index -1, which SelectItem ignores.
        C.ClientHost.Input(() => menu.SelectItem(menu.GetMenuItems().FindIndex(item => item.Text == text)));
        Host.Run(2000);
    }

    static MenuItem Item(string text) => MenuController.Menus.Single().GetMenuItems().Single(item => item.Text == text);
    /// <summary>
    /// Dead peds are not filtered out, so peds marked Dead still count.
    /// </summary>
    static C.EntityData[] Crowd() => C.ClientHost.Entities.Values.Where(e => e.Kind == "CPed" && !e.IsPlayer).ToArray();
    static C.EntityData Me => C.ClientHost.Entities[API.PlayerPedId()];
    static uint Hash(string name) => (uint)API.GetHashKey(name);

    /// <summary>
    /// The message's type is not known here, so its args property is read by reflection; element 1
    /// holds the text.
    /// </summary>
    static string[] Chat() => C.ClientHost.Events.Where(e => e.Name == "chat:addMessage")
        .Select(e => ((string[])e.Args[0].GetType().GetProperty("args").GetValue(e.Args[0]))[1]).ToArray();

    [Fact]
    public void A_matching_handshake_starts_the_riot_command_suggestion_and_menu()
    {
        Spawned(Support.Shipped);
        Assert.Contains(C.ClientHost.Events, e => e.Target == "server" && e.Name == "TelleRen-Riot:PlayerSpawned");
        Assert.Contains(C.ClientHost.Events, e => e.Name == "TelleRen-Riot:DesyncProtector" && (string)e.Args[0] == "1234567890");
        Assert.Equal(new[] { "Riot permissions granted.", "Started" }, C.ClientHost.Log);
        Assert.Contains(C.ClientHost.Events, e => e.Name == "chat:addSuggestion" && (string)e.Args[0] == "/riot");
        Menu menu = Riot();
        Assert.True(menu.Visible);
        Assert.Equal(new[] { "Friend Toggle", "Melee", "Firefight", "Both", "Stop" }, menu.GetMenuItems().Select(i => i.Text));
    }

    [Fact]
    public void A_key_that_does_not_match_leaves_the_riot_off()
    {
        // No server script is loaded, so the test raises the handshake events itself as the server
        // would.
        Host.Start(Support.Shipped, Support.None, new[] { Support.ClientScript });
        Host.Connect("p", 0, 0, 0);
        C.ClientHost.Raise("TelleRen-Riot:StartScript", "the server's handle", true);
        Host.Run(50);
        // This string differs from the one sent with StartScript, so the client logs Not started
        // and registers no command.
        C.ClientHost.Raise("TelleRen-Riot:DesyncReturn", "another handle");
        Host.Run(50);
        Assert.Equal(new[] { "Not started" }, C.ClientHost.Log);
        Assert.Empty(C.ClientHost.Commands);
    }

    [Fact]
    public void Without_the_permission_no_command_is_registered()
    {
        // These settings require riot.use, which Spawned grants only when granted is true.
        Spawned(Support.Resource("[settings]\nDesyncKey = 1234567890\nrequirePermission = true\npermissionRequired = riot.use\n"));
        Assert.Equal(new[] { "Started" }, C.ClientHost.Log);
        Assert.Empty(C.ClientHost.Commands);
    }

    [Fact]
    public void Friend_Toggle_switches_the_players_group_and_its_label()
    {
        Spawned(Support.Shipped);
        Riot();
        Assert.Equal("Set Yourself as Friend", Item("Friend Toggle").Description);
        Pick("Friend Toggle");
        Assert.Equal(Hash("WILD_ANIMAL"), Me.Group);
        Assert.Equal("Set Yourself as Enemy", Item("Friend Toggle").Description);
        Pick("Friend Toggle");
        Assert.Equal(Hash("PLAYER"), Me.Group);
    }

    [Fact]
    public void A_riot_spawns_a_hostile_crowd_allows_no_second_one_and_Stop_clears_it()
    {
        Spawned(Support.Shipped);
        // Stop stays disabled while no riot runs.
        Assert.False(Riot().GetMenuItems().Single(i => i.Text == "Stop").Enabled);
        Pick("Melee");
        C.EntityData[] crowd = Crowd();
        Assert.InRange(crowd.Length, 25, 99);
        Assert.False(MenuController.Menus.Single().Visible);
        Assert.All(crowd, p => Assert.Equal(Hash("WILD_ANIMAL"), p.Group));
        // With the player at the origin, every ped lies between 1 and 29 m from it along X.
        Assert.All(crowd, p => Assert.InRange(Math.Abs(p.X), 1, 29));
        Assert.Equal(5, C.ClientHost.Relationships[(Hash("WILD_ANIMAL"), Hash("PLAYER"))]);

        Riot();
        Pick("Firefight");
        Assert.Equal(new[] { "You already have a riot in progress" }, Chat());
        Assert.Equal(crowd.Length, Crowd().Length);

        Riot();
        Pick("Stop");
        Assert.Empty(Crowd());
    }

    [Fact]
    public void Peds_that_land_in_water_are_deleted()
    {
        Spawned(Support.Shipped);
        // Any X above 0 counts as water, so only peds on the negative side may remain.
        C.ClientHost.Water = (x, y) => x > 0;
        Riot();
        Pick("Both");
        Assert.NotEmpty(Crowd());
        Assert.All(Crowd(), p => Assert.True(p.X < 0));
    }

    [Fact]
    public void The_watcher_ends_a_riot_whose_peds_are_dead()
    {
        Spawned(Support.Shipped);
        Riot();
        Pick("Melee");
        int first = Crowd().Length;
        foreach (C.EntityData ped in Crowd())
            ped.Dead = true;
        Host.Run(20);
        Riot();
        Pick("Melee");
        Assert.Empty(Chat());
        Assert.True(Crowd().Length > first);
    }

    [Theory]
    [InlineData("Melee", true, false)]
    [InlineData("Firefight", false, true)]
    [InlineData("Both", true, true)]
    public void Each_riot_arms_its_crowd_from_the_matching_weapon_kind(string item, bool melee, bool firearms)
    {
        Spawned(Support.Shipped);
        // The fixed seed gives the script the same random picks on every run.
        C.ClientHost.Random = new Random(1);
        Riot();
        Pick(item);
        uint[] weapons = Crowd().SelectMany(p => p.Weapons).ToArray();
        Assert.Equal(melee, weapons.Any(w => !Firearms.Contains(w)));
        Assert.Equal(firearms, weapons.Any(w => Firearms.Contains(w)));
    }
}
