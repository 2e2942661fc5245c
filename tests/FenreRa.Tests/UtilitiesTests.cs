extern alias client;
using System.Linq;
using System.Threading.Tasks;
using TelleRen.Utilities;
using Xunit;
using C = client::CitizenFX.Core;
using API = client::CitizenFX.Core.Native.API;

public class UtilitiesTests
{
    /// <summary>A client with Client created by the host and the local player at the origin.</summary>
    static Client.CommonFunctions Utils()
    {
        C.ClientHost.Start("utilities", ".");
        C.ClientHost.Load(typeof(Client).Assembly);
        C.ClientHost.AddPlayer(1, C.Vector3.Zero, true);
        return new Client.CommonFunctions();
    }

    static int Put(string kind, string model, float x, float y) => C.ClientHost.Spawn(kind, API.GetHashKey(model), new C.Vector3(x, y, 0)).Handle;
    static uint Hash(string name) => (uint)API.GetHashKey(name);

    [Fact]
    public void The_closest_entity_is_the_nearest_one_within_the_radius()
    {
        var utils = Utils();
        // near is 3 from the origin and far is 6. The second player's character at distance 1 is
        // never returned, so player peds are skipped.
        int near = Put("CPed", "a", 3, 0), far = Put("CPed", "b", 0, 6);
        C.ClientHost.AddPlayer(2, new C.Vector3(1, 0, 0));
        Assert.Equal(near, utils.GetClosestPed(10f));
        // Within a radius of 2 nothing qualifies, so -1 comes back.
        Assert.Equal(-1, utils.GetClosestPed(2f));
        // A first argument of 4 works as a lower bound: near at 3 falls below it, leaving far at
        // 6.
        Assert.Equal(far, utils.GetClosestPed(4f, 10f));
        // Once near is marked dead it is skipped, even with no lower bound.
        C.ClientHost.Entities[near].Dead = true;
        Assert.Equal(far, utils.GetClosestPed(0f, 10f));

        int bike = Put("CVehicle", "bati", 2, 0), car = Put("CVehicle", "adder", 5, 0);
        // Only bati gets class 8; adder has no entry and matches class 0 below.
        C.ClientHost.VehicleClasses[Hash("bati")] = 8;
        Assert.Equal(bike, utils.GetClosestVehicle(10f));
        // The string list excludes class 8, so the nearer bike is passed over.
        Assert.Equal(car, utils.GetClosestVehicle(10f, new[] { "8" }));
        Assert.Equal(car, utils.GetClosestVehicleByClass("0"));
        Assert.Equal(Hash("adder"), utils.GetVehicleModel(car));
        // With no objects the result is -1; the bin 4 away falls within the default radius.
        Assert.Equal(-1, utils.GetClosestObject());
        int bin = Put("CObject", "prop_bin", 0, -4);
        Assert.Equal(bin, utils.GetClosestObject());
    }

    [Fact]
    public void The_closest_player_is_the_nearest_visible_other_one()
    {
        var utils = Utils();
        C.Player hidden = C.ClientHost.AddPlayer(2, new C.Vector3(2, 0, 0)), seen = C.ClientHost.AddPlayer(3, new C.Vector3(0, 5.5f, 0));
        C.ClientHost.Entities[hidden.Character.Handle].Visible = false;
        // hidden, 2 away, is invisible and skipped; seen is 5.5 away, and its distance comes back
        // as 5.
        var closest = utils.GetClosestPlayer(new C.PlayerList());
        Assert.Equal(3, closest.Item1.Handle);
        Assert.Equal(5, closest.Item2);
        // No player counts until seen enters a vehicle.
        Assert.Null(utils.GetClosestPlayerInVehicle(new C.PlayerList()).Item1);
        C.ClientHost.Entities[seen.Character.Handle].Enter(Put("CVehicle", "adder", 0, 5));
        Assert.Equal(3, utils.GetClosestPlayerInVehicle(new C.PlayerList()).Item1.Handle);
    }

    [Fact]
    public void Nearby_lists_hold_what_is_within_the_radius_nearest_first()
    {
        var utils = Utils();
        int far = Put("CVehicle", "a", 8, 0), near = Put("CVehicle", "b", 0, 2);
        Put("CVehicle", "c", 20, 0);
        // c at 20 lies outside the radius of 10, and the rest come back nearest first.
        Assert.Equal(new[] { near, far }, utils.GetNearbyVehiclesByDistance(C.Vector3.Zero, 10));
        int other = C.ClientHost.AddPlayer(2, new C.Vector3(0, 4, 0)).Character.Handle;
        // Measured from (0,5), the other character at (0,4) is 1 away and the local one at the
        // origin is 5 away.
        Assert.Equal(new[] { other, API.PlayerPedId() }, utils.GetNearbyPlayersByDistance(new C.Vector3(0, 5, 0), 10));
    }

    [Fact]
    public void Numbers_are_clamped_padded_and_formatted()
    {
        var utils = new Client.CommonFunctions();
        Assert.Equal(10, utils.Clamp(12, 0, 10));
        Assert.Equal(0f, utils.Clamp(-1f, 0f, 10f));
        Assert.Equal(2.5, utils.Clamp(2.5, 0.0, 10.0));
        // PadNumber gives at least two decimals but keeps all three of 1.234. FormatTime turns
        // seconds into minutes and seconds, so 3600 becomes 60:00 with no hour part.
        Assert.Equal(new[] { "5.50", "12.00", "1.234" }, new[] { 5.5, 12, 1.234 }.Select(utils.PadNumber));
        Assert.Equal(new[] { "2:05", "0:59", "60:00" }, new[] { 125, 59, 3600 }.Select(utils.FormatTime));
    }

    [Fact]
    public void Headings_bearings_and_slip_angles_follow_the_positions()
    {
        var utils = Utils();
        // Bearings to the origin: a point at +y gives 180, one at +x gives 90 and one at -y gives
        // 0.
        Assert.Equal(new[] { 180f, 90f, 0f }, new[] { new C.Vector3(0, 10, 0), new C.Vector3(10, 0, 0), new C.Vector3(0, -10, 0) }
            .Select(a => utils.GetBearing(a, C.Vector3.Zero)));
        int me = API.PlayerPedId(), ped = Put("CPed", "p", 3, 4);
        utils.EntityFaceEntity(me, ped);
        // The ped at (3,4) is 5 away. Facing it gives 323.13, which is 360 minus atan(3/4) of
        // 36.87 degrees, and the true flag turns this 180 degrees to 143.13.
        Assert.Equal(323.13f, new C.Ped(me).Heading, 0.01f);
        utils.EntityFaceEntity(me, ped, true);
        Assert.Equal(143.13f, new C.Ped(me).Heading, 0.01f);
        // ped keeps a heading within 90 degrees of me and turns around from one behind.
        utils.EntityFaceEntity(new C.Ped(me), new C.Ped(ped), 160f);
        Assert.Equal(160f, new C.Ped(ped).Heading);
        utils.EntityFaceEntity(new C.Ped(me), new C.Ped(ped), 300f);
        Assert.Equal(480f, new C.Ped(ped).Heading);
        // With heading 143.13 the vector points away from the ped: (-3,-4)/5 times 2 gives
        // (-1.2,-1.6).
        var forward = utils.Fwv(me);
        Assert.Equal(-1.2f, forward.x, 0.01f);
        Assert.Equal(-1.6f, forward.y, 0.01f);

        C.EntityData car = C.ClientHost.Spawn("CVehicle", 1, C.Vector3.Zero);
        var vehicle = new C.Vehicle(car.Handle);
        car.Velocity = new C.Vector3(0, 10, 0);
        // A velocity straight along y yields null. (-5,5) yields one pair, 22.5 with the speed
        // 7.07, and (0.5,0.5) yields null again.
        Assert.Null(utils.GetAngle(vehicle));
        car.Velocity = new C.Vector3(-5, 5, 0);
        var slip = Assert.Single(utils.GetAngle(vehicle));
        Assert.Equal(22.5f, slip.Key, 0.01f);
        Assert.Equal(7.07f, slip.Value, 0.01f);
        car.Velocity = new C.Vector3(0.5f, 0.5f, 0);
        Assert.Null(utils.GetAngle(vehicle));
    }

    [Fact]
    public async Task A_clone_stands_at_the_position_asked()
    {
        var utils = Utils();
        int ped = Put("CPed", "a_m_y_skater_01", 5, 5);
        // The model is requested and the host run so it has streamed in before ClonePed is
        // awaited.
        API.RequestModel(Hash("a_m_y_skater_01"));
        C.ClientHost.Run(10);
        int clone = await utils.ClonePed(ped, new C.Vector3(1, 2, 3));
        Assert.Equal(new C.Vector3(1, 2, 3), API.GetEntityCoords(clone, false));
    }

    [Fact]
    public void Loaders_return_once_the_asset_streams_in_and_still_return_on_time_out()
    {
        var utils = Utils();
        // Hashes in Missing never stream in, so loads of them can end only by timing out.
        C.ClientHost.Missing.UnionWith(new[] { Hash("missing_model"), Hash("missing_dict") });
        Task<uint> loaded = null, missing = null;
        Task anim = null, fx = null;
        C.ClientHost.Input(() =>
        {
            loaded = utils.LoadModel("a_m_y_skater_01");
            missing = utils.LoadModel("missing_model");
            anim = utils.LoadAnim("missing_dict");
            fx = utils.LoadPFX("core");
        });
        C.ClientHost.Run(200);
        // After 200 ms the model and particle loads are done, while the missing model still waits.
        Assert.True(loaded.IsCompleted && fx.IsCompleted);
        Assert.True(API.HasModelLoaded(loaded.Result));
        Assert.False(missing.IsCompleted);
        C.ClientHost.Run(3000);
        // By 3200 ms the model load has given up and returns the hash it asked for. The animation
        // load waits longer and ends by 10200 ms.
        Assert.Equal(Hash("missing_model"), missing.Result);
        Assert.False(anim.IsCompleted);
        C.ClientHost.Run(7000);
        Assert.True(anim.IsCompleted);
        // Each timeout writes one log line, the model's first.
        Assert.Equal(new[] { "Model load timed out: missing_model", "Animation load timed out: missing_dict" }, C.ClientHost.Log);
    }

    [Fact]
    public void Ox_target_options_are_mapped_and_their_select_is_wired_back()
    {
        var utils = Utils();
        OtherResource ox = OtherResource.Start("ox_target");
        int picked = 0;
        var open = new Client.CommonFunctions.OxTargetOption { Name = "open", Label = "Open", Distance = 2f, OnSelect = data => picked = utils.GetEntityFromTargetData(data) };
        var never = new Client.CommonFunctions.OxTargetOption { Name = "never", OnSelect = data => picked = -1, CanInteract = data => false };
        C.ClientHost.Input(() =>
        {
            utils.OxTarget_GlobalVehicle(open);
            utils.OxTarget_Entity(12, never);
        });
        C.ClientHost.Run(10);
        // Each option becomes an ox_target option holding name, label, distance and an event named
        // after the option. OnSelect and CanInteract are not passed as keys.
        Assert.Equal(("GlobalVehicle", "bdutils:ox:open:select"), (ox.Options[0].Target, ox.Options[0].Option["event"]));
        Assert.Equal(new[] { "name", "label", "distance", "event" }, ox.Options[0].Option.Keys);
        Assert.Equal(new object[] { "addGlobalVehicle", "addEntity", 12 }, new[] { ox.Calls[0].Name, ox.Calls[1].Name, ox.Calls[1].Args[0] });

        ox.Select("open", 1234);
        ox.Select("never", 7);
        C.ClientHost.Run(10);
        // Selecting open on entity 1234 runs its OnSelect with that entity. never's CanInteract
        // returns false, so its OnSelect would set -1 but does not run.
        Assert.Equal(1234, picked);

        C.ClientHost.Input(() => utils.OxTarget_GlobalVehicle(open, remove: true));
        C.ClientHost.Run(200);
        // Removal calls removeGlobalVehicle with the option name, leaving only the option on
        // entity 12.
        Assert.Equal(("removeGlobalVehicle", "open"), (ox.Calls.Last().Name, ox.Calls.Last().Args[0]));
        Assert.Equal(12, Assert.Single(ox.Options).Target);

        // An update replaces the option on a model or an entity, and a remove takes it away.
        C.ClientHost.Input(() =>
        {
            utils.OxTarget_Model("adder", open);
            utils.OxTarget_LocalEntity(34, open);
        });
        C.ClientHost.Run(10);
        C.ClientHost.Input(() =>
        {
            utils.OxTarget_Model("adder", open, update: true);
            utils.OxTarget_Entity(12, never, update: true);
            utils.OxTarget_LocalEntity(34, open, remove: true);
        });
        C.ClientHost.Run(200);
        // Afterwards adder and 12 each hold one option and 34 holds none.
        Assert.Equal(new object[] { "adder", 12 }, ox.Options.Select(o => o.Target));
    }

    [Fact]
    public void Notify_goes_to_TelleRen_Notify_else_pNotify_else_the_game_feed()
    {
        var utils = Utils();
        utils.Notify("one", "info");
        // With neither notify resource running, the game feed natives are called.
        Assert.Equal(new[] { "SetNotificationTextEntry", "AddTextComponentString", "DrawNotification" }, C.ClientHost.Calls.Select(c => c.Name));
        OtherResource pNotify = OtherResource.Start("pNotify");
        utils.Notify("two", "info");
        Assert.Equal("SendNotification", Assert.Single(pNotify.Calls).Name);
        OtherResource notify = OtherResource.Start("TelleRen-Notify");
        utils.Notify("three", "error");
        // Once TelleRen-Notify runs it takes precedence: pNotify gets no second call and no new
        // natives are made.
        Assert.Equal("bdNotify", Assert.Single(notify.Calls).Name);
        Assert.Single(pNotify.Calls);
        Assert.Equal(3, C.ClientHost.Calls.Count);
    }

    [Fact]
    public void Rays_hit_the_first_entity_in_their_way()
    {
        var utils = Utils();
        int ped = Put("CPed", "p", 0, 4);
        Put("CPed", "q", 0, 7);
        // ped stands at y 4, so a range of 3 hits nothing and returns 0. At 10 the ray returns
        // ped, not q behind it at 7.
        Assert.Equal(0, utils.GetEntityInFrontOfYou(3f));
        Assert.Equal(ped, utils.GetEntityInFrontOfYou(10f));
        C.ClientHost.CameraCoord = new C.Vector3(0, -5, 0);
        Client.Objects.RayCastObj ray = utils.RayCastGameplayCamera(20f);
        Assert.True(ray.hit);
        // From a camera at (0,-5), the ray first meets the local player's own character at the
        // origin.
        Assert.Equal(API.PlayerPedId(), ray.entity);
    }
}
