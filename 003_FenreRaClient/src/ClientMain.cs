/*
 * Runs on a game client, where it spawns waves of hostile pedestrians around the player and
 * controls them through a "/riot" menu. The constructor hooks three named events and a one-shot
 * tick that tells the server the player has spawned. StartScript sends the configured DesyncKey to
 * the server, waits for DesyncReturn to store the reply, and calls StartRiot only when the event's
 * handle matches that reply. StartRiot fills the model and weapon pools, registers the command and
 * wires the menu. The Melee, Firefight and Both menu items call Riot, which spawns peds through
 * SpawnPed into MyPeds and starts RiotTick. RiotTick ends the riot once none of those peds is
 * alive, while the Stop item kills and deletes them through ClearAll and KillPed.
 */
using CitizenFX.Core.Native;
using MenuAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CitizenFX.Core;
using Config.Reader;

namespace FenreRa.Client
{
    /// <summary>
    /// Holds all riot state in instance fields (flags, model pools, spawned peds), so every handler
    /// below reads and writes the same fields on the one script instance.
    /// </summary>
    public class ClientMain : BaseScript
    {
        /// <summary>
        /// A single menu instance reused for the life of the script: CreateMenu empties and refills
        /// it on every open, so the item texts always reflect the current isFriend and isRioting
        /// values.
        /// </summary>
        Menu menu = new Menu("Riot", "Riot Settings");

        /// <summary>
        /// Copied from the StartScript event argument. StartRiot does nothing unless it is true.
        /// </summary>
        bool hasPerms = false;
        /// <summary>
        /// Set at the end of StartRiot so that its setup runs at most once: a second run would
        /// append every model and weapon to the pools again and attach a second OnItemSelect
        /// handler, making each menu click act twice.
        /// </summary>
        bool hasStarted = false;

        /// <summary>
        /// When true, the player's ped is in the WILD_ANIMAL relationship group, the same group
        /// SpawnPed puts rioters in. The relationships set toward the PLAYER group then no longer
        /// apply to the player.
        /// </summary>
        bool isFriend = false;
        /// <summary>
        /// True from the moment a riot is chosen in the menu until Stop is picked or RiotTick finds
        /// no living spawned ped. The three start items refuse to start a second riot while it is
        /// set.
        /// </summary>
        bool isRioting = false;

        /// <summary>
        /// Wires the server-facing events and schedules the one-shot spawn notification. Nothing
        /// here loads models or registers commands; that waits for StartScript and StartRiot.
        /// </summary>
        public ClientMain()
        {
            // The handler receives a handle string and a permission flag. StartScript compares the
            // handle with the DesyncKey reply before it trusts the flag.
            EventHandlers["TelleRen-Riot:StartScript"] += new Action<string, bool>(StartScript);
            // The reply to the DesyncProtector request sent in StartScript. Its value ends
            // StartScript's wait loop.
            EventHandlers["TelleRen-Riot:DesyncReturn"] += new Action<string>(DesyncReturn);
            EventHandlers["TelleRen-Riot:Desync"] += new Action(Desync);
            // Runs OnPlayerSpawned on the next ticks until it unhooks itself, so the server is
            // notified once per script start.
            Tick += OnPlayerSpawned;
        }


        /// <summary>
        /// One entry in the spawn pool. Riot reads only model; type and subtype are labels, and
        /// subtype is filled only by LoadAnimals.
        /// </summary>
        public class _ped
        {
            public string model { get; set; }
            public string type { get; set; }
            public string subtype { get; set; }
        }

        /// <summary>
        /// One entry in the weapon table. Riot selects entries by comparing type with the exact
        /// strings "firearm" and "melee".
        /// </summary>
        public class _weapon
        {
            public string model { get; set; }
            public string type { get; set; }
        }

        /// <summary>
        /// The subset of _weapons allowed in the current riot. Riot rebuilds it on each call, and
        /// SpawnPed draws from it. If it is empty, SpawnPed's index draw would fail.
        /// </summary>
        List<_weapon> _riotweapons = new List<_weapon>();
        /// <summary>
        /// Pool that Riot picks models from uniformly and without checking type, so anything added
        /// here, including the animal entries from LoadAnimals, becomes a possible rioter. If the
        /// pool is empty, r.Next(0, 0) returns 0 and indexing entry 0 throws.
        /// </summary>
        List<_ped> _peds = new List<_ped>();
        /// <summary>
        /// Full weapon table from LoadWeapons: 17 melee entries followed by 5 firearm entries.
        /// </summary>
        List<_weapon> _weapons = new List<_weapon>();

        public enum Disposition
        {
            friendly,
            aggressvie,
            fleeing,
            random,
            following
        }

        /// <summary>
        /// Wrappers for every ped SpawnPed kept (peds spawned in water are left out). Entries are
        /// removed only by ClearAll, so dead peds from a riot that ended by itself stay listed
        /// until the next Stop.
        /// </summary>
        List<Ped> MyPeds = new List<Ped>();

        TelleRen.Utilities.Client.CommonFunctions utils = new TelleRen.Utilities.Client.CommonFunctions();
        /// <summary>
        /// StartScript reads the DesyncKey value from the settings section of this ini file.
        /// </summary>
        iniconfig config = new iniconfig("TelleRen-Riot", "settings.ini");


        /// <summary>
        /// Stores the server's answer. StartScript polls DesyncKey and resumes once this handler
        /// has set it to something other than the reset value.
        /// </summary>
        private void DesyncReturn(string s)
        {
            DesyncKey = s;
        }

        /// <summary>
        /// Compared with the handle passed to StartScript. StartScript resets it before each
        /// request so that an earlier reply cannot satisfy a new wait.
        /// </summary>
        string DesyncKey = "";

        /// <summary>
        /// Set on both the matching and the mismatching path, so StartScript acts only on the first
        /// event it receives. A failed match cannot be retried without restarting the script.
        /// </summary>
        bool isStarted = false;
        /// <summary>
        /// Performs the start handshake. It sends the local key, suspends until the reply arrives,
        /// and enables the riot features only if the reply equals prophandle. Because this is async
        /// void, the event handler returns at the first await, and any exception after that is not
        /// seen by the caller.
        /// </summary>
        private async void StartScript(string prophandle, bool hasPermissions)
        {
            if (!isStarted)
            {
                DesyncKey = "";
                // The third argument is the fallback used when the ini file has no DesyncKey entry
                // under settings.
                TriggerServerEvent("TelleRen-Riot:DesyncProtector", config.GetStringValue("settings", "DesyncKey", "111111111111"));
                // Waits with no timeout: if the reply never arrives, or arrives equal to the reset
                // value, this loop keeps running and the script never starts.
                while (DesyncKey == "")
                {
                    await Delay(1);
                }
                // A mismatch leaves hasPerms false and skips StartRiot, so neither the /riot
                // command nor the menu is registered.
                if (prophandle != DesyncKey)
                {
                    isStarted = true;
                    Debug.WriteLine("Not started");
                    return;
                }
                // Recorded before StartRiot because StartRiot checks hasPerms first. A client with
                // a matching handle but no permission ends here with nothing registered.
                hasPerms = hasPermissions;
                StartRiot();
                isStarted = true;
                Debug.WriteLine("Started");
            }
        }


        /// <summary>
        /// Tick handler that runs its body once. It waits 1.2 seconds, reports to the server, then
        /// removes itself so later ticks do not send the event again.
        /// </summary>
        private async Task OnPlayerSpawned()
        {
            await Delay(1200);
            TriggerServerEvent("TelleRen-Riot:PlayerSpawned");
            Tick -= OnPlayerSpawned;
        }


        bool desynced = false;
        private void Desync()
        {
            desynced = true;
        }

        /// <summary>
        /// One-time setup for a permitted client: it loads both pools, registers the /riot command
        /// and its chat suggestion, configures the menu controller, and attaches the single
        /// OnItemSelect handler that drives every riot action.
        /// </summary>
        private void StartRiot()
        {
            if (hasPerms && !hasStarted)
            {
                // These lists are only appended to. The hasStarted guard keeps each load to a
                // single run, so no model or weapon appears twice.
                LoadPeds();
                LoadWeapons();

                // Registered only on clients that passed the handshake with permission. The false
                // flag means the command itself carries no further restriction. The command
                // rebuilds and opens the menu through CreateMenu.
                API.RegisterCommand("riot", new Action(CreateMenu), false);
                TriggerEvent("chat:addSuggestion", "/riot", "Riot Menu.");
                // Setting the toggle key to -1 means the menu is opened through /riot rather than
                // by a key press. The controller toggle is turned off as well two lines down.
                MenuController.MenuToggleKey = (Control)(-1);
                MenuController.MenuAlignment = MenuController.MenuAlignmentOption.Right;
                MenuController.EnableMenuToggleKeyOnController = false;

                // The menu must be added to the controller before CreateMenu calls OpenMenu on it.
                MenuController.AddMenu(menu);

                // Dispatches on the item's visible text, so these strings must match the texts
                // CreateMenu gives its items exactly. Renaming an item in one place without the
                // other silently disables it.
                menu.OnItemSelect += async (_menu, _item, _index) =>
                {
                    if (_item.Text == "Friend Toggle")
                    {
                        isFriend = !isFriend;
                        if (isFriend)
                        {
                            // Joining the rioters' group means the relationships SpawnPed sets
                            // from WILD_ANIMAL toward PLAYER no longer cover the player.
                            API.SetPedRelationshipGroupHash(PlayerPed.Handle, (uint)API.GetHashKey("WILD_ANIMAL"));
                        }
                        else
                        {
                            // Switching back returns the player to PLAYER, the group the rioters'
                            // relationship settings cover.
                            API.SetPedRelationshipGroupHash(PlayerPed.Handle, (uint)API.GetHashKey("PLAYER"));
                        }
                        // Rebuilds and reopens the menu so the Friend Toggle description flips
                        // between "Friend" and "Enemy" right away.
                        CreateMenu();
                    }
                    else if (_item.Text == "Melee")
                    {
                        // Guards against two riots at once. The same guard repeats for Firefight
                        // and Both.
                        if (isRioting)
                        {
                            ChatMessageNotify("You already have a riot in progress");
                            return;
                        }
                        // Set before Riot runs. Riot is async void and returns at its first await,
                        // while spawning is still going on, so without the flag set here a quick
                        // second selection could start another batch.
                        isRioting = true;
                        RiotMelee();
                        // The menu is closed right after the riot is launched, while spawning
                        // continues in the background.
                        menu.CloseMenu();
                    }
                    else if (_item.Text == "Firefight")
                    {
                        if (isRioting)
                        {
                            ChatMessageNotify("You already have a riot in progress");
                            return;
                        }
                        isRioting = true;
                        RiotGuns();
                        menu.CloseMenu();

                    }
                    else if (_item.Text == "Both")
                    {
                        if (isRioting)
                        {
                            ChatMessageNotify("You already have a riot in progress");
                            return;
                        }
                        isRioting = true;

                        // Both weapon kinds; RiotFull passes true for firearms and melee.
                        RiotFull();
                        menu.CloseMenu();
                    }
                    else if (_item.Text == "Stop")
                    {
                        // Unhooking the tick and clearing both flags before ClearAll prevents
                        // RiotTick from running against the list while it is being emptied. It
                        // also allows the next riot to hook the tick again.
                        Tick -= RiotTick;
                        RiotTickRunning = false;
                        isRioting = false;
                        // Kills and deletes every tracked ped, then empties MyPeds so the next
                        // riot starts with an empty count.
                        ClearAll();
                        menu.CloseMenu();
                    }
                };
                Debug.WriteLine("Riot permissions granted.");
                hasStarted = true;
            }
        }

        /// <summary>
        /// Rebuilds the five items from scratch on every open. Item texts must stay in step with
        /// the OnItemSelect dispatch. Only Stop depends on state: it is enabled only while
        /// isRioting is true.
        /// </summary>
        private async void CreateMenu()
        {
            menu.ClearMenuItems();

            // Shows the opposite of the current state. With isFriend false the description reads
            // "Set Yourself as Friend".
            menu.AddMenuItem(new MenuItem("Friend Toggle", "Set Yourself as " + (isFriend ? "Enemy" : "Friend"))
            {
                Enabled = true,
            });

            menu.AddMenuItem(new MenuItem("Melee", "Start Melee Riot")
            {
                Enabled = true,
            });

            menu.AddMenuItem(new MenuItem("Firefight", "Start Firearm Riot")
            {
                Enabled = true,
            });

            menu.AddMenuItem(new MenuItem("Both", "Start Melee and Firearm Riot")
            {
                Enabled = true,
            });

            // Disabled while no riot is running, so Stop can be picked only while isRioting is
            // true.
            menu.AddMenuItem(new MenuItem("Stop", "Stop Current Riot")
            {
                Enabled = isRioting,
            });

            // Opens the menu after every item is added. CreateMenu is also called after Friend
            // Toggle, which reopens the menu with the new text.
            menu.OpenMenu();
        }

        /// <summary>
        /// RiotMelee, RiotGuns and RiotFull only map a menu choice to Riot's two flags: melee only,
        /// firearms only, or both.
        /// </summary>
        private void RiotMelee()
        {
            Riot(false, true);
        }

        private void RiotGuns()
        {
            Riot(true, false);
        }

        private void RiotFull()
        {
            Riot(true, true);
        }

        /// <summary>
        /// Spawns one wave. It picks the allowed weapons, spawns peds at random points around the
        /// player one model load at a time, and finally hooks RiotTick if it is not already
        /// running. It returns to its caller at the first await, so the menu handler carries on
        /// while the wave is still spawning.
        /// </summary>
        private async void Riot(bool firearms, bool melee)
        {
            Random r = new Random();

            // The default covers both kinds, and it is also what Riot(false, false) keeps, because
            // neither branch below replaces it in that case.
            _riotweapons = _weapons.FindAll(w => w.type == "firearm" || w.type == "melee");

            // With the table from LoadWeapons, firearms-only leaves 5 entries, melee-only leaves
            // 17, and both leaves 22.
            if (firearms && !melee)
            {
                _riotweapons = _weapons.FindAll(w => w.type == "firearm");
            }
            else if (melee && !firearms)
            {
                _riotweapons = _weapons.FindAll(w => w.type == "melee");
            }

            // The upper bound is drawn anew on each pass, and the loop ends on the first pass
            // where i is not below the new draw. Every draw is at least 25, so at least 25 peds
            // are attempted; i never reaches 99 while still below the largest possible draw of 99,
            // so at most 99 are attempted.
            for (int i = 0; i < r.Next(25, 100); i++)
            {
                // Uniform pick from the whole pool; the same model can come up many times in one
                // wave.
                string model = _peds[r.Next(0, _peds.Count)].model;
                API.RequestModel((uint)API.GetHashKey(model));
                // Waits with no timeout. A model name the game cannot load would keep this loop,
                // and the rest of the wave, waiting forever.
                while (!API.HasModelLoaded((uint)API.GetHashKey(model)))
                {
                    await Delay(1);
                }
                // Each horizontal axis moves 1 to 29 units, with its sign chosen by a coin flip,
                // so a ped never spawns on the player's own X or Y line. For example, with the
                // player at (100, 200, 30) and draws 1, 12, 0, 5, the point is (88, 205, 29).
                Vector3 spawnLoc = new Vector3(Game.PlayerPed.Position.X + ((r.Next(0, 2) > 0 ? -1 : 1) * r.Next(1, 30)), Game.PlayerPed.Position.Y + ((r.Next(0, 2) > 0 ? -1 : 1) * r.Next(1, 30)), Game.PlayerPed.Position.Z - 1);
                float z = 0;

                // The ground is probed from 10 above spawnLoc.Z, which is 9 above the player. If
                // the probe finds nothing, z stays 0 and the ped is placed at height 1.
                API.GetGroundZFor_3dCoord(spawnLoc.X, spawnLoc.Y, spawnLoc.Z + 10, ref z, true);

                // Spawns one unit above the probed ground so the ped is not placed inside the
                // terrain.
                SpawnPed((uint)API.GetHashKey(model), spawnLoc.X, spawnLoc.Y, z + 1);

                // This release comes after CreatePed has already used the model. SpawnPed is async
                // void, but it runs synchronously up to its first await, which comes after
                // CreatePed.
                API.SetModelAsNoLongerNeeded((uint)API.GetHashKey(model));
            }

            // The flag stops a second Riot call from adding RiotTick twice, which would make it
            // run twice per frame.
            if (!RiotTickRunning)
            {
                RiotTickRunning = true;
                Tick += RiotTick;
            }
        }

        /// <summary>
        /// Mirrors whether RiotTick is currently hooked to Tick. Every place that adds or removes
        /// the handler also updates this flag.
        /// </summary>
        bool RiotTickRunning = false;

        /// <summary>
        /// Per-frame watcher. It counts tracked peds that exist and are not dead, and releases dead
        /// ones to the game. When the count reaches zero it ends the riot and unhooks itself, which
        /// re-enables the three start items.
        /// </summary>
        private async Task RiotTick()
        {
            int active = 0;
            foreach (Ped p in MyPeds)
            {
                // Entries are only added by SpawnPed, but the null check keeps the count working
                // if a null entry ever appears.
                if (p != null)
                {
                    if (p.IsDead)
                    {
                        // Runs on every frame for each dead ped still in the list, because dead
                        // entries are not removed here.
                        p.MarkAsNoLongerNeeded();
                    }
                    else if (p.Exists())
                    {
                        active += 1;
                    }
                }
            }
            // Zero also happens when every ped of the wave was deleted for spawning in water, so
            // such a riot ends on the first tick.
            if (active == 0)
            {
                isRioting = false;
                Tick -= RiotTick;
                RiotTickRunning = false;
            }
        }

        /// <summary>
        /// Creates one networked ped, waits for it to exist, then configures it. Peds found in
        /// water are deleted and not tracked; all others join MyPeds, may get a weapon, and are set
        /// hostile. As async void, its caller in Riot continues once the first await is reached.
        /// </summary>
        private async void SpawnPed(uint model, float X, float Y, float Z)
        {
            Random r = new Random();

            // Facing from 0 to 359 degrees.
            int heading = r.Next(0, 360);

            int ped = API.CreatePed(0, model, X, Y, Z, heading, true, true);

            // Waits with no timeout for the created entity to appear before any setting is applied
            // to it.
            while (!API.DoesEntityExist(ped))
            {
                await Delay(10);
            }

            API.SetPedDefaultComponentVariation(ped);
            // Migration is enabled here and disabled again on the network id further down; the
            // later call leaves it off.
            API.NetworkRegisterEntityAsNetworked(ped);
            API.SetNetworkIdCanMigrate(API.NetworkGetNetworkIdFromEntity(ped), true);

            Ped p = new Ped(ped);
            var PedNetId = p.NetworkId;

            // Marks the network id as dynamic and keeps it existing for this client's own player.
            API.NetworkSetNetworkIdDynamic(PedNetId, true);
            API.SetNetworkIdCanMigrate(PedNetId, false);
            API.SetNetworkIdAlwaysExistsForPlayer(PedNetId, API.PlayerId(), true);

            // No weapon or money is left behind when the ped dies.
            API.SetPedDropsWeaponsWhenDead(ped, false);
            API.SetPedMoney(ped, 0);

            // Starts the ped wandering before the water check, so even a ped about to be deleted
            // has already been given the task.
            API.TaskWanderStandard(ped, 10f, 10);

            // Checked right after spawning. A ped deleted here is never added to MyPeds, so a wave
            // can end up smaller than the number Riot attempted.
            if (API.IsEntityInWater(ped))
            {
                API.DeleteEntity(ref ped);
            }
            else
            {
                // Wraps the same handle again, separately from p above. This is the only place
                // peds enter the tracked list.
                MyPeds.Add(new Ped(ped));

                // The weapon is chosen before the armed roll, so the draw happens even for peds
                // that stay unarmed. An empty _riotweapons would make this indexing fail.
                string weaponmodel = _riotweapons[API.GetRandomIntInRange(0, _riotweapons.Count())].model;
                // A draw below 75 out of the range starting at 0 and ending near 100 arms the ped,
                // so roughly three in four rioters get the chosen weapon, each with an ammo count
                // of 1.
                if (API.GetRandomIntInRange(0, 100) < 75)
                {
                    API.GiveWeaponToPed(ped, (uint)API.GetHashKey(weaponmodel), 1, false, true);
                }

                API.SetPedCombatAttributes(ped, 46, true);
                API.SetPedFleeAttributes(ped, 0, false);
                API.SetPedCombatRange(ped, 0);
                // Puts the rioter in WILD_ANIMAL, the group Friend Toggle can also move the player
                // into.
                API.SetPedRelationshipGroupHash(ped, (uint)API.GetHashKey("WILD_ANIMAL"));
                // Sets the relationship from WILD_ANIMAL toward CIVMALE, CIVFEMALE and PLAYER.
                // These group-wide settings are repeated for every spawned ped and stay in place
                // after the riot ends.
                API.SetRelationshipBetweenGroups(5, (uint)API.GetHashKey("WILD_ANIMAL"), (uint)API.GetHashKey("CIVMALE"));
                API.SetRelationshipBetweenGroups(5, (uint)API.GetHashKey("WILD_ANIMAL"), (uint)API.GetHashKey("CIVFEMALE"));
                API.SetRelationshipBetweenGroups(5, (uint)API.GetHashKey("WILD_ANIMAL"), (uint)API.GetHashKey("PLAYER"));


            }
        }

        /// <summary>
        /// Starts a KillPed sequence for each tracked ped and empties the list at once. The KillPed
        /// calls keep running afterwards on their own references, so MyPeds is already empty while
        /// those peds are still being removed.
        /// </summary>
        private void ClearAll()
        {
            foreach (Ped p in MyPeds)
            {
                if (p != null)
                {
                    KillPed(p);
                }
            }
            MyPeds.Clear();
        }


        /// <summary>
        /// Kills the ped, waits 100 ms, then raises it by 0.0001 units every 10 ms for 100 steps
        /// (0.01 units in all, about one second), and finally deletes it. Each step reads the
        /// current position, so other movement during that second is kept.
        /// </summary>
        private async void KillPed(Ped p)
        {
            p.Kill();
            await Delay(100);
            for (int i = 0; i < 100; i++)
            {
                p.Position = new Vector3(p.Position.X, p.Position.Y, p.Position.Z + 0.0001f);
                await Delay(10);
            }
            p.Delete();
        }

        /// <summary>
        /// Writes a red chat line with "FenreRa" as the sender, shown only on this client.
        /// </summary>
        private void ChatMessageNotify(string message)
        {
            TriggerEvent("chat:addMessage", new
            {
                color = new[] { 255, 0, 0 },
                multiline = true,
                args = new[] { "FenreRa", message }
            });
        }

        /// <summary>
        /// Adds the human models to the spawn pool, each with type "person" and no subtype. It is
        /// called once from StartRiot. Models are later loaded by hashing these names, so a
        /// misspelled entry would stall Riot's load loop whenever it is picked.
        /// </summary>
        private void LoadPeds()
        {
            _ped current = new _ped();
            current.model = "a_f_m_bevhills_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_m_bevhills_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_m_business_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_m_downtown_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_m_eastsa_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_m_eastsa_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_m_fatbla_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_m_fatwhite_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_m_ktown_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_m_ktown_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_m_prolhost_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_m_salton_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_m_skidrow_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_m_soucent_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_m_soucent_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_m_soucentmc_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_m_tourist_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_m_tramp_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_m_trampbeac_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_o_genstreet_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_o_indian_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_o_ktown_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_o_salton_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_o_soucent_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_o_soucent_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_beach_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_bevhills_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_bevhills_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_bevhills_03";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_bevhills_04";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_business_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_business_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_business_03";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_business_04";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_clubcust_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_clubcust_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_clubcust_03";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_eastsa_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_eastsa_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_eastsa_03";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_epsilon_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_femaleagent";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_fitness_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_fitness_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_genhot_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_golfer_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_hiker_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_hippie_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_hipster_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_hipster_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_hipster_03";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_hipster_04";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_indian_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_runner_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_rurmeth_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_scdressy_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_skater_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_soucent_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_soucent_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_soucent_03";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_tennis_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_topless_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_tourist_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_tourist_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_vinewood_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_vinewood_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_vinewood_03";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_vinewood_04";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_yoga_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_gencaspat_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_f_y_smartcaspat_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_afriamer_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_beach_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_beach_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_bevhills_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_bevhills_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_business_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_eastsa_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_eastsa_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_farmer_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_fatlatin_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_genfat_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_genfat_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_golfer_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_hasjew_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_hillbilly_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_hillbilly_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_indian_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_ktown_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_malibu_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_mexcntry_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_mexlabor_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_og_boss_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_paparazzi_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_polynesian_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_prolhost_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_rurmeth_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_salton_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_salton_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_salton_03";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_salton_04";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_skater_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_skidrow_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_socenlat_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_soucent_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_soucent_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_soucent_03";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_soucent_04";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_stlat_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_tennis_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_tourist_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_tramp_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_trampbeac_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_tranvest_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_tranvest_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_o_beach_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_o_genstreet_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_o_ktown_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_o_salton_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_o_soucent_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_o_soucent_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_o_soucent_03";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_o_tramp_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_beach_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_beach_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_beach_03";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_beachvesp_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_beachvesp_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_bevhills_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_bevhills_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_breakdance_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_busicas_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_business_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_business_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_business_03";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_clubcust_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_clubcust_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_clubcust_03";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_cyclist_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_dhill_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_downtown_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_eastsa_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_eastsa_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_epsilon_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_epsilon_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_gay_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_gay_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_genstreet_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_genstreet_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_golfer_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_hasjew_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_hiker_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_hippy_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_hipster_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_hipster_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_hipster_03";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_indian_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_jetski_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_juggalo_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_ktown_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_ktown_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_latino_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_methhead_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_mexthug_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_motox_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_motox_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_musclbeac_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_musclbeac_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_polynesian_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_roadcyc_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_runner_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_runner_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_salton_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_skater_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_skater_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_soucent_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_soucent_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_soucent_03";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_soucent_04";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_stbla_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_stbla_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_stlat_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_stwhi_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_stwhi_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_sunbathe_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_surfer_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_vindouche_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_vinewood_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_vinewood_02";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_vinewood_03";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_vinewood_04";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_yoga_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_m_mlcrisis_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_gencaspat_01";
            current.type = "person";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_m_y_smartcaspat_01";
            current.type = "person";
            _peds.Add(current);
        }



        /// <summary>
        /// Builds the weapon table in two groups: melee entries first, then firearms. Riot filters
        /// only on the exact type strings "melee" and "firearm", so an entry with any other type
        /// would never be handed out.
        /// </summary>
        private void LoadWeapons()
        {
            _weapon current = new _weapon();
            current.model = "weapon_dagger";
            current.type = "melee";
            _weapons.Add(current);
            current = new _weapon();
            current.model = "weapon_bat";
            current.type = "melee";
            _weapons.Add(current);
            current = new _weapon();
            current.model = "weapon_bottle";
            current.type = "melee";
            _weapons.Add(current);
            current = new _weapon();
            current.model = "weapon_crowbar";
            current.type = "melee";
            _weapons.Add(current);
            current = new _weapon();
            current.model = "weapon_flashlight";
            current.type = "melee";
            _weapons.Add(current);
            current = new _weapon();
            current.model = "weapon_golfclub";
            current.type = "melee";
            _weapons.Add(current);
            current = new _weapon();
            current.model = "weapon_hammer";
            current.type = "melee";
            _weapons.Add(current);

            current = new _weapon();
            current.model = "weapon_hatchet";
            current.type = "melee";
            _weapons.Add(current);
            current = new _weapon();
            current.model = "weapon_knuckle";
            current.type = "melee";
            _weapons.Add(current);
            current = new _weapon();
            current.model = "weapon_knife";
            current.type = "melee";
            _weapons.Add(current);
            current = new _weapon();
            current.model = "weapon_machete";
            current.type = "melee";
            _weapons.Add(current);
            current = new _weapon();
            current.model = "weapon_switchblade";
            current.type = "melee";
            _weapons.Add(current);
            current = new _weapon();
            current.model = "weapon_nightstick";
            current.type = "melee";
            _weapons.Add(current);
            current = new _weapon();
            current.model = "weapon_wrench";
            current.type = "melee";
            _weapons.Add(current);
            current = new _weapon();
            current.model = "weapon_battleaxe";
            current.type = "melee";
            _weapons.Add(current);
            current = new _weapon();
            current.model = "weapon_poolcue";
            current.type = "melee";
            _weapons.Add(current);
            current = new _weapon();
            current.model = "weapon_stone_hatchet";
            current.type = "melee";
            _weapons.Add(current);


            // The firearm group starts here; there are five entries, the count used by
            // firearms-only riots.
            current = new _weapon();
            current.model = "weapon_pistol";
            current.type = "firearm";
            _weapons.Add(current);
            current = new _weapon();
            current.model = "weapon_pistol_mk2";
            current.type = "firearm";
            _weapons.Add(current);

            current = new _weapon();
            current.model = "weapon_revolver";
            current.type = "firearm";
            _weapons.Add(current);
            current = new _weapon();
            current.model = "weapon_snspistol";
            current.type = "firearm";
            _weapons.Add(current);
            current = new _weapon();
            current.model = "weapon_pumpshotgun";
            current.type = "firearm";
            _weapons.Add(current);
        }

        /// <summary>
        /// Adds animal models to the same _peds pool, each with type "animal" and a subtype label.
        /// Riot picks from _peds without checking type, so if this were run, animals would be drawn
        /// as rioters and given weapons like any other entry.
        /// </summary>
        private void LoadAnimals()
        {
            _ped current = new _ped();
            current.model = "a_c_cat_01";
            current.type = "animal";
            current.subtype = "domestic";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_c_chop";
            current.type = "animal";
            current.subtype = "domestic";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_c_husky";
            current.type = "animal";
            current.subtype = "domestic";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_c_poodle";
            current.type = "animal";
            current.subtype = "domestic";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_c_pug";
            current.type = "animal";
            current.subtype = "domestic";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_c_retriever";
            current.type = "animal";
            current.subtype = "domestic";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_c_rottweiler";
            current.type = "animal";
            current.subtype = "domestic";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_c_shepherd";
            current.type = "animal";
            current.subtype = "domestic";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_c_westy";
            current.type = "animal";
            current.subtype = "domestic";
            _peds.Add(current);

            current = new _ped();
            current.model = "a_c_hen";
            current.type = "animal";
            current.subtype = "farm";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_c_cow";
            current.type = "animal";
            current.subtype = "farm";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_c_pig";
            current.type = "animal";
            current.subtype = "farm";
            _peds.Add(current);

            current = new _ped();
            current.model = "a_c_chickenhawk";
            current.type = "animal";
            current.subtype = "bird";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_c_cormorant";
            current.type = "animal";
            current.subtype = "bird";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_c_crow";
            current.type = "animal";
            current.subtype = "bird";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_c_pigeon";
            current.type = "animal";
            current.subtype = "bird";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_c_seagull";
            current.type = "animal";
            current.subtype = "bird";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_c_dolphin";
            current.type = "animal";
            current.subtype = "sea";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_c_fish";
            current.type = "animal";
            current.subtype = "sea";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_c_humpback";
            current.type = "animal";
            current.subtype = "sea";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_c_killerwhale";
            current.type = "animal";
            current.subtype = "sea";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_c_sharkhammer";
            current.type = "animal";
            current.subtype = "sea";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_c_sharktiger";
            current.type = "animal";
            current.subtype = "sea";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_c_stingray";
            current.type = "animal";
            current.subtype = "sea";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_c_boar";
            current.type = "animal";
            current.subtype = "wild";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_c_coyote";
            current.type = "animal";
            current.subtype = "wild";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_c_deer";
            current.type = "animal";
            current.subtype = "wild";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_c_mtlion";
            current.type = "animal";
            current.subtype = "wild";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_c_rabbit_01";
            current.type = "animal";
            current.subtype = "wild";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_c_rat";
            current.type = "animal";
            current.subtype = "wild";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_c_chimp";
            current.type = "animal";
            current.subtype = "monkey";
            _peds.Add(current);
            current = new _ped();
            current.model = "a_c_rhesus";
            current.type = "animal";
            current.subtype = "monkey";
            _peds.Add(current);
        }




    }
}
