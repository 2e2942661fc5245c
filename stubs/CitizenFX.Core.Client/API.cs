// Stand-in for the game client's natives (part of the client-side CitizenFX.Core stand-in; see
// Client.cs). Each computes from the host's tables; the ones that only draw or configure record
// their call in ClientHost.Calls. Headings are in degrees, with 0 facing +Y and 90 facing -X.
using System;
using System.Linq;
using static CitizenFX.Core.ClientHost;

namespace CitizenFX.Core.Native
{
    public static partial class API
    {
        // the game's time, its randomness and its hashes
        public static int GetGameTimer() => Now;
        public static int GetRandomIntInRange(int startRange, int endRange) => ClientHost.Random.Next(startRange, endRange);

        public static int GetHashKey(string name)
        {
            uint hash = 0;
            foreach (char c in name.ToLowerInvariant())
            {
                hash += c;
                hash += hash << 10;
                hash ^= hash >> 6;
            }
            hash += hash << 3;
            hash ^= hash >> 11;
            hash += hash << 15;
            return (int)hash;
        }

        // streaming
        public static void RequestModel(uint model) => requested.Add(model);
        public static bool HasModelLoaded(uint model) => loaded.Contains(model);
        public static void SetModelAsNoLongerNeeded(uint model) => loaded.Remove(model);
        public static void RequestAnimDict(string animDict) => requested.Add((uint)GetHashKey(animDict));
        public static bool HasAnimDictLoaded(string animDict) => loaded.Contains((uint)GetHashKey(animDict));
        public static void RequestNamedPtfxAsset(string fxName) => requested.Add((uint)GetHashKey(fxName));
        public static bool HasNamedPtfxAssetLoaded(string fxName) => loaded.Contains((uint)GetHashKey(fxName));

        // entities
        public static int CreatePed(int pedType, uint modelHash, float x, float y, float z, float heading, bool isNetwork, bool bScriptHostPed)
        {
            if (!loaded.Contains(modelHash))
                return 0;
            EntityData ped = Create("CPed", modelHash, x, y, z, heading, isNetwork);
            ped.PedType = pedType;
            return ped.Handle;
        }

        public static bool DoesEntityExist(int entity) => Entities.ContainsKey(entity);

        public static void DeleteEntity(ref int entity)
        {
            Entities.Remove(entity);
            entity = 0;
        }

        public static int[] GetGamePool(string poolName) => Entities.Values.Where(e => e.Kind == poolName).Select(e => e.Handle).ToArray();
        public static int GetEntityModel(int entity) => (int)(Get(entity)?.Model ?? 0);
        public static float GetEntityHeading(int entity) => Get(entity)?.Heading ?? 0;
        public static bool IsEntityInWater(int entity) => Get(entity) is EntityData e && Water(e.X, e.Y);

        public static Vector3 GetEntityCoords(int entity, bool alive) =>
            Get(entity) is EntityData e ? new Vector3(e.X, e.Y, e.Z) : Vector3.Zero;

        public static Vector3 GetOffsetFromEntityInWorldCoords(int entity, float offsetX, float offsetY, float offsetZ)
        {
            double h = GetEntityHeading(entity) * Math.PI / 180;
            var right = new Vector3((float)Math.Cos(h), (float)Math.Sin(h), 0);
            var forward = new Vector3(-(float)Math.Sin(h), (float)Math.Cos(h), 0);
            return GetEntityCoords(entity, true) + right * offsetX + forward * offsetY + new Vector3(0, 0, offsetZ);
        }

        /// <summary>Vehicles have no bones here: no index, and the zero vector for it.</summary>
        public static int GetEntityBoneIndexByName(int entity, string boneName) => -1;
        public static Vector3 GetWorldPositionOfEntityBone(int entity, int boneIndex) => Vector3.Zero;

        /// <summary>
        /// Every model gets the same box from -0.5,-0.5,-1 to 0.5,0.5,1 in this stub, unlike the
        /// game, which gives each model its own dimensions.
        /// </summary>
        public static void GetModelDimensions(uint modelHash, ref Vector3 minimum, ref Vector3 maximum)
        {
            minimum = new Vector3(-0.5f, -0.5f, -1);
            maximum = new Vector3(0.5f, 0.5f, 1);
        }

        // peds
        public static bool IsPedAPlayer(int ped) => Get(ped)?.IsPlayer ?? false;
        public static int GetPedType(int ped) => Get(ped)?.PedType ?? 0;
        public static bool IsPedModel(int ped, uint modelHash) => Get(ped)?.Model == modelHash;
        public static bool IsPedDeadOrDying(int ped, bool p1) => Get(ped)?.Dead ?? false;
        public static bool IsPedInAnyVehicle(int ped, bool atGetIn) => Get(ped)?.Vehicle > 0;
        public static void ClonePedToTarget(int ped, int targetPed) => Note(nameof(ClonePedToTarget), ped, targetPed);
        public static void SetPedDefaultComponentVariation(int ped) => Note(nameof(SetPedDefaultComponentVariation), ped);
        public static void SetPedDropsWeaponsWhenDead(int ped, bool toggle) => Note(nameof(SetPedDropsWeaponsWhenDead), ped, toggle);
        public static void SetPedMoney(int ped, int amount) => Note(nameof(SetPedMoney), ped, amount);
        public static void SetPedCombatAttributes(int ped, int attributeIndex, bool enabled) => Note(nameof(SetPedCombatAttributes), ped, attributeIndex, enabled);
        public static void SetPedFleeAttributes(int ped, int attributeFlags, bool enable) => Note(nameof(SetPedFleeAttributes), ped, attributeFlags, enable);
        public static void SetPedCombatRange(int ped, int p1) => Note(nameof(SetPedCombatRange), ped, p1);

        /// <summary>
        /// Only the weapon hash is recorded; ammoCount, isHidden and equipNow are ignored here,
        /// while the game gives the ammo and can equip the weapon.
        /// </summary>
        public static void GiveWeaponToPed(int ped, uint weaponHash, int ammoCount, bool isHidden, bool equipNow) => Get(ped)?.Weapons.Add(weaponHash);

        public static void TaskWanderStandard(int ped, float p1, int p2) => Get(ped)?.Tasks.Add((uint)GetHashKey("SCRIPT_TASK_WANDER_STANDARD"));

        /// <summary>1 while the ped performs the task, 7 when it has none such.</summary>
        public static int GetScriptTaskStatus(int ped, uint taskHash) => Get(ped)?.Tasks.Contains(taskHash) == true ? 1 : 7;

        public static void SetPedRelationshipGroupHash(int ped, uint hash)
        {
            if (Get(ped) is EntityData e)
                e.Group = hash;
        }

        public static void SetRelationshipBetweenGroups(int relationship, uint group1, uint group2) => Relationships[(group1, group2)] = relationship;

        // vehicles
        public static int GetVehicleClassFromName(uint modelHash) => VehicleClasses.TryGetValue(modelHash, out int c) ? c : 0;
        public static int GetNumberOfVehicleDoors(int vehicle) => Get(vehicle)?.Doors ?? 0;

        /// <summary>Even doors on the left, odd on the right, front pair first, each pair 1.5 further back.</summary>
        public static Vector3 GetEntryPositionOfDoor(int vehicle, int doorIndex) =>
            GetOffsetFromEntityInWorldCoords(vehicle, doorIndex % 2 == 0 ? -1.2f : 1.2f, 0.5f - 1.5f * (doorIndex / 2), 0);

        // players
        public static int PlayerId() => LocalPlayer;
        public static int PlayerPedId() => GetPlayerPed(LocalPlayer);
        public static int GetPlayerPed(int playerId) => Players.TryGetValue(playerId, out int ped) ? ped : 0;
        public static bool NetworkIsPlayerActive(int playerId) => Players.ContainsKey(playerId);

        // network
        public static int NetworkGetNetworkIdFromEntity(int entity) => Get(entity)?.NetId ?? 0;
        public static void NetworkRegisterEntityAsNetworked(int entity) => Network(entity);
        public static void NetworkSetNetworkIdDynamic(int netId, bool toggle) => Note(nameof(NetworkSetNetworkIdDynamic), netId, toggle);
        public static void SetNetworkIdCanMigrate(int netId, bool toggle) => Note(nameof(SetNetworkIdCanMigrate), netId, toggle);
        public static void SetNetworkIdAlwaysExistsForPlayer(int netId, int player, bool toggle) => Note(nameof(SetNetworkIdAlwaysExistsForPlayer), netId, player, toggle);

        // the world
        public static bool GetGroundZFor_3dCoord(float x, float y, float z, ref float groundZ, bool ignoreWater)
        {
            float? ground = Ground(x, y);
            if (ground == null || ground > z)
                return false;
            groundZ = ground.Value;
            return true;
        }

        public static float GetDistanceBetweenCoords(float x1, float y1, float z1, float x2, float y2, float z2, bool useZ) =>
            (float)Math.Sqrt(new Vector3(x1, y1, useZ ? z1 : 0).DistanceToSquared(new Vector3(x2, y2, useZ ? z2 : 0)));

        public static float GetHeadingFromVector_2d(float dx, float dy)
        {
            float heading = (float)(Math.Atan2(-dx, dy) * 180 / Math.PI);
            return heading < 0 ? heading + 360 : heading;
        }

        // shape tests
        public static int StartShapeTestLosProbe(float x1, float y1, float z1, float x2, float y2, float z2, int flags, int ignoreEntity, int p8) =>
            ShapeTest(new Vector3(x1, y1, z1), new Vector3(x2, y2, z2), ignoreEntity);

        /// <summary>
        /// The flags are ignored in these shape tests: they hit the nearest entity within a metre
        /// of the ray and never the world's geometry, unlike the game, which tests collision
        /// against the flags.
        /// </summary>
        public static int StartShapeTestRay(float x1, float y1, float z1, float x2, float y2, float z2, int flags, int entity, int p8) =>
            ShapeTest(new Vector3(x1, y1, z1), new Vector3(x2, y2, z2), entity);

        public static int CastRayPointToPoint(float x1, float y1, float z1, float x2, float y2, float z2, int flags, int entity, int p8) =>
            ShapeTest(new Vector3(x1, y1, z1), new Vector3(x2, y2, z2), entity);

        /// <summary>2 once the result is ready (it is at once here), 0 for an unknown handle.</summary>
        public static int GetShapeTestResult(int shapeTestHandle, ref bool hit, ref Vector3 endCoords, ref Vector3 surfaceNormal, ref int entityHit)
        {
            // surfaceNormal is never written in this stub, while the game fills it with the hit
            // surface's normal.
            if (shapeTestHandle < 1 || shapeTestHandle > shapeTests.Count)
                return 0;
            (hit, endCoords, entityHit) = shapeTests[shapeTestHandle - 1];
            return 2;
        }

        public static int GetRaycastResult(int rayHandle, ref bool hit, ref Vector3 endCoords, ref Vector3 surfaceNormal, ref int entityHit) =>
            GetShapeTestResult(rayHandle, ref hit, ref endCoords, ref surfaceNormal, ref entityHit);

        // the camera
        public static Vector3 GetGameplayCamCoord() => CameraCoord;
        public static Vector3 GetGameplayCamRot(int rotationOrder) => CameraRot;

        /// <summary>
        /// The screen coordinates are ignored: this stub always gives the camera's position and
        /// forward direction, unlike the game, which gives the ray through that point of the
        /// screen.
        /// </summary>
        public static void GetWorldCoordFromScreenCoord(float screenX, float screenY, ref Vector3 worldVector, ref Vector3 normalVector)
        {
            worldVector = CameraCoord;
            normalVector = CameraDirection();
        }

        public static bool World3dToScreen2d(float worldX, float worldY, float worldZ, ref float screenX, ref float screenY)
        {
            Vector3 d = new Vector3(worldX, worldY, worldZ) - CameraCoord;
            float depth = Vector3.Dot(d, CameraDirection());
            if (depth <= 0)
                return false;
            double yaw = CameraRot.Z * Math.PI / 180;
            screenX = 0.5f + 0.5f * Vector3.Dot(d, new Vector3((float)Math.Cos(yaw), (float)Math.Sin(yaw), 0)) / depth;
            screenY = 0.5f - 0.5f * d.Z / depth;
            return true;
        }

        static Vector3 CameraDirection()
        {
            double pitch = CameraRot.X * Math.PI / 180, yaw = CameraRot.Z * Math.PI / 180;
            return new Vector3(-(float)(Math.Sin(yaw) * Math.Abs(Math.Cos(pitch))), (float)(Math.Cos(yaw) * Math.Abs(Math.Cos(pitch))), (float)Math.Sin(pitch));
        }

        // resources and commands
        public static string GetResourceState(string resourceName) =>
            resourceName == Resource ? (Started ? "started" : "stopped") : ClientHost.Resources.ContainsKey(resourceName) ? "started" : "missing";

        /// <summary>
        /// restricted is ignored here, while the game lets only players with the matching ACE
        /// permission run a restricted command.
        /// </summary>
        public static void RegisterCommand(string commandName, Delegate handler, bool restricted) => Commands[commandName] = handler;

        // drawing, text and notifications: recorded only
        public static void SendNuiMessage(string jsonString) => Note(nameof(SendNuiMessage), jsonString);
        public static void SetNotificationTextEntry(string text) => Note(nameof(SetNotificationTextEntry), text);
        public static void AddTextComponentString(string text) => Note(nameof(AddTextComponentString), text);
        /// <summary>
        /// Returns the count of recorded calls instead of a notification handle from the game.
        /// </summary>
        public static int DrawNotification(bool blink, bool p1)
        {
            Note(nameof(DrawNotification), blink, p1);
            return Calls.Count;
        }
        public static void SetTextScale(float scale, float size) => Note(nameof(SetTextScale), scale, size);
        public static void SetTextFont(int fontType) => Note(nameof(SetTextFont), fontType);
        public static void SetTextProportional(bool p0) => Note(nameof(SetTextProportional), p0);
        public static void SetTextColour(int red, int green, int blue, int alpha) => Note(nameof(SetTextColour), red, green, blue, alpha);
        public static void SetTextDropshadow(int distance, int r, int g, int b, int a) => Note(nameof(SetTextDropshadow), distance, r, g, b, a);
        public static void SetTextEdge(int p0, int r, int g, int b, int a) => Note(nameof(SetTextEdge), p0, r, g, b, a);
        public static void SetTextDropShadow() => Note(nameof(SetTextDropShadow));
        public static void SetTextOutline() => Note(nameof(SetTextOutline));
        public static void SetTextEntry(string text) => Note(nameof(SetTextEntry), text);
        public static void SetTextCentre(bool align) => Note(nameof(SetTextCentre), align);
        public static void DrawText(float x, float y) => Note(nameof(DrawText), x, y);
        public static void DrawPoly(float x1, float y1, float z1, float x2, float y2, float z2, float x3, float y3, float z3, int red, int green, int blue, int alpha) =>
            Note(nameof(DrawPoly), x1, y1, z1, x2, y2, z2, x3, y3, z3, red, green, blue, alpha);
        public static void DrawLine(float x1, float y1, float z1, float x2, float y2, float z2, int red, int green, int blue, int alpha) =>
            Note(nameof(DrawLine), x1, y1, z1, x2, y2, z2, red, green, blue, alpha);

        static EntityData Get(int entity) => Entities.TryGetValue(entity, out EntityData e) ? e : null;
    }
}
