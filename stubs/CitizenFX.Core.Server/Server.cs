// Stand-in for the game server's side of CitizenFX.Core (the game server is a host program that
// is not rebuilt): its players, their events, the ace permissions, the server's entities with
// their network ids and owners, and HTTP requests answered through the host's http-response
// event. Only the members that the server script calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace CitizenFX.Core
{
    public static partial class ServerHost
    {
        public static readonly List<Player> Players = new List<Player>();
        /// <summary>Granted aces, as "player permission".</summary>
        public static readonly HashSet<string> Aces = new HashSet<string>();
        /// <summary>The servers that HTTP requests reach, by host name: (method, url, data) to (status, text).</summary>
        public static readonly Dictionary<string, Func<string, Uri, string, (int Status, string Text)>> Http = new Dictionary<string, Func<string, Uri, string, (int, string)>>();
        static int lastPlayer, lastToken;

        static partial void Reset()
        {
            Players.Clear(); Aces.Clear(); Http.Clear();
        }

        /// <summary>Connects a player whose character stands at the given place.</summary>
        public static Player Connect(string name, float x, float y, float z)
        {
            var player = new Player((++lastPlayer).ToString(), name, Create("CPed", 0, x, y, z, 0, true).Handle);
            Players.Add(player);
            return player;
        }

        public static void Drop(Player player, string reason)
        {
            Players.Remove(player);
            Raise("playerDropped", player, reason);
        }

        public static void Allow(Player player, string permission) => Aces.Add(player.Handle + " " + permission);

        /// <summary>Raises an event at the next frame, sent by source (null for the server itself).</summary>
        public static void Raise(string name, Player source, params object[] args) => Input(() => Dispatch(name, source, args));

        internal static int Request(string json)
        {
            JsonElement request = JsonDocument.Parse(json).RootElement;
            var url = new Uri(request.GetProperty("url").GetString());
            int token = ++lastToken;
            (int status, string text) = Http.TryGetValue(url.Host, out var server)
                ? server(request.GetProperty("method").GetString(), url, request.GetProperty("data").GetString())
                : (0, null);
            Input(() => Dispatch("__cfx_internal:httpResponse", null, new object[] { token, status, text, new Dictionary<string, object>() }));
            return token;
        }
    }

    public partial class EntityData
    {
        public Player Owner;
    }

    public class Player
    {
        public string Handle { get; }
        public string Name { get; }
        internal int Character { get; }
        /// <summary>The player's client, where the events sent to this player go.</summary>
        public Action<string, object[]> Connection { get; set; }

        internal Player(string handle, string name, int character)
        {
            Handle = handle;
            Name = name;
            Character = character;
        }

        public void TriggerEvent(string eventName, params object[] args)
        {
            ServerHost.Events.Add((Handle, eventName, args));
            Connection?.Invoke(eventName, args);
        }
    }

    public abstract partial class Entity
    {
        public Player Owner => Data?.Owner;
    }

    public class Ped : Entity
    {
        public Ped(int handle) : base(handle)
        {
        }
    }

    public abstract partial class BaseScript
    {
        public static void TriggerClientEvent(string eventName, params object[] args)
        {
            foreach (Player player in ServerHost.Players.ToArray())
                player.TriggerEvent(eventName, args);
        }
    }
}

namespace CitizenFX.Core.Native
{
    public static partial class API
    {
        public static bool IsPlayerAceAllowed(string playerSrc, string obj) => ServerHost.Aces.Contains(playerSrc + " " + obj);

        /// <summary>The new ped is owned by the player whose character is closest to it.</summary>
        public static int CreatePed(int pedType, uint modelHash, float x, float y, float z, float heading, bool isNetwork, bool bScriptHostPed)
        {
            EntityData ped = ServerHost.Create("CPed", modelHash, x, y, z, heading, isNetwork);
            ped.Owner = ServerHost.Players.OrderBy(p => Distance(ServerHost.Entities[p.Character], ped)).FirstOrDefault();
            return ped.Handle;
        }

        public static void DeleteEntity(int entity) => ServerHost.Entities.Remove(entity);

        public static int NetworkGetNetworkIdFromEntity(int entity) => ServerHost.Entities.TryGetValue(entity, out EntityData e) ? e.NetId : 0;

        public static int NetworkGetEntityFromNetworkId(int netId) => ServerHost.Entities.Values.FirstOrDefault(e => e.NetId == netId && netId != 0)?.Handle ?? 0;

        public static int PerformHttpRequestInternal(string requestData, int requestDataLength) => ServerHost.Request(requestData);

        static float Distance(EntityData a, EntityData b) =>
            (float)Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y) + (a.Z - b.Z) * (a.Z - b.Z));
    }
}
