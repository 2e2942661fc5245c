// The utilities library's short example (the README's `-- example`): it creates Client on the
// client-side stand-in, puts a few peds and vehicles into it and prints what some of the
// library's functions compute from them.
extern alias client;
using System;
using TelleRen.Utilities;
using C = client::CitizenFX.Core;

/// <summary>
/// Places the player at the origin, a skater at (3, 4, 0) and so 5 m away, a hiker and two
/// vehicles, then prints what the utility functions return for them.
/// </summary>
static class Example
{
    public static void Run()
    {
        C.ClientHost.Start("example", ".");
        C.ClientHost.Load(typeof(Client).Assembly);
        int me = C.ClientHost.AddPlayer(1, new C.Vector3(0, 0, 0), true).Character.Handle;
        int skater = C.ClientHost.Spawn("CPed", C.Native.API.GetHashKey("a_m_y_skater_01"), new C.Vector3(3, 4, 0)).Handle;
        C.ClientHost.Spawn("CPed", C.Native.API.GetHashKey("a_f_y_hiker_01"), new C.Vector3(0, 8, 0));
        int adder = C.ClientHost.Spawn("CVehicle", C.Native.API.GetHashKey("adder"), new C.Vector3(-6, 0, 0)).Handle;
        C.ClientHost.Spawn("CVehicle", C.Native.API.GetHashKey("bati"), new C.Vector3(2, -2, 0));
        var utils = new Client.CommonFunctions();

        Console.WriteLine($"closest ped: {utils.GetClosestPed(10f)} (the skater is {skater})");
        Console.WriteLine($"closest vehicle within 3: {utils.GetClosestVehicle(3f)}, within 10: {utils.GetClosestVehicle(10f)} (the adder is {adder})");
        Console.WriteLine("vehicles within 10, nearest first: " + string.Join(", ", utils.GetNearbyVehiclesByDistance(C.Vector3.Zero, 10)));
        Console.WriteLine($"distance to the skater: {utils.GetDistanceBetweenEntities(me, skater)}");
        Console.WriteLine($"entity 5 m ahead: {utils.GetEntityInFrontOfYou(5f)}, 10 m ahead: {utils.GetEntityInFrontOfYou(10f)}");
        utils.EntityFaceEntity(me, skater);
        Console.WriteLine($"heading after facing the skater: {new C.Ped(me).Heading:0.#}");
        Console.WriteLine($"FormatTime(125) {utils.FormatTime(125)}, PadNumber(5.5) {utils.PadNumber(5.5)}, Clamp(12, 0, 10) {utils.Clamp(12, 0, 10)}");
        utils.Notify("Hello from the utilities", "info");
        Console.WriteLine("notify without a notify resource: " + string.Join(" ", C.ClientHost.Calls.ConvertAll(c => c.Name)));
    }
}
