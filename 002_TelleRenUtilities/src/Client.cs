using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CitizenFX.Core;
using CitizenFX.Core.UI;
using static CitizenFX.Core.Native.API;
using Newtonsoft.Json;
namespace TelleRen.Utilities
{
    /// <summary>
    /// BaseScript that holds the single Instance the helper classes reach through for Exports and
    /// EventHandlers, which only a BaseScript instance provides.
    /// </summary>
    public class Client : BaseScript
    {

        #region Container
        public static Client Instance { get; private set; }

        public Client()
        {
            // The last constructed Client wins; helpers that use Client.Instance read whichever
            // instance ran this constructor most recently.
            Instance = this;

        }
        #region Objects
        public class Objects
        {
            public Objects()
            {
                
            }

            /// <summary>
            /// Plain result holder for RayCastGameplayCamera; entity stays -1 unless the shape test
            /// fills it in.
            /// </summary>
            public class RayCastObj
            {
                public bool hit { get; set; }
                public Vector3 hitPosition { get; set; }
                public int entity { get; set; }
            }
        }
        #endregion
        #region Common
        public class CommonFunctions
        {
            //loadanim
            public async Task LoadAnim(string dictionary)
            {
                // The start time is taken before the request so the 10 second budget covers the
                // request call as well as the polling.
                int time = GetGameTimer();
                RequestAnimDict(dictionary);
                do
                {
                    // On timeout the loop only logs and breaks, so callers get a completed task
                    // even when the dictionary never loaded and must check HasAnimDictLoaded
                    // themselves if it matters.
                    if (GetGameTimer() - time > 10000)
                    {
                        Debug.WriteLine("Animation load timed out: " + dictionary);
                        break;
                    }

                    // Yield at least one frame per poll so the game can stream the dictionary in;
                    // without the await the loop would block the script thread.
                    await Delay(1);
                } while (!HasAnimDictLoaded(dictionary));
            }

            //async modelloader integer
            public async Task<uint> LoadModel(int modelhash)
            {
                // The int hash is cast to uint for the natives, so a negative hash such as one
                // returned by GetHashKey keeps its bit pattern rather than failing.
                RequestModel((uint)modelhash);

                // Deadline is an absolute game time of now plus 3000 ms, compared with > below, so
                // a model gets slightly over three seconds.
                var t = GetGameTimer() + 3000;
                while (!HasModelLoaded((uint)modelhash))
                {
                    if (GetGameTimer() > t)
                    {
                        Debug.WriteLine($"Model load timed out: {modelhash}");
                        // A timeout still returns the hash, so the returned value says nothing
                        // about whether the model actually loaded.
                        break;
                    }
                    await Delay(0);
                }
                // Extra 100 ms pause after the load loop ends, taken even on timeout, so every
                // call costs at least 100 ms.
                await Delay(100);
                return (uint)modelhash;
            }

            //async model loader string
            public async Task<uint> LoadModel(string modelname)
            {
                // The name is hashed once and that same hash is requested, polled and returned,
                // keeping the three in agreement.
                var numModel = (uint)GetHashKey(modelname);
                RequestModel(numModel);

                var t = GetGameTimer() + 3000;
                while (!HasModelLoaded(numModel))
                {
                    if (GetGameTimer() > t)
                    {
                        Debug.WriteLine("Model load timed out: " + modelname);
                        break;
                    }
                    await Delay(0);
                }
                // Same unconditional 100 ms settle delay as the integer overload.
                await Delay(100);
                return numModel;
            }

            //pertical effects loader
            public async Task LoadPFX(string pfxname)
            {
                // Skips the request entirely when the asset is already resident, so repeated calls
                // are cheap.
                if (!HasNamedPtfxAssetLoaded(pfxname))
                {
                    RequestNamedPtfxAsset(pfxname);
                    // This loop has no timeout, so an asset name that never loads keeps the task
                    // pending forever.
                    while (!HasNamedPtfxAssetLoaded(pfxname))
                    {
                        await Delay(10);
                    }
                }
            }

            //create cloned ped
            public async Task<int> ClonePed(int PedToCloneId, Vector3 Position)
            {
                // The new ped is created at Position with the clone's model.
                var p = CreatePed(6, (uint)GetEntityModel(PedToCloneId), Position.X, Position.Y, Position.Z, 0.0f, true, false);
                // Copies the source ped's appearance onto the fresh ped after creation, which is
                // why the same model is required first.
                ClonePedToTarget(PedToCloneId, p);
                return p;
            }

            //ped faces another ped
            public void EntityFaceEntity(int ped1, int ped2, bool away = false) // optional bool makes ped1 face the opposite direction
            {
                // Wraps raw handles so the same heading code as the Ped overload can be used.
                var p1 = new Ped(ped1);
                var p2 = new Ped(ped2);

                var dx = p2.Position.X - p1.Position.X;
                var dy = p2.Position.Y - p1.Position.Y;

                // The heading points from ped1 toward ped2 in the horizontal plane only; height
                // difference is ignored.
                var heading = GetHeadingFromVector_2d(dx, dy);
                // Subtracting 180 can give a negative heading, for example 90 becomes -90; the
                // value is passed on unnormalised.
                if (away)
                    heading -= 180;

                // The ped turns through a task rather than snapping, so the facing happens over
                // following frames.
                p1.Task.AchieveHeading(heading);
            }

            //ped faces another ped
            public void EntityFaceEntity(Ped p1, Ped p2, bool away = false) // optional bool makes ped1 face the opposite direction
            {
                var dx = p2.Position.X - p1.Position.X;
                var dy = p2.Position.Y - p1.Position.Y;

                var heading = GetHeadingFromVector_2d(dx, dy);
                if (away)
                    heading -= 180;

                p1.Task.AchieveHeading(heading);
            }

            //entity face ped relative to ped's current heading
            public void EntityFaceEntity(Ped p1, Ped p2, float currentheading)
            {
                // The vector here runs from p2 to p1, the reverse of the other overloads.
                var dx = p1.Position.X - p2.Position.X;
                var dy = p1.Position.Y - p2.Position.Y;

                var heading = GetHeadingFromVector_2d(dx, dy);

                // p2 keeps currentheading while p1 lies within 90 degrees of it, else turns
                // around.
                if (Math.Abs(Math.IEEERemainder(heading - currentheading, 360)) < 90)
                {
                    // This overload sets p2's heading directly instead of using a turn task.
                    p2.Heading = currentheading;
                }
                else
                {
                    p2.Heading = currentheading + 180;
                }
            }

            //makes an entity (p1) face another entity (p2)
            public void EntityFaceEntity(Ped p1, Ped p2)
            {
                var dx = p2.Position.X - p1.Position.X;
                var dy = p2.Position.Y - p1.Position.Y;

                var heading = GetHeadingFromVector_2d(dx, dy);

                // The second argument is the turn timeout passed through to the task.
                p1.Task.AchieveHeading(heading, 0);
            }

            //get vehicle by ped boolean
            public Vehicle GetVehicle(bool lastVehicle = false)
            {
                // LastVehicle can still be returned while the ped is not in a vehicle and may be
                // null if there was none.
                if (lastVehicle)
                {
                    return Game.PlayerPed.LastVehicle;
                }
                else
                {
                    // Returns null rather than a stale vehicle when the player ped is on foot.
                    if (Game.PlayerPed.IsInVehicle())
                        return Game.PlayerPed.CurrentVehicle;
                    else
                        return null;
                }
            }

            //get vehicle by player and boolean
            public Vehicle GetVehicle(Player player, bool lastVehicle = false)
            {
                // Same rule as the player-ped overload but for any player's character.
                if (lastVehicle)
                {
                    return player.Character.LastVehicle;
                }
                else
                {
                    if (player.Character.IsInVehicle())
                        return player.Character.CurrentVehicle;
                    else
                        return null;
                }
            }

            //get vehicle model
            public uint GetVehicleModel(int vehicle) => (uint)GetEntityModel(vehicle);

            //waits for script task
            public async Task<bool> WaitForScriptTask(Player player, uint task, int timeout)
            {
                // Start time for the timeout measured in game milliseconds.
                int timer = GetGameTimer();

                // Loops while the script task status is below 3, treating 3 and above as finished.
                while (GetScriptTaskStatus(player.Character.Handle, task) < 3)
                {
                    // Delay comes before the timeout check, so a timed-out call takes at least one
                    // 100 ms step past the limit.
                    await Delay(100);
                    if (GetGameTimer() - timer > timeout)
                    {
                        // false means the timeout passed with the task still running; true means
                        // the status reached 3 or more.
                        return false;
                    }
                }

                return true;
            }

            //get random int in range
            public int GetRandomIntInRange(int starting, int ending)
            {
                // One is added to the upper bound so ending is included, making the range
                // inclusive on both ends; for example 1 to 6 becomes 1 to 7 for the native.
                return CitizenFX.Core.Native.API.GetRandomIntInRange(starting, ending + 1);
            }

            //pad numbers to two decimals
            public string PadNumber(double total)
            {
                // ToString uses the current culture, so on a culture with a comma separator the
                // split on '.' finds no fraction and the result gains ".00" after the full text.
                string stotal = total.ToString();
                string[] arr = stotal.Split('.');
                // arr[1] exists only when the text held a dot; otherwise val is null and the else
                // branch fills in zeros.
                string val = arr.Length > 1 ? arr[1] : null;
                if (val != null)
                {
                    // One fraction digit is padded on the right, so 5.5 turns into "5.50";
                    // fractions of two or more digits are kept as they are, 1.234 stays "1.234".
                    if (val.Length == 1)
                    {
                        val = arr[1] + "0";
                    }
                }
                else
                {
                    // A whole number such as 12 becomes "12.00".
                    val = "00";
                }
                return arr[0] + "." + val;
            }

            //format time from seconds
            public string FormatTime(int seconds) //Formats the time from seconds
            {
                int mins = 0; //set minutes at 0
                string strmins = "00"; //set the output minutes to a string
                string strsecs = "00"; //set the output seconds to a string
                string strtime = "00:00"; //set the output time to a string


                if (seconds >= 60) //if seconds is 60 or more
                {
                    // Integer division drops the remainder; 125 gives mins 2.
                    mins = seconds / 60; //divide the seconds by 60 and remove the remainder to get the minutes
                    // Leaves the remainder seconds, 125 minus 120 gives 5.
                    seconds = seconds - (mins * 60); //the total seconds minus the seconds in minutes
                }
                // Minutes are not padded, so 125 formats as "2:05" and 3600 as "60:00"; values
                // below 60 give "0:ss".
                strmins = mins.ToString(); //set the output minutes to the mins variable
                if (seconds < 10)
                {
                    // A negative input also falls here, so -5 produces "0:0-5".
                    strsecs = "0" + seconds.ToString(); //concatenate a 0 to the front of the seconds output
                }
                else
                {
                    strsecs = seconds.ToString(); //otherwise keep the output as is
                }
                //merge our output variables to create a user-friendly output
                strtime = strmins + ":" + strsecs; //concatenate all the output variables into a single output variable
                return strtime; //return formated output
            }

            //clamp float
            public float Clamp(float value, float min, float max) //makes sure the value is within a range
            {
                // If min is greater than max, values below min return min even though it exceeds
                // max.
                if (value < min) return min;
                else if (value > max) return max;
                else return value;
            }

            //clamp int
            public int Clamp(int value, int min, int max) //makes sure the value is within a range
            {
                if (value < min) return min;
                else if (value > max) return max;
                else return value;
            }


            //clamp double
            public double Clamp(double value, double min, double max) //makes sure the value is within a range
            {
                if (value < min) return min;
                else if (value > max) return max;
                else return value;
            }

            //get closes object in game pool
            public int GetClosestObject(float radius = 10.0f) // gets the closest object
            {
                // Starting the best distance at the radius means only things at or inside the
                // radius can win.
                float dist = radius; //initial distance
                // -1 is returned when no object lies within the radius or the pool is empty.
                int closestObj = -1; //initial object

                // Scans every object in the pool each call, so cost grows with the number of
                // loaded objects.
                foreach (int i in GetGamePool("CObject")) //for each object
                {
                    var pos = GetEntityCoords(i, false); //gets entity coords
                    // Distance is measured in 3D from the player ped's current position.
                    var distance = GetDistanceBetweenCoords(pos.X, pos.Y, pos.Z, Game.PlayerPed.Position.X, Game.PlayerPed.Position.Y, Game.PlayerPed.Position.Z, true);
                    // Only the strict < below decides the winner; on equal distances the first
                    // object in pool order is kept.
                    if (distance <= radius) //if the object is within the defined radius
                    {
                        if (distance < dist) //if the object distance is less then the previous object distance
                        {
                            dist = distance; //sets new distance
                            closestObj = i; //sets new object
                        }
                    }
                }

                return closestObj;
            }

            //get closest vehicle within radius
            public int GetClosestVehicle(float radius = 10.0f, string[] classBlacklist = null) // gets the closest vehicle
            {
                float dist = radius; //initial distance
                int car = -1; //initial vehicle

                foreach (int i in GetGamePool("CVehicle")) //for each vehicle
                {
                    // Skips the model and class lookups altogether when no blacklist is given.
                    if (classBlacklist != null)
                    {
                        uint vehicleModel = (uint)GetEntityModel(i);
                        int vehicleClass = GetVehicleClassFromName(vehicleModel);

                        // Blacklist entries are compared as text against the numeric vehicle
                        // class, so they must be written as decimal numbers such as "8".
                        if (classBlacklist.Contains(vehicleClass.ToString()))
                        {
                            continue;
                        }
                    }

                    var pos = GetEntityCoords(i, false); //gets entity coords
                    var distance = GetDistanceBetweenCoords(pos.X, pos.Y, pos.Z, Game.PlayerPed.Position.X, Game.PlayerPed.Position.Y, Game.PlayerPed.Position.Z, true);
                    if (distance <= radius) //if the vehicle is within the defined radius
                    {
                        if (distance < dist) //if the vehicle distance is less then the previous vehicle distance
                        {
                            dist = distance; //sets new distance
                            car = i; //sets new vehicle
                        }
                    }
                }

                // -1 when nothing outside the blacklist lies within the radius.
                return car; //returns closest vehicle
            }

            //get closest vehicle by GTA 5 vehicle class
            public int GetClosestVehicleByClass(string vehclass, float radius = 10.0f) // gets the closest vehicle
            {
                float dist = radius; //initial distance
                int car = -1; //initial vehicle

                foreach (int i in GetGamePool("CVehicle")) //for each vehicle
                {
                    uint vehicleModel = (uint)GetEntityModel(i);
                    int vehicleClass = GetVehicleClassFromName(vehicleModel);
                    // vehclass must be the class number as text, for example "14", to match.
                    if (vehclass != vehicleClass.ToString()) continue;
                    var pos = GetEntityCoords(i, false); //gets entity coords
                    var distance = GetDistanceBetweenCoords(pos.X, pos.Y, pos.Z, Game.PlayerPed.Position.X, Game.PlayerPed.Position.Y, Game.PlayerPed.Position.Z, true);
                    if (distance <= radius) //if the vehicle is within the defined radius
                    {
                        if (distance < dist) //if the vehicle distance is less then the previous vehicle distance
                        {
                            dist = distance; //sets new distance
                            car = i; //sets new vehicle
                        }
                    }
                }

                return car; //returns closest vehicle
            }

            //get closest vehicle door
            public Tuple<int, float> GetClosestVehicleDoor(int vehicle) // gets the closest door since im not lazy fuck you idk why theres not already a native for this
            {
                // Uses the local player's ped; only the local player's distance to the doors is
                // considered.
                var myPed = GetPlayerPed(PlayerId());
                var myPos = GetEntityCoords(myPed, false);

                // Vehicles reporting exactly one door get (-1, -1) at once.
                if (GetNumberOfVehicleDoors(vehicle) == 1) return new Tuple<int, float>(-1, -1f);
                var closestDoor = new Tuple<int, float>(-1, -1f);
                var doorNum = -1;
                var distance = 10000f;
                for (int i = 0; i < GetNumberOfVehicleDoors(vehicle); i++)
                {
                    var doorPosition = GetEntryPositionOfDoor(vehicle, i);
                    var doorDistance = GetDistanceBetweenCoords(doorPosition.X, doorPosition.Y, doorPosition.Z, myPos.X, myPos.Y, myPos.Z, true);
                    // 10000 is the starting distance, so any door closer than that wins; doors
                    // farther away leave the (-1, -1) result.
                    if (doorDistance < distance)
                    {
                        doorNum = i;
                        distance = doorDistance;
                        closestDoor = new Tuple<int, float>(doorNum, distance);
                    }
                }
                return closestDoor;
            }

            //get closest player including ped and distance
            public Tuple<Player, double> GetClosestPlayer(PlayerList Players)
            {
                // (null, -1) is returned when no other active, visible player is found.
                Tuple<Player, double> closestPlayerData = new Tuple<Player, double>(null, -1);
                // Players 10000 units or more away are never chosen.
                double closestDistance = 10000;
                Player closestplayer = null;
                foreach (Player player in Players)
                {
                    Ped otherPlayerPed = player.Character;
                    // Excludes inactive network players and the local player's own ped.
                    if (NetworkIsPlayerActive(player.Handle) && (otherPlayerPed.Handle != Game.PlayerPed.Handle))
                    {
                        // Distance is floored to whole units before comparing, so two players at
                        // 3.2 and 3.8 tie at 3 and the first in the list is kept.
                        double distance = Math.Floor(GetDistanceBetweenEntities(Game.PlayerPed, otherPlayerPed));
                        if (distance < closestDistance)
                        {
                            // Invisible players are skipped even when closest.
                            if (otherPlayerPed.IsVisible && otherPlayerPed != Game.PlayerPed)
                            {
                                closestDistance = distance;
                                closestplayer = player;

                            }
                        }
                    }
                }
                if (closestplayer != null)
                {
                    closestPlayerData = new Tuple<Player, double>(closestplayer, closestDistance);
                }
                return closestPlayerData;
            }

            //get closes ped within radius
            public int GetClosestPed(float radius = 10.0f) // gets the closest ped to you within the radius (radius 0-10 for this func because 10.0f is best radius)
            {
                // Same radius-bounded search as GetClosestObject, returning -1 when nothing
                // qualifies.
                float dist = radius; //initial distance
                int closestEnt = -1; //initial entity

                foreach (int i in GetGamePool("CPed")) //for each ped
                {
                    // Leaves out player peds and peds of type 28.
                    if ((!IsPedAPlayer(i) && (GetPedType(i) != 28))) // if it's not a player
                    {
                        var pos = GetEntityCoords(i, false); //gets entity coords
                        var distance = GetDistanceBetweenCoords(pos.X, pos.Y, pos.Z, Game.PlayerPed.Position.X, Game.PlayerPed.Position.Y, Game.PlayerPed.Position.Z, true);
                        if (distance <= radius) //if the ped is within the defined radius
                        {
                            if (distance < dist) //if the ped distance is less then the previous ped distance
                            {
                                dist = distance; //sets new distance
                                closestEnt = i; //sets new entity
                            }
                        }
                    }
                }

                return closestEnt; //returns closest entity
            }

            //get closest ped with min and  within radius
            public int GetClosestPed(float min, float radius = 10.0f) // gets the closest ped within the radius
            {
                float dist = radius; //initial distance
                int closestEnt = -1; //initial entity

                foreach (int i in GetGamePool("CPed")) //for each ped
                {
                    // Also leaves out peds in any vehicle and peds dead or dying, unlike the
                    // single-radius overload.
                    if ((!IsPedAPlayer(i) && GetPedType(i) != 28 && !IsPedInAnyVehicle(i, true))
                        && !IsPedDeadOrDying(i, true)) // if it's not a player
                    {
                        var pos = GetEntityCoords(i, false); //gets entity coords
                        var distance = GetDistanceBetweenCoords(pos.X, pos.Y, pos.Z, Game.PlayerPed.Position.X, Game.PlayerPed.Position.Y, Game.PlayerPed.Position.Z, true);
                        // Peds nearer than min are ignored, so min makes a ring; a ped at 1.5 with
                        // min 2 is skipped.
                        if (distance >= min && distance <= radius) //if the ped is within the defined radius
                        {
                            if (distance < dist) //if the ped distance is less then the previous ped distance
                            {
                                dist = distance; //sets new distance
                                closestEnt = i; //sets new entity
                            }
                        }
                    }
                }

                return closestEnt; //returns closest entity
            }

            //get closest ped base with characters
            public int GetClosestPed_2(float radius = 10.0f) // gets the closest ped base with characters
            {
                float dist = radius; //initial distance
                int closestEnt = -1; //initial entity

                foreach (int i in GetGamePool("CPed")) //for each ped
                {
                    // Only player peds are skipped here; ped type 28 and dead peds are still
                    // candidates.
                    if (IsPedAPlayer(i)) continue; // if it's a player, skip it
                    var pos = GetEntityCoords(i, false); //gets entity coords
                    var distance = GetDistanceBetweenCoords(pos.X, pos.Y, pos.Z, Game.PlayerPed.Position.X, Game.PlayerPed.Position.Y, Game.PlayerPed.Position.Z, true);
                    if (distance <= radius) //if the ped is within the defined radius
                    {
                        if (distance < dist) //if the ped distance is less then the previous ped distance
                        {
                            dist = distance; //sets new distance
                            closestEnt = i; //sets new entity
                        }
                    }
                }

                return closestEnt; //returns closest entity
            }

            //get closest ped inside min and radius with certain models
            public int GetClosestPed(float min, Vector3 coords, uint modelhash, float radius = 10.0f) // gets the closest ped 
            {
                float dist = radius; //initial distance
                int closestEnt = -1; //initial entity

                foreach (int i in GetGamePool("CPed")) //for each ped
                {
                    // Only peds of the given model that are neither players nor dead or dying are
                    // considered.
                    if (!IsPedModel(i, modelhash) || IsPedAPlayer(i) || IsPedDeadOrDying(i, true))
                    {
                        continue;
                    }
                    var pos = GetEntityCoords(i, false); //gets entity coords
                    // Distance is measured from the given coords, not from the player.
                    var distance = GetDistanceBetweenCoords(pos.X, pos.Y, pos.Z, coords.X, coords.Y, coords.Z, true);
                    if (distance >= min && distance <= radius) //if the ped is within the defined radius
                    {
                        if (distance < dist) //if the ped distance is less then the previous ped distance
                        {
                            dist = distance; //sets new distance
                            closestEnt = i; //sets new entity
                        }
                    }
                }

                return closestEnt; //returns closest entity
            }

            //get distance between two entities (OVERLOAD 1)
            public float GetDistanceBetweenEntities(Entity entity1, Entity entity2)
            {
                // The alive flag is true here while the closest-entity searches pass false, so the
                // coordinates may be read differently for dead entities.
                var pos1 = GetEntityCoords(entity1.Handle, true);
                var pos2 = GetEntityCoords(entity2.Handle, true);
                return GetDistanceBetweenCoords(pos1.X, pos1.Y, pos1.Z, pos2.X, pos2.Y, pos2.Z, true);
            }

            //get distance between two entities (OVERLOAD 2)
            public float GetDistanceBetweenEntities(int entity1, int entity2)
            {
                var pos1 = GetEntityCoords(entity1, true);
                var pos2 = GetEntityCoords(entity2, true);
                return GetDistanceBetweenCoords(pos1.X, pos1.Y, pos1.Z, pos2.X, pos2.Y, pos2.Z, true);
            }

            //get distance between two points opt. 3rd arg true/false for height
            public float GetDistanceBetweenPoints(Vector3 point1, Vector3 point2, bool useZ = true)
            {
                // With useZ false the height difference is dropped and only horizontal distance is
                // returned.
                return GetDistanceBetweenCoords(point1.X, point1.Y, point1.Z, point2.X, point2.Y, point2.Z, useZ);
            }

            //gets entity in front of you
            public int GetEntityInFrontOfYou(float Distance) //"HANDLE"
            {
                // Target point lies Distance units straight ahead of the player ped along its
                // local Y axis.
                var ForwardPoint = GetOffsetFromEntityInWorldCoords(Game.PlayerPed.Handle, 0.0f, Distance, 0.0f);
                var p = Game.PlayerPed.Position;
                // The player ped is passed as the entity to ignore, so the ray does not hit the
                // caller itself.
                var lospoint = CastRayPointToPoint(p.X, p.Y, p.Z, ForwardPoint.X, ForwardPoint.Y, ForwardPoint.Z, 1, Game.PlayerPed.Handle, 4);
                bool foundEntity = false;
                Vector3 EntityPosition = Vector3.Zero;
                Vector3 SurfacePosition = Vector3.Zero;
                int EntityHit = -1;
                // The result is read in the same frame as the cast, so EntityHit may still be -1
                // while the probe is pending.
                GetRaycastResult(lospoint, ref foundEntity, ref EntityPosition, ref SurfacePosition, ref EntityHit);
                // -1 or 0 means nothing was found; foundEntity is not checked.
                return EntityHit;
            }

            //perform raycast from camera
            public async Task<Vector3> RaycastFromCamera(int flag)
            {
                Vector3 coords = Vector3.Zero;
                Vector3 normal = Vector3.Zero;
                // The screen centre is projected to a world point and direction, which is where
                // the crosshair sits.
                GetWorldCoordFromScreenCoord(0.5f, 0.5f, ref coords, ref normal);

                bool hit = false;
                Vector3 endCoords = Vector3.Zero;
                Vector3 surfaceNormal = Vector3.Zero;
                int entityHit = -1;

                // The probe runs 10 units along the screen-centre normal.
                Vector3 destination = coords + (normal * 10.0f);
                int playerPed = PlayerPedId();
                int handle = StartShapeTestLosProbe(coords.X, coords.Y, coords.Z,
                                                    destination.X, destination.Y, destination.Z,
                                                    flag, playerPed, 4);

                // Polls once per frame until the result leaves status 1; any other status returns,
                // including failures where endCoords stays zero.
                while (true)
                {
                    await Delay(0);
                    var result = GetShapeTestResult(handle, ref hit, ref endCoords, ref surfaceNormal, ref entityHit);

                    if (result != 1)
                    {
                        return endCoords;
                    }
                }
            }

            //get coordinates where crosshair is pointing
            public Vector3 GetCameraNormal()
            {
                // Only the normal is returned; the location is discarded despite the method's
                // purpose.
                Vector3 location = Vector3.Zero;
                Vector3 normal = Vector3.Zero;
                GetWorldCoordFromScreenCoord(0.5f, 0.5f, ref location, ref normal);

                return normal;
            }

            //Get all vehicles sorted by distance
            public List<int> GetNearbyVehiclesByDistance(Vector3 origin, float radius)
            {
                List<int> entities = new List<int>();
                foreach (Vehicle entity in World.GetAllVehicles())
                {
                    // Compares squared distances to avoid a square root; radius 5 is tested
                    // against 25.
                    if (entity.Position.DistanceToSquared(origin) <= (radius * radius))
                    {
                        entities.Add(entity.Handle);
                    }
                }

                // Nearest first.
                entities.Sort((a, b) => GetEntityCoords(a, false).DistanceToSquared(origin).CompareTo(GetEntityCoords(b, false).DistanceToSquared(origin)));
                return entities;
            }

            //get all players and filter sort by distance
            public List<int> GetNearbyPlayersByDistance(Vector3 origin, float radius)
            {
                List<int> entities = new List<int>();
                foreach (Ped entity in World.GetAllPeds())
                {
                    // Includes the local player's own ped when it lies within the radius.
                    if (entity.IsPlayer && entity.Position.DistanceToSquared(origin) <= (radius * radius))
                    {
                        entities.Add(entity.Handle);
                    }
                }

                entities.Sort((a, b) => GetEntityCoords(a, false).DistanceToSquared(origin).CompareTo(GetEntityCoords(b, false).DistanceToSquared(origin)));
                return entities;
            }

            //if player is in front of vehicle
            public bool IsPlayerInFrontOfVehicle(Player player, Vehicle vehicle)
            {
                // Measures from the engine bone when the model has one.
                Vector3 bonepos = GetWorldPositionOfEntityBone(vehicle.Handle, GetEntityBoneIndexByName(vehicle.Handle, "engine"));
                // A zero result from the bone lookup falls back to the vehicle origin.
                if (bonepos == Vector3.Zero) bonepos = vehicle.Position;
                Vector3 forward = vehicle.ForwardVector;
                Vector3 playerPos = player.Character.Position;
                Vector3 dir = playerPos - bonepos;
                dir.Normalize();
                // A positive dot product means the player is on the forward side of the plane
                // through the bone, at any distance and sideways offset.
                float result = Vector3.Dot(forward, dir);
                return result > 0f;
            }

            //get the closes player in a vehicle
            public Tuple<Player, double> GetClosestPlayerInVehicle(PlayerList Players)
            {
                Tuple<Player, double> closestPlayerData = new Tuple<Player, double>(null, -1);
                double closestDistance = 10000;
                Player closestplayer = null;
                foreach (Player player in Players)
                {
                    Ped otherPlayerPed = player.Character;
                    // CurrentVehicle null excludes players on foot; otherwise the same rules as
                    // GetClosestPlayer apply.
                    if (NetworkIsPlayerActive(player.Handle) && (otherPlayerPed.Handle != Game.PlayerPed.Handle) && player.Character.CurrentVehicle != null)
                    {
                        double distance = Math.Floor(GetDistanceBetweenEntities(Game.PlayerPed, otherPlayerPed));
                        if (distance < closestDistance)
                        {
                            if (otherPlayerPed.IsVisible && otherPlayerPed != Game.PlayerPed)
                            {
                                closestDistance = distance;
                                closestplayer = player;

                            }
                        }
                    }
                }
                if (closestplayer != null)
                {
                    closestPlayerData = new Tuple<Player, double>(closestplayer, closestDistance);
                }
                return closestPlayerData;
            }
            //get vehicle angle
            public Dictionary<float, float> GetAngle(Vehicle veh)
            {
                Vector3 velocity = veh.Velocity;

                // Calculate the UYAW of velocity
                float uvel = (float)Math.Sqrt((velocity.X * velocity.X) + (velocity.Y * velocity.Y));
                // check if the speed of vehicle is not low
                if (veh.Speed < 1.0f) return null;

                // Get rotation of vehicle
                Vector3 rotation = veh.Rotation;
                // Degrees to radians for the yaw.
                float rad = ((float)Math.PI * rotation.Z) / 180.0f;
                // -sin and cos of the yaw give the vehicle's forward direction in the plane.
                float sn = (float)-Math.Sin(rad);
                float cs = (float)Math.Cos(rad);

                // normalize = normalize vectors + do dot product
                float dot_normal = ((sn * velocity.X) + (cs * velocity.Y)) / uvel;

                // Looking backwards
                if (dot_normal > 0.966f || dot_normal < 0.0f) return null;

                // calculate angle
                Dictionary<float, float> result = new Dictionary<float, float>();
                // Key is half the slip angle in degrees and value is the horizontal speed; a 60
                // degree slip gives key 30.
                result.Add((float)Math.Acos(dot_normal) * 0.5f * 57.295775f, uvel);
                return result;
            }

            //this will return the player's forward velocity
            public class ForwardVelocity
            {
                public float x { get; set; }
                public float y { get; set; }
            }
            public ForwardVelocity Fwv(int entity)
            {
                // Adding 90 turns the heading into an angle from the X axis so cos and sin below
                // give X and Y.
                float heading = GetEntityHeading(entity) + 90.0f;

                // Values below zero wrap into 0 to 360; for example -30 becomes 330.
                if (heading < 0.0)
                {
                    heading = 360.0f + heading;
                }

                heading = heading * 0.0174533f; // convert it to radian

                ForwardVelocity result = new ForwardVelocity();
                // The direction is scaled to a length of 2.
                result.x = (float)Math.Cos(heading) * 2.0f;
                result.y = (float)Math.Sin(heading) * 2.0f;

                return result;
            }

            //get bearing from 2 points
            public float GetBearing(Vector3 a, Vector3 b)
            {
                // Differences run from b to a, so the bearing describes a relative to b.
                double deltaxab = (a.X - b.X);
                double deltayab = (a.Y - b.Y);
                double degree = Math.Atan2(deltaxab, deltayab) * (180.0 / Math.PI);

                // Folds it into 0..180, the unsigned angle between a - b and -Y.
                double bearing = Math.Abs(((degree % 360.0 + 360.0) % 360.0) - 180.0);
                return (float)bearing;
            }

            //draw 3d text above players head
            public void DrawText3D(Vector3 coords, string text, float offsetY = 0)
            {
                float screenX = 0f; float screenY = 0f;
                // Nothing is drawn when the point is off screen.
                if (!World3dToScreen2d(coords.X, coords.Y, coords.Z + offsetY, ref screenX, ref screenY)) return;
                SetTextScale(0.3f, 0.3f);
                SetTextFont(0);
                SetTextProportional(true);
                SetTextColour(255, 255, 255, 255);
                SetTextDropshadow(0, 0, 0, 0, 255);
                SetTextEdge(2, 0, 0, 0, 150);
                SetTextDropShadow();
                SetTextOutline();
                // The "STRING" entry plus one text component is the form the native text drawing
                // expects before DrawText.
                SetTextEntry("STRING");
                SetTextCentre(true);
                AddTextComponentString(text);
                DrawText(screenX, screenY);
            }
            


            //notifystuff
            public async Task Notify(string message, string type)
            {
                // A new Client is created only when no instance exists; that object is not
                // registered as a running script.
                var container = Client.Instance ?? new Client();
                // Not awaited and returns at once, so the task completes before the notification
                // closes.
                container.NotifyFunc(message, type);
            }
            public async Task Notify(string message, string type, int timeOut)
            {
                var container = Client.Instance ?? new Client();
                container.NotifyFunc(message, type, timeOut);
                // Waits the full timeout so awaiting this overload lasts as long as the
                // notification.
                await Delay(timeOut);

            }

            //drwatext
            public async Task DrawNuiText(string message, string color = "255,255,255,1",float x = 0.5f, float y = 0.5f, string align = "left", int timeout = 4000, bool show = true)
            {
                NuiMessage msg = new NuiMessage();
                // The NUI page routes on action and then secondaryaction, so both must match what
                // it listens for.
                msg.action = "bdutil";
                msg.secondaryaction = "BD_DisplayText";
                msg.message = message;
                msg.y = y;
                msg.x = x;
                // Timeout is sent to the page as timer; this method itself does not wait.
                msg.timer = timeout;
                msg.value = show;
                msg.color = color;
                msg.align = align;
                // Property names are serialised as written, in lower case, so renaming them
                // changes the keys the page receives.
                SendNuiMessage(JsonConvert.SerializeObject(msg));
            }
            

            public class NuiMessage
            {
                public string action { get; set; }
                public string secondaryaction { get; set; }
                public bool value { get; set; }
                public string message { get; set; }
                public  float x { get; set; }
                public float y { get; set; }
                public int timer { get; set; }
                public string color { get; set; }
                public string align { get; set; }
            }






            //3d artists struff
            public Vector3 RotationToDirection(Vector3 rotation)
            {
                // Degrees to radians for each axis.
                Vector3 adjustedRotation = new Vector3(0.017453292f * rotation.X, 0.017453292f * rotation.Y, 0.017453292f * rotation.Z);
                // Pitch X scales the horizontal part and gives the vertical part; roll Y is
                // unused. Pitch 0 and yaw 0 give (0, 1, 0).
                Vector3 direction = new Vector3(-(float)Math.Sin(adjustedRotation.Z) * Math.Abs((float)Math.Cos(adjustedRotation.X)),
                    (float)Math.Cos(adjustedRotation.Z) * Math.Abs((float)Math.Cos(adjustedRotation.X)),
                    (float)Math.Sin(adjustedRotation.X));
                return direction;
            }

            //gameplay camera raycast
            public Objects.RayCastObj RayCastGameplayCamera(float distance)
            {
                // Rotation order 2 must match the order RotationToDirection assumes.
                Vector3 cameraRotation = GetGameplayCamRot(2);
                Vector3 cameraCoord = GetGameplayCamCoord();
                Vector3 direction = RotationToDirection(cameraRotation);
                Vector3 destination = cameraCoord + direction * distance;

                // Flags -1 test against everything, and -1 as the ignore entity means the player
                // ped can be hit.
                var handle = StartShapeTestRay(cameraCoord.X, cameraCoord.Y, cameraCoord.Z, destination.X, destination.Y,
                    destination.Z, -1, -1, 1);
                bool hit = false;
                Vector3 hitPosition = Vector3.Zero;
                int entity = -1;
                Vector3 surfaceNormal = Vector3.Zero;
                // The result is read straight after starting the test, so hit may still be false
                // while the test is pending.
                GetShapeTestResult(handle, ref hit, ref hitPosition, ref surfaceNormal, ref entity);
                Objects.RayCastObj obj = new Objects.RayCastObj();
                obj.hit = hit;
                obj.hitPosition = hitPosition;
                obj.entity = entity;
                return obj;
            }

            /// <summary>
            /// Try to get the entity id from an targetdata
            /// </summary>
            /// <param name="data"></param>
            /// <returns></returns>
            public int GetEntityFromTargetData(object data)
            {
                try
                {
                    // Dictionary data with an "entity" key is read directly; other objects fall
                    // back to dynamic member access.
                    if (data is IDictionary<string, object> dict && dict.TryGetValue("entity", out var val))
                        return Convert.ToInt32(val);
                    return Convert.ToInt32(((dynamic)data).entity);
                }
                catch { return 0; }
            }


            //ox_target

            //register event only once
            private static readonly HashSet<string> _wiredOnSelectEvents = new HashSet<string>();
            private void WireOnSelectEvent(OxTargetOption option)
            {
                // Without an instance or a callback there is nothing to subscribe, and Name and
                // Event stay unset.
                if (Client.Instance == null || option == null || option.OnSelect == null)
                    return;

                // ensure required props exist
                if (string.IsNullOrWhiteSpace(option.Name))
                    option.Name = "bdutils:" + Guid.NewGuid().ToString("N");

                if (string.IsNullOrWhiteSpace(option.Event))
                    option.Event = $"bdutils:ox:{option.Name}:select";

                // already wired for this event name? skip
                if (_wiredOnSelectEvents.Contains(option.Event))
                    return;

                // The closure captures this option object, so later edits to its OnSelect or
                // CanInteract take effect on the next event.
                Client.Instance.EventHandlers[option.Event] += new Action<object>((data) =>
                {
                    try
                    {
                        // A false CanInteract result drops the selection silently.
                        if (option.CanInteract != null && !option.CanInteract(data))
                            return;

                        // Exceptions from user callbacks are logged so they do not escape into the
                        // event dispatcher.
                        option.OnSelect?.Invoke(data);
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine($"[bdutils] OnSelect error ({option.Name}): {ex}");
                    }
                });

                // Recorded only after the handler is added.
                _wiredOnSelectEvents.Add(option.Event);
            }

            /// <summary>
            /// Add an global vehicle
            /// </summary>
            /// <param name="option"></param>
            /// <param name="update"></param>
            /// <param name="remove"></param>
            public async void OxTarget_GlobalVehicle(OxTargetOption option, bool update = false, bool remove = false)
            {
                if (Client.Instance is null)
                {
                    Debug.WriteLine("Client.Instance is null; ox_target unavailable.");
                    return;
                }

                // Name is required because the remove call below identifies the target by name.
                if (option == null || string.IsNullOrWhiteSpace(option.Name))
                {
                    Debug.WriteLine("OxTarget_GlobalVehicle requires option.Name.");
                    return;
                }

                // Wired before ToDictionary so an auto-filled Event is included in the payload.
                WireOnSelectEvent(option);

                dynamic ox = Client.Instance.Exports["ox_target"];

                if (update || remove)
                {
                    // update removes the old registration first so the add below replaces it
                    // instead of duplicating it.
                    ox.removeGlobalVehicle(option.Name);
                    // Short pause between remove and add.
                    await Delay(100);
                }

                // remove only unregisters; the local event subscription set earlier stays in
                // place.
                if (remove) return;

                // The export is given an array of option tables even for a single option.
                object[] options = new object[] { option.ToDictionary() };
                ox.addGlobalVehicle(options);
            }

            /// <summary>
            /// Add an global ped
            /// </summary>
            /// <param name="option"></param>
            /// <param name="update"></param>
            /// <param name="remove"></param>
            public async void OxTarget_GlobalPed(OxTargetOption option, bool update = false, bool remove = false)
            {
                if (Client.Instance is null)
                {
                    Debug.WriteLine("Client.Instance is null; ox_target unavailable.");
                    return;
                }

                if (option == null || string.IsNullOrWhiteSpace(option.Name))
                {
                    Debug.WriteLine("OxTarget_GlobalPed requires option.Name.");
                    return;
                }

                WireOnSelectEvent(option);

                dynamic ox = Client.Instance.Exports["ox_target"];

                if (update || remove)
                {
                    ox.removeGlobalPed(option.Name);
                    await Delay(100);
                }

                if (remove) return;

                object[] options = new object[] { option.ToDictionary() };
                ox.addGlobalPed(options);
            }

            /// <summary>
            /// Add an global player
            /// </summary>
            /// <param name="option"></param>
            /// <param name="update"></param>
            /// <param name="remove"></param>
            public async void OxTarget_GlobalPlayer(OxTargetOption option, bool update = false, bool remove = false)
            {
                if (Client.Instance is null)
                {
                    Debug.WriteLine("Client.Instance is null; ox_target unavailable.");
                    return;
                }

                if (option == null || string.IsNullOrWhiteSpace(option.Name))
                {
                    Debug.WriteLine("OxTarget_GlobalPlayer requires option.Name.");
                    return;
                }

                WireOnSelectEvent(option);

                dynamic ox = Client.Instance.Exports["ox_target"];

                if (update || remove)
                {
                    ox.removeGlobalPlayer(option.Name);
                    await Delay(100);
                }

                if (remove) return;

                object[] options = new object[] { option.ToDictionary() };
                ox.addGlobalPlayer(options);
            }

            /// <summary>
            /// Add an global ped model target
            /// </summary>
            /// <param name="model"></param>
            /// <param name="option"></param>
            /// <param name="update"></param>
            /// <param name="remove"></param>
            public async void OxTarget_Model(string model, OxTargetOption option, bool update = false, bool remove = false)
            {
                if (Client.Instance is null)
                {
                    Debug.WriteLine("Client.Instance is null; ox_target unavailable.");
                    return;
                }

                if (option == null || string.IsNullOrWhiteSpace(option.Name))
                {
                    Debug.WriteLine("OxTarget_Model requires option.Name.");
                    return;
                }

                WireOnSelectEvent(option);

                dynamic ox = Client.Instance.Exports["ox_target"];

                if (update || remove)
                {
                    ox.removeModel(model, option.Name);
                    await Delay(100);
                }

                if (remove) return;

                object[] options = new object[] { option.ToDictionary() };
                ox.addModel(model, options);
            }

            /// <summary>
            /// Add an ox_target for each entity
            /// </summary>
            /// <param name="entityNetId"></param>
            /// <param name="option"></param>
            /// <param name="update"></param>
            /// <param name="remove"></param>
            public async void OxTarget_Entity(int entityNetId, OxTargetOption option, bool update = false, bool remove = false)
            {
                if (Client.Instance is null)
                {
                    Debug.WriteLine("Client.Instance is null; ox_target unavailable.");
                    return;
                }

                if (option == null || string.IsNullOrWhiteSpace(option.Name))
                {
                    Debug.WriteLine("OxTarget_Entity requires option.Name.");
                    return;
                }

                WireOnSelectEvent(option);

                dynamic ox = Client.Instance.Exports["ox_target"];

                if (update || remove)
                {
                    ox.removeEntity(entityNetId, option.Name);
                    await Delay(100);
                }

                if (remove) return;

                object[] options = new object[] { option.ToDictionary() };
                // The entity id is passed as given to the export's network-entity add.
                ox.addEntity(entityNetId, options);
            }

            /// <summary>
            /// Add an ox_target for each local entity
            /// </summary>
            /// <param name="entityId"></param>
            /// <param name="option"></param>
            /// <param name="update"></param>
            /// <param name="remove"></param>
            public async void OxTarget_LocalEntity(int entityId, OxTargetOption option, bool update = false, bool remove = false)
            {
                if (Client.Instance is null)
                {
                    Debug.WriteLine("Client.Instance is null; ox_target unavailable.");
                    return;
                }

                if (option == null || string.IsNullOrWhiteSpace(option.Name))
                {
                    Debug.WriteLine("OxTarget_Entity requires option.Name.");
                    return;
                }

                WireOnSelectEvent(option);

                dynamic ox = Client.Instance.Exports["ox_target"];

                if (update || remove)
                {
                    ox.removeLocalEntity(entityId, option.Name);
                    await Delay(100);
                }

                if (remove) return;

                object[] options = new object[] { option.ToDictionary() };
                // The id is used as a local entity handle, not a network id.
                ox.addLocalEntity(entityId, options);
            }


            // Fallback overloads to avoid breaking older calls, passes all of your code + if you want to use it and not have to deal. you can use the below needs only name & event
            public async void OxTarget_GlobalVehicle(string name, string label, string icon, string _event, string[] bones, float distance, bool update = false, bool remove = false) { 
                // Legacy form; Event is set from _event, so WireOnSelectEvent does nothing here
                // because OnSelect is null.
                OxTarget_GlobalVehicle(new OxTargetOption { Name = name, Label = label, Icon = icon, Event = _event, Bones = bones, Distance = distance }, update, remove); 
            }
            public async void OxTarget_GlobalPed(string name, string label, string icon, string _event, string[] bones, float distance, bool update = false, bool remove = false) 
            { 
                OxTarget_GlobalPed(new OxTargetOption { Name = name, Label = label, Icon = icon, Event = _event, Bones = bones, Distance = distance }, update, remove); 
            }
            public async void OxTarget_GlobalPlayer(string name, string label, string icon, string _event, string[] bones, float distance, bool update = false,bool remove = false) 
            { 
                OxTarget_GlobalPlayer(new OxTargetOption { Name = name, Label = label, Icon = icon, Event = _event, Bones = bones, Distance = distance }, update, remove);
            }
            public async void OxTarget_Model(string model, string name, string label, string icon, string _event, string[] bones,float distance, bool update = false, bool remove = false) 
            { 
                OxTarget_Model(model,new OxTargetOption { Name = name, Label = label, Icon = icon, Event = _event, Bones = bones, Distance = distance }, update, remove); 
            }
            public async void OxTarget_Entity(int entityNetId, string name, string label, string icon, string _event, string[] bones, float distance, bool update = false, bool remove = false) 
            { 
                OxTarget_Entity(entityNetId, new OxTargetOption { Name = name, Label = label, Icon = icon, Event = _event, Bones = bones, Distance = distance }, update, remove); 
            }

            /// <summary>
            /// Options bag for all ox_target registrations.
            /// Prefer passing an instance of this to your new overloads.
            /// </summary>
            public class OxTargetOption
            {
                // Identity
                public string Name { get; set; }              // globals need a stable name
                public string Label { get; set; }
                public string Icon { get; set; }              // e.g "fa-solid fa-screwdriver-wrench"
                public string IconColor { get; set; }         // e.g "#ff0000"
                /// <summary>
                /// Nullable so an unset distance is left out of the payload.
                /// </summary>
                public float? Distance { get; set; }

                // Placement/filters
                public object Bones { get; set; }             // string or string[]; model targets prefer lowercased bones
                public Vector3? Offset { get; set; }          // relative to bone/model
                public Vector3? OffsetAbsolute { get; set; }  // absolute world offset
                public float? OffsetSize { get; set; }        // draw size for offset debug

                public object Groups { get; set; }            // string or string[] job groups
                public object Items { get; set; }            // string or string[] (accepted by ox; often shown as fallback)
                public bool? AnyItem { get; set; }

                // Menus / actions
                public string MenuName { get; set; }          // id of context menu (for context defs)
                public string OpenMenu { get; set; }          // e.g "inventory" to open ox context from item select

                // Server-side hook (recommended for real actions)
                public string Export { get; set; }            // resource:export
                public string Event { get; set; }            // client event name (auto-wired by helper)
                public string ServerEvent { get; set; }      // server event
                public string Command { get; set; }          // "/something" or named command

                // C#-only convenience
                public Action<object> OnSelect { get; set; }       // hooked to "Event" for you
                public Func<object, bool> CanInteract { get; set; }  // custom predicate

                /// <summary>
                /// Anything extra you want to forward (kept generic so you can evolve without engine changes).
                /// </summary>
                public Dictionary<string, object> Extra { get; set; }
                /// <summary>
                /// Builds the table sent to the export; null and blank values are left out so the
                /// receiver sees only set fields.
                /// </summary>
                internal  Dictionary<string, object> ToDictionary()
                {
                    // Use case-insensitive comparer to avoid dupes like "name" vs "Name"
                    var d = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

                    // Local helpers
                    void Add(string k, object v, ref Dictionary<string, object> dict)
                    {
                        if (v == null) return;
                        // Blank strings are treated as missing.
                        if (v is string s && string.IsNullOrWhiteSpace(s)) return;
                        dict[k] = v;
                    }
                    // Vectors are sent as x, y, z maps because the export receives plain tables.
                    Dictionary<string, float> Vec(Vector3 v) => new Dictionary<string, float>
                    {
                        ["x"] = v.X,
                        ["y"] = v.Y,
                        ["z"] = v.Z
                    };

                    // Identity / UI
                    Add("name", Name, ref d);
                    Add("label", Label, ref d);
                    Add("icon", Icon, ref d);
                    Add("iconColor", IconColor, ref d);
                    if (Distance.HasValue) Add("distance", Distance.Value, ref d);

                    // Placement / filters (use ox-compatible keys)
                    if (Bones != null) Add("bones", Bones, ref d);
                    if (Offset.HasValue) Add("offset", Vec(Offset.Value), ref d);
                    if (OffsetAbsolute.HasValue) Add("offsetAbsolute", Vec(OffsetAbsolute.Value), ref d);
                    if (OffsetSize.HasValue) Add("offsetSize", OffsetSize.Value, ref d);

                    if (Groups != null) Add("groups", Groups, ref d);       // job groups
                    if (Items != null) Add("items", Items, ref d);        // items requirement
                    if (AnyItem.HasValue) Add("anyItem", AnyItem.Value, ref d);

                    // Menus / actions
                    Add("menuName", MenuName, ref d);
                    Add("openMenu", OpenMenu, ref d);

                    // Server-side hooks
                    Add("export", Export, ref d);
                    Add("event", Event, ref d);           // wired by WireOnSelectEvent
                    Add("serverEvent", ServerEvent, ref d);
                    Add("command", Command, ref d);

                    // Bring in any extras (won't overwrite known keys)
                    if (Extra != null)
                    {
                        // Extras never overwrite known keys and null extras are skipped.
                        foreach (var kv in Extra)
                        {
                            if (!d.ContainsKey(kv.Key) && kv.Value != null)
                                d[kv.Key] = kv.Value;
                        }
                    }

                    return d;
                }
            }


            /// <summary>
            /// Wraps DrawBoundingBox
            /// </summary>
            /// <param name="ent"></param>
            /// <param name="r"></param>
            /// <param name="g"></param>
            /// <param name="b"></param>
            /// <param name="a"></param>
            public void DrawEntityBoundingBox(Entity ent, int r, int g, int b, int a)
            {
                // The eight corner points come from the model's dimensions in world space.
                var entityCoords = GetEntityBoundingBox(ent.Handle);
                DrawBoundingBox(entityCoords, r, g, b, a);
            }

            //debugging
            internal static Vector3[] GetEntityBoundingBox(int entity)
            {
                // Corners 0-3 are the low Z face and 4-7 the high Z face, in the same order; the
                // polygon and edge tables index them by that layout.
                Vector3 min = Vector3.Zero;
                Vector3 max = Vector3.Zero;
                GetModelDimensions((uint)GetEntityModel(entity), ref min, ref max);

                var coords = new Vector3[]
                {
            GetOffsetFromEntityInWorldCoords(entity, min.X - 0.001f, min.Y - 0.001f, min.Z - 0.001f),
            GetOffsetFromEntityInWorldCoords(entity, max.X + 0.001f, min.Y - 0.001f, min.Z - 0.001f),
            GetOffsetFromEntityInWorldCoords(entity, max.X + 0.001f, max.Y + 0.001f, min.Z - 0.001f),
            GetOffsetFromEntityInWorldCoords(entity, min.X - 0.001f, max.Y + 0.001f, min.Z - 0.001f),
            GetOffsetFromEntityInWorldCoords(entity, min.X - 0.001f, min.Y - 0.001f, max.Z + 0.001f),
            GetOffsetFromEntityInWorldCoords(entity, max.X + 0.001f, min.Y - 0.001f, max.Z + 0.001f),
            GetOffsetFromEntityInWorldCoords(entity, max.X + 0.001f, max.Y + 0.001f, max.Z + 0.001f),
            GetOffsetFromEntityInWorldCoords(entity, min.X - 0.001f, max.Y + 0.001f, max.Z + 0.001f)
                };

                return coords;
            }
            private static void DrawBoundingBox(Vector3[] box, int r, int g, int b, int a)
            {
                // Get edge and polycoll matrix
                Vector3[][] polyCollMatrix = GetBoundingBoxPolyMatrix(box);
                Vector3[][] edgeCollMatrix = GetBoundingBoxEdgeMatrix(box);

                // Faces are drawn at fixed alpha 50 so the entity shows through; the a argument is
                // not used.
                DrawPolyMatrix(polyCollMatrix, r, g, b, 50);
                // Edges are always opaque white whatever colour is passed.
                DrawEdgeMatrix(edgeCollMatrix, 255, 255, 255, 255);
            }
            private static Vector3[][] GetBoundingBoxPolyMatrix(Vector3[] box)
            {
                // Each face is split into two triangles; vertex order sets which side is visible,
                // so reordering can hide faces.
                return new Vector3[][]
                {
                    // Back
                    new[] { box[2], box[1], box[0] },
                    new[] { box[3], box[2], box[0] },

                    // Front
                    new[] { box[4], box[5], box[6] },
                    new[] { box[4], box[6], box[7] },

                    // Right
                    new[] { box[2], box[3], box[6] },
                    new[] { box[7], box[6], box[3] },

                    // Left
                    new[] { box[0], box[1], box[4] },
                    new[] { box[5], box[4], box[1] },

                    // Top
                    new[] { box[1], box[2], box[5] },
                    new[] { box[2], box[6], box[5] },

                    // Bottom
                    new[] { box[4], box[7], box[3] },
                    new[] { box[4], box[3], box[0] }
                };
            }
            private static Vector3[][] GetBoundingBoxEdgeMatrix(Vector3[] box)
            {
                return new Vector3[][]
                {
                    // Bottom
                    new[] { box[0], box[1] },
                    new[] { box[1], box[2] },
                    new[] { box[2], box[3] },
                    new[] { box[3], box[0] },

                    // Top
                    new[] { box[4], box[5] },
                    new[] { box[5], box[6] },
                    new[] { box[6], box[7] },
                    new[] { box[7], box[4] },

                    // Legs
                    new[] { box[0], box[4] },
                    new[] { box[1], box[5] },
                    new[] { box[2], box[6] },
                    new[] { box[3], box[7] }
                };
            }
            private static void DrawPolyMatrix(Vector3[][] polyCollection, int r, int g, int b, int a)
            {
                foreach (var poly in polyCollection)
                {
                    // Each entry must hold at least three points.
                    var x1 = poly[0].X;
                    var y1 = poly[0].Y;
                    var z1 = poly[0].Z;
                    var x2 = poly[1].X;
                    var y2 = poly[1].Y;
                    var z2 = poly[1].Z;
                    var x3 = poly[2].X;
                    var y3 = poly[2].Y;
                    var z3 = poly[2].Z;

                    DrawPoly(x1, y1, z1, x2, y2, z2, x3, y3, z3, r, g, b, a);
                }
            }
            private static void DrawEdgeMatrix(Vector3[][] linesCollection, int r, int g, int b, int a)
            {
                foreach (var line in linesCollection)
                {
                    // Each entry must hold at least two points.
                    var x1 = line[0].X;
                    var y1 = line[0].Y;
                    var z1 = line[0].Z;
                    var x2 = line[1].X;
                    var y2 = line[1].Y;
                    var z2 = line[1].Z;
                    DrawLine(x1, y1, z1, x2, y2, z2, r, g, b, a);
                }
            }


        }





        #endregion
        #endregion

        #region Functions

        #region Regular
        #region NOTIFY_FUNC

        /// <summary>
        /// Tries notification resources in a fixed order and uses the first one in the "started"
        /// state.
        /// </summary>
        public void NotifyFunc(string message, string type, int timeOut=5000)
        {
            if (CitizenFX.Core.Native.API.GetResourceState("TelleRen-Notify") == "started")
            {
                // Keys are camel case because the anonymous object is passed to the export as a
                // table.
                Exports["TelleRen-Notify"].bdNotify(new { message, type, timeOut, progress = true });
            }
            else if (CitizenFX.Core.Native.API.GetResourceState("pNotify") == "started")
            {
                // This resource uses text and timeout in place of message and timeOut.
                Exports["pNotify"].SendNotification(new { text = message, type, timeout = timeOut });
            }
            else
            {
                // Without either resource a native feed notification is shown; type and timeOut
                // are ignored.
                SetNotificationTextEntry("STRING");
                AddTextComponentString(message);
                DrawNotification(true, false);
            }
        }

        #endregion

        #endregion

        #endregion
    }
}
