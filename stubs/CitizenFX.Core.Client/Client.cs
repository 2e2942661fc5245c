// Stand-in for the game client's side of CitizenFX.Core (the game client is a host program that
// is not rebuilt): the local player and the other players, the client's entities (peds,
// vehicles, objects) with their models, positions, heading, weapons, relationship groups and
// network ids, model streaming, a plain world (ground height and water), commands, exports of
// other resources, and events to and from the server. Drawing, text, notification and NUI
// natives only record the call; shape tests hit an entity standing within a metre of the ray.
// Only the members that the client scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CitizenFX.Core.Native;

namespace CitizenFX.Core
{
    public static partial class ClientHost
    {
        public static readonly Dictionary<int, int> Players = new Dictionary<int, int>();
        public static int LocalPlayer { get; private set; } = -1;
        /// <summary>Where the client's events to the server go.</summary>
        public static Action<string, object[]> ToServer;
        /// <summary>Calls of the natives that only draw, show or configure something.</summary>
        public static readonly List<(string Name, object[] Args)> Calls = new List<(string, object[])>();
        public static readonly Dictionary<string, Delegate> Commands = new Dictionary<string, Delegate>();
        /// <summary>Other started resources, by name, with the object that answers their exports.</summary>
        public static readonly Dictionary<string, object> Resources = new Dictionary<string, object>();
        /// <summary>Models, animation dictionaries and particle assets (by hash) that the game lacks.</summary>
        public static readonly HashSet<uint> Missing = new HashSet<uint>();
        public static readonly Dictionary<(uint, uint), int> Relationships = new Dictionary<(uint, uint), int>();
        public static readonly Dictionary<uint, int> VehicleClasses = new Dictionary<uint, int>();
        /// <summary>Ground height at a point, or null where there is none.</summary>
        public static Func<float, float, float?> Ground;
        public static Func<float, float, bool> Water;
        public static Vector3 CameraCoord, CameraRot;
        public static Random Random = new Random();
        internal static readonly HashSet<uint> requested = new HashSet<uint>(), loaded = new HashSet<uint>();
        internal static readonly List<(bool Hit, Vector3 End, int Entity)> shapeTests = new List<(bool, Vector3, int)>();

        static partial void Reset()
        {
            Players.Clear(); Calls.Clear(); Commands.Clear(); Resources.Clear(); Missing.Clear(); Relationships.Clear();
            VehicleClasses.Clear(); requested.Clear(); loaded.Clear(); shapeTests.Clear();
            LocalPlayer = -1;
            ToServer = null;
            Ground = (x, y) => 0f;
            Water = (x, y) => false;
            CameraCoord = CameraRot = Vector3.Zero;
        }

        /// <summary>What was requested last frame has streamed in, unless the game lacks it.</summary>
        static partial void OnFrame()
        {
            loaded.UnionWith(requested.Where(h => !Missing.Contains(h)));
            requested.Clear();
        }

        /// <summary>Adds a player whose character stands at the given place; local makes it this client's.</summary>
        public static Player AddPlayer(int id, Vector3 at, bool local = false)
        {
            EntityData ped = Spawn("CPed", API.GetHashKey("mp_m_freemode_01"), at);
            ped.IsPlayer = true;
            Players[id] = ped.Handle;
            if (local)
                LocalPlayer = id;
            return new Player(id);
        }

        /// <summary>Puts an entity into the world, as the game or another client would.</summary>
        public static EntityData Spawn(string kind, int model, Vector3 at, float heading = 0) =>
            Create(kind, (uint)model, at.X, at.Y, at.Z, heading, true);

        /// <summary>An event from the server, handled at the next frame.</summary>
        public static void Raise(string name, params object[] args) => Input(() => Dispatch(name, null, args));

        /// <summary>Runs a registered command at the next frame, as if typed in the chat.</summary>
        public static void RunCommand(string name, params string[] args) =>
            Input(() => Invoke(Commands[name], null, new object[] { 0, args.ToList<object>(), "/" + name }));

        internal static void Note(string name, params object[] args) => Calls.Add((name, args));

        internal static int ShapeTest(Vector3 from, Vector3 to, int ignore)
        {
            Vector3 ray = to - from;
            float length = (float)Math.Sqrt(ray.DistanceToSquared(Vector3.Zero));
            ray.Normalize();
            (bool Hit, Vector3 End, int Entity) best = (false, Vector3.Zero, 0);
            float nearest = length;
            foreach (EntityData e in Entities.Values.Where(e => e.Handle != ignore))
            {
                Vector3 at = new Vector3(e.X, e.Y, e.Z);
                float along = Vector3.Dot(at - from, ray);
                if (along >= 0 && along <= nearest && (from + ray * along).DistanceToSquared(at) <= 1)
                {
                    nearest = along;
                    best = (true, from + ray * along, e.Handle);
                }
            }
            shapeTests.Add(best);
            return shapeTests.Count;
        }
    }

    public partial class EntityData
    {
        public int PedType, Vehicle, LastVehicle, Doors = 4;
        public bool IsPlayer, Visible = true;
        public uint Group;
        public Vector3 Velocity;
        public readonly List<uint> Weapons = new List<uint>();
        public readonly HashSet<uint> Tasks = new HashSet<uint>();

        /// <summary>Seats the ped in a vehicle (0 to leave it); the last one is remembered.</summary>
        public void Enter(int vehicle)
        {
            Vehicle = vehicle;
            if (vehicle != 0)
                LastVehicle = vehicle;
        }
    }

    public struct Vector3
    {
        public float X, Y, Z;

        public static readonly Vector3 Zero = new Vector3(0, 0, 0);

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public float DistanceToSquared(Vector3 v) => (X - v.X) * (X - v.X) + (Y - v.Y) * (Y - v.Y) + (Z - v.Z) * (Z - v.Z);

        public void Normalize()
        {
            float length = (float)Math.Sqrt(DistanceToSquared(Zero));
            if (length > 0)
                this = this * (1 / length);
        }

        public static float Dot(Vector3 a, Vector3 b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3 operator *(Vector3 a, float s) => new Vector3(a.X * s, a.Y * s, a.Z * s);
        public static bool operator ==(Vector3 a, Vector3 b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object obj) => obj is Vector3 v && v == this;
        public override int GetHashCode() => HashCode.Combine(X, Y, Z);
    }

    public enum Control
    {
    }

    public abstract partial class Entity
    {
        public Vector3 Position
        {
            get => API.GetEntityCoords(Handle, true);
            set
            {
                if (Data != null)
                    (Data.X, Data.Y, Data.Z) = (value.X, value.Y, value.Z);
            }
        }

        public float Heading
        {
            get => API.GetEntityHeading(Handle);
            set
            {
                if (Data != null)
                    Data.Heading = value;
            }
        }

        public Vector3 Rotation => new Vector3(0, 0, Heading);
        public Vector3 ForwardVector => API.GetOffsetFromEntityInWorldCoords(Handle, 0, 1, 0) - Position;
        public Vector3 Velocity => Data?.Velocity ?? Vector3.Zero;
        public float Speed => (float)Math.Sqrt(Velocity.DistanceToSquared(Vector3.Zero));
        public bool IsDead => Data?.Dead ?? false;
        public bool IsVisible => Data?.Visible ?? false;
        public int NetworkId => API.NetworkGetNetworkIdFromEntity(Handle);

        public bool Exists() => Data != null;

        public void Kill()
        {
            if (Data != null)
                Data.Dead = true;
        }

        public void Delete() => ClientHost.Entities.Remove(Handle);

        public void MarkAsNoLongerNeeded() => ClientHost.Note(nameof(MarkAsNoLongerNeeded), Handle);
    }

    public class Ped : Entity
    {
        public Ped(int handle) : base(handle)
        {
        }

        public bool IsPlayer => Data?.IsPlayer ?? false;
        public Vehicle CurrentVehicle => Data?.Vehicle > 0 ? new Vehicle(Data.Vehicle) : null;
        public Vehicle LastVehicle => Data?.LastVehicle > 0 ? new Vehicle(Data.LastVehicle) : null;
        public Tasks Task => new Tasks(this);

        public bool IsInVehicle() => CurrentVehicle != null;
    }

    public class Tasks
    {
        readonly Ped ped;

        internal Tasks(Ped ped)
        {
            this.ped = ped;
        }

        /// <summary>The ped ends up facing the heading (the turn itself is not played).</summary>
        public void AchieveHeading(float heading, int timeout = 0) => ped.Heading = heading;
    }

    public class Vehicle : Entity
    {
        public Vehicle(int handle) : base(handle)
        {
        }
    }

    public class Player
    {
        public int Handle { get; }

        public Player(int handle)
        {
            Handle = handle;
        }

        public Ped Character => new Ped(API.GetPlayerPed(Handle));
    }

    /// <summary>The players this client knows of.</summary>
    public class PlayerList : IEnumerable<Player>
    {
        public IEnumerator<Player> GetEnumerator() => ClientHost.Players.Keys.Select(id => new Player(id)).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static class Game
    {
        public static Ped PlayerPed => new Ped(API.PlayerPedId());
    }

    public static class World
    {
        public static Vehicle[] GetAllVehicles() => API.GetGamePool("CVehicle").Select(h => new Vehicle(h)).ToArray();
        public static Ped[] GetAllPeds() => API.GetGamePool("CPed").Select(h => new Ped(h)).ToArray();
    }

    /// <summary>A started resource's exports; the resource's stand-in object answers the calls.</summary>
    public class ExportDictionary
    {
        public dynamic this[string resourceName] => ClientHost.Resources.TryGetValue(resourceName, out object exports)
            ? exports : throw new InvalidOperationException("No such export resource: " + resourceName);
    }

    public abstract partial class BaseScript
    {
        protected ExportDictionary Exports { get; } = new ExportDictionary();
        protected Ped PlayerPed => Game.PlayerPed;

        public static void TriggerServerEvent(string eventName, params object[] args)
        {
            ClientHost.Events.Add(("server", eventName, args));
            ClientHost.ToServer?.Invoke(eventName, args);
        }
    }
}

namespace CitizenFX.Core.UI
{
    /// <summary>Holds the namespace that the utilities import; none of its members is called.</summary>
    internal static class Screen
    {
    }
}
