using TelleRen;
using System;
using System.Collections.Generic;
using Config.Reader;
using CitizenFX.Core.Native;
using static CitizenFX.Core.Native.API;
using Newtonsoft.Json;


namespace FenreRa.Server
{
    /// <summary>
    /// Master File
    /// </summary>
    public partial class ServerMain : CitizenFX.Core.BaseScript
    {
        /// <summary>
        /// Configurative File (See the other file called settings.ini)
        /// </summary>
        private iniconfig config = new iniconfig("TelleRen-Riot", "settings.ini");

        /// <summary>
        /// Starts false, so nothing counts as synchronized until an appsync event arrives.
        /// </summary>
        private bool synchronized = false;

        /// <summary>
        /// Public and shared by the spawn, kill and drop handlers.
        /// </summary>
        public List<pedCreated> Peds = new List<pedCreated>();
        /// <summary>
        /// Computed once when the script instance is constructed and kept for the life of the
        /// resource.
        /// </summary>
        private string prophash = GenUtil.AlphaNumeric("2ds4bu1s");
        /// <summary>
        /// Holds the text "none" until a handle is assigned, so it is never null.
        /// </summary>
        private string prophandle = "none";

        /// <summary>
        /// Every handler is registered here, so each event name must match exactly the name clients
        /// trigger, including the TelleRen-Riot: prefix.
        /// </summary>
        public ServerMain()
        {
            // registers the appsync handler
            EventHandlers["TelleRen-Riot:appsync"] += new Action<int>(appsync);
            // registers the spawn handler
            EventHandlers["TelleRen-Riot:PlayerSpawned"] += new Action<CitizenFX.Core.Player>(OnPlayerSpawned);        
            // registers the DesyncProtector handler
            EventHandlers["TelleRen-Riot:DesyncProtector"] += new Action<CitizenFX.Core.Player, string>(DesyncProtector);       
            // registers the desync handler
            EventHandlers["TelleRen-Riot:Desync"] += new Action(Desync);
            // registers the ResourceStart handler
            EventHandlers["onResourceStart"] += new Action<string>(ResourceStart);
            // sets event handler for KillPed
            EventHandlers["TelleRen-Riot:KillPed"] += new Action<CitizenFX.Core.Player, int>(KillPed);
            // registers the SpawnPed handler
            EventHandlers["TelleRen-Riot:CreatePed"] += new Action<CitizenFX.Core.Player, uint, float, float, float>(SpawnPed);
            // triggers once player had left the server
            EventHandlers["playerDropped"] += new Action<CitizenFX.Core.Player, string>(OnPlayerDropped);       
        }
        /// <summary>
        /// Function Tasks once the player had left the server
        /// </summary>
        /// <param name="player"></param>
        /// <param name="reason"></param>
        private void OnPlayerDropped([CitizenFX.Core.FromSource] CitizenFX.Core.Player player, string reason)
        {
            // Removes the spawned characters of the player who is leaving, so none are left behind
            // once their owner is gone.
            KillPeds(player);
        }
    }
}
