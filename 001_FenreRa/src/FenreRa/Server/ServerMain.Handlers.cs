/*
 * Decides at resource start whether the script may run, then creates and removes peds for clients.
 * ResourceStart passes the configured productId to licensing.Instance.Validate and raises either
 * TelleRen-Riot:appsync, with a number parsed from DesyncKey, or TelleRen-Riot:Desync. appsync
 * sets the shared synchronized flag and prophandle, and OnPlayerSpawned sends nothing to a client
 * until that flag is set. SpawnPed adds each ped it creates to the shared Peds list together with
 * its requester, and KillPed and KillPeds remove entries from that list and have the peds deleted.
 */
using System;
using System.Collections.Generic;
using Config.Reader;
using CitizenFX.Core;
using CitizenFX.Core.Native;
using TelleRen;

namespace FenreRa.Server
{
    public partial class ServerMain : BaseScript
    {
        /// <summary>
        /// Pairs a created ped with the player who asked for it, so that KillPed and KillPeds match
        /// entries on both.
        /// </summary>
        public class pedCreated
        {
            public Player owner { get; set; }
            public Ped ped { get; set; }
        }
        /// <summary>
        /// Nothing happens for negative r; when the GenUtil.Sync of r equals the Sync of the
        /// configured DesyncKey, the script is marked synchronized and that synced value becomes
        /// prophandle.
        /// </summary>
        private void appsync(int r)
        {
            if (r > -1)
            {
                string synced = GenUtil.Sync(r.ToString(), prophash);
                string tmp = GenUtil.Sync(GenUtil.ParseVal(config.GetStringValue("settings", "DesyncKey", "1234567890")), prophash);
                if (synced == tmp)
                {
                    synchronized = true;
                    prophandle = GenUtil.Sync(r.ToString(), prophash);
                }
            }
        }
        /// <summary>
        /// Checks the licence when this resource starts: a valid one synchronizes the script,
        /// a refused one desyncs it.
        /// </summary>
        private async void ResourceStart(string resourceName)
        {
            // Start events arrive for every resource, so only this resource's own start runs the
            // check.
            if (resourceName != API.GetCurrentResourceName())
            {
                return;
            }
            // A missing or non-numeric productId leaves productId at 0, and 0 is what Validate
            // receives.
            int.TryParse(config.GetStringValue("licensing", "productId", "0"), out int productId);
            if (await licensing.Instance.Validate(productId))
            {
                // If the parsed DesyncKey is not an integer, r stays 0, which still passes
                // appsync's r > -1 test.
                int.TryParse(GenUtil.ParseVal(config.GetStringValue("settings", "DesyncKey", "1234567890")), out int r);
                TriggerEvent("TelleRen-Riot:appsync", r);
            }
            else
            {
                TriggerEvent("TelleRen-Riot:Desync");
            }
        }
        private void OnPlayerSpawned([FromSource] Player source)
        {
            if (synchronized)
            {
                bool hasPerm = false;
                if (config.GetBoolValue("settings", "requirePermission", false))
                {
                    string permission = config.GetStringValue("settings", "permissionRequired", "command");
                    hasPerm = API.IsPlayerAceAllowed(source.Handle, permission);
                }
                else
                {
                    hasPerm = true;
                }
                // The client receives prophandle and the permission flag; with requirePermission
                // off, every player gets true.
                source.TriggerEvent("TelleRen-Riot:StartScript", prophandle, hasPerm);
            }
        }
        /// <summary>
        /// The permission rule of OnPlayerSpawned, checked again by the server for the peds a
        /// client asks it to create or kill.
        /// </summary>
        private bool HasPermission(Player source)
        {
            return !config.GetBoolValue("settings", "requirePermission", false) || API.IsPlayerAceAllowed(source.Handle, config.GetStringValue("settings", "permissionRequired", "command"));
        }
        private void DesyncProtector([FromSource] Player source, string key)
        {
            // Replies only to the caller, with the key run through the same ParseVal and Sync
            // steps as in appsync.
            string tmp = GenUtil.Sync(GenUtil.ParseVal(key), prophash);
            source.TriggerEvent("TelleRen-Riot:DesyncReturn", tmp);

        }

        private async void Desync()
        {
            // Logs what GenUtil.Desync returns for the fixed string and prophash, then tells all
            // clients to desync.
            Debug.WriteLine(GenUtil.Desync("iKhFL7KOh3IpJSsS9MWLJoXTFZQyYGPyNidAX4VqL28/CwtcMgvg0tlJA8Imgycj6T6Y5qvRdujdbubo9/J8rP/yvdqK8NXM", prophash));
            BaseScript.TriggerClientEvent("TelleRen-Riot:Desync");
            GenUtil.DesyncFix(API.GetCurrentResourceName());
        }

        private async void SpawnPed([FromSource] Player source, uint model, float X, float Y, float Z)
        {
            if (!HasPermission(source))
            {
                return;
            }
            // Next's upper bound is exclusive, so the heading is a whole number from 0 to 359.
            Random rd = new Random();
            int heading = rd.Next(0, 360);
            int pedHandle = API.CreatePed(0, model, X, Y, Z, heading, true, true);
            await Delay(100);
            Ped p = new Ped(pedHandle);
            pedCreated cp = new pedCreated();
            cp.owner = source;
            cp.ped = p;
            Peds.Add(cp);
            // The requester gets the network id, and that id is what it sends back to KillPed.
            source.TriggerEvent("TelleRen-Riot:PedCreated", API.NetworkGetNetworkIdFromEntity(cp.ped.Handle));
        }
        private void KillPed([FromSource] Player source, int PedNetId)
        {
            int pedHandle = API.NetworkGetEntityFromNetworkId(PedNetId);
            Ped ped = new Ped(pedHandle);
            // The network owner is read before the checks, because a ped without one is deleted
            // here rather than by a client.
            Player owner = ped.Owner;
            // Only a ped that the caller had the server create, and only with the permission.
            pedCreated cp = Peds.Find(ps => ps.ped == ped && ps.owner == source);
            if (cp == null || !HasPermission(source)) { return; }
            Peds.Remove(cp);
            // A ped with no network owner has no client to delete it, so the server does.
            if (owner == null) { API.DeleteEntity(pedHandle); return; }
            owner.TriggerEvent("TelleRen-Riot:KillPed", API.NetworkGetNetworkIdFromEntity(ped.Handle));
        }
        private void KillPeds(Player source)
        {
            List<pedCreated> toRemove = new List<pedCreated>();
            // Matches are collected in toRemove, because removing from Peds inside this foreach
            // would throw.
            foreach (pedCreated ps in Peds)
            {
                try
                {
                    if (ps.owner == source)
                    {
                        Player owner = ps.ped.Owner;
                        // The leaving player's client gets no more events, and a ped with no
                        // network owner has no client at all: the server deletes those peds itself.
                        if (owner == null || owner == source)
                        {
                            API.DeleteEntity(ps.ped.Handle);
                        }
                        else
                        {
                            owner.TriggerEvent("TelleRen-Riot:KillPed", API.NetworkGetNetworkIdFromEntity(ps.ped.Handle));
                        }
                        toRemove.Add(ps);
                    }
                }
                catch { }
            }
            foreach (pedCreated ps in toRemove)
            {
                // Removes the first entry whose ped equals the one handled.
                Peds.Remove(Peds.Find(p => p.ped == ps.ped));
            }
            toRemove.Clear();
        }
    }
}
