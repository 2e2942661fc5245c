// Stand-in for the game host's script runtime. The game server and the game client that load
// the scripts are a whole host program that is not rebuilt; this file is compiled into both
// stand-ins (CitizenFX.Core.Server and CitizenFX.Core.Client) and does their bookkeeping: it
// creates the scripts, keeps the game clock, runs Delay and Tick frame by frame, dispatches
// events to the scripts' EventHandlers, reads the resource's own files and keeps the entities.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
#if SERVER
using Host = CitizenFX.Core.ServerHost;
#else
using Host = CitizenFX.Core.ClientHost;
#endif

namespace CitizenFX.Core
{
    /// <summary>
    /// The host's side of the runtime: what the game does around the scripts.
    /// </summary>
#if SERVER
    public static partial class ServerHost
#else
    public static partial class ClientHost
#endif
    {
        /// <summary>Game time in milliseconds; each Frame moves it on by FrameTime.</summary>
        public static int Now { get; private set; }
        public const int FrameTime = 10;
        /// <summary>What the scripts wrote with Debug.WriteLine; Echo prints it as well.</summary>
        public static readonly List<string> Log = new List<string>();
        public static bool Echo;
        /// <summary>Events sent: Target is "local", "server" or the player's handle.</summary>
        public static readonly List<(string Target, string Name, object[] Args)> Events = new List<(string, string, object[])>();
        public static string Resource { get; private set; }
        public static string ResourceFolder { get; private set; }
        public static bool Started { get; set; }
        public static readonly Dictionary<int, EntityData> Entities = new Dictionary<int, EntityData>();

        /// <summary>The scripts the host created.</summary>
        public static readonly List<BaseScript> Scripts = new List<BaseScript>();
        static readonly List<(int Due, TaskCompletionSource Done)> timers = new List<(int, TaskCompletionSource)>();
        static readonly Queue<Action> queue = new Queue<Action>();
        static readonly Loop loop = new Loop();
        static int lastHandle = 1000, lastNetId;

        /// <summary>Starts the resource kept in folder under the given name, on a fresh host.</summary>
        public static void Start(string resource, string folder)
        {
            Now = 0;
            Log.Clear(); Events.Clear(); Entities.Clear(); Scripts.Clear(); timers.Clear(); queue.Clear();
            Reset();
            Resource = resource;
            ResourceFolder = folder;
            Started = true;
        }
        static partial void Reset();
        static partial void OnFrame();

        /// <summary>Creates every script in the assembly, as the host does when it loads it.</summary>
        public static void Load(Assembly assembly)
        {
            Pump(() =>
            {
                foreach (Type type in assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(BaseScript)) && !t.IsAbstract))
                    Scripts.Add((BaseScript)Activator.CreateInstance(type));
            });
        }

        /// <summary>Runs one frame: streaming, due Delays, the scripts' ticks, then what they queued.</summary>
        public static void Frame()
        {
            Now += FrameTime;
            Pump(() =>
            {
                OnFrame();
                foreach (var timer in timers.Where(t => t.Due <= Now).ToList())
                {
                    timers.Remove(timer);
                    timer.Done.SetResult();
                }
                if (Started)
                    foreach (BaseScript script in Scripts.ToArray())
                        script.RunTicks();
            });
        }

        public static void Run(int ms)
        {
            for (int end = Now + ms; Now < end;)
                Frame();
        }

        /// <summary>Queues work for the next frame, as input or the network hands it in.</summary>
        public static void Input(Action action) => queue.Enqueue(action);

        /// <summary>The values that the resource's fxmanifest.lua gives for key, in order.</summary>
        public static string[] Metadata(string key)
        {
            string path = Path.Combine(ResourceFolder ?? "", "fxmanifest.lua");
            if (!File.Exists(path))
                return new string[0];
            return Regex.Matches(File.ReadAllText(path), @"^\s*(\w+)\s*(\{[^}]*\}|'[^']*'|""[^""]*"")", RegexOptions.Multiline)
                .Where(m => m.Groups[1].Value == key)
                .SelectMany(m => Regex.Matches(m.Groups[2].Value, @"'([^']*)'|""([^""]*)""").Select(v => v.Groups[1].Value + v.Groups[2].Value))
                .ToArray();
        }

        internal static void Write(string text)
        {
            Log.Add(text);
            if (Echo)
#if SERVER
                Console.WriteLine("[server] " + text);
#else
                Console.WriteLine("[client] " + text);
#endif
        }

        internal static Task Delay(int ms)
        {
            var done = new TaskCompletionSource();
            timers.Add((Now + ms, done));
            return done.Task;
        }

        internal static void Trigger(string name, object source, object[] args)
        {
            Events.Add(("local", name, args));
            Dispatch(name, source, args);
        }

        internal static void Dispatch(string name, object source, object[] args)
        {
            if (!Started)
                return;
            foreach (BaseScript script in Scripts.ToArray())
                if (script.EventHandlers.entries.TryGetValue(name, out EventHandlerEntry entry))
                    foreach (Delegate handler in entry.handlers.ToArray())
                        Invoke(handler, source, args);
        }

        /// <summary>Calls a handler with the event's arguments in its own parameter types; a
        /// [FromSource] parameter gets the player who sent the event.</summary>
        internal static void Invoke(Delegate handler, object source, object[] args)
        {
            ParameterInfo[] parameters = handler.Method.GetParameters();
            object[] values = new object[parameters.Length];
            int next = 0;
            for (int i = 0; i < parameters.Length; i++)
            {
                Type type = parameters[i].ParameterType;
                object value = parameters[i].IsDefined(typeof(FromSourceAttribute)) ? source : next < args.Length ? args[next++] : null;
                values[i] = value == null ? (type.IsValueType ? Activator.CreateInstance(type) : null)
                    : type.IsInstanceOfType(value) || !(value is IConvertible) ? value
                    : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            Guard(() => handler.DynamicInvoke(values));
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Write("SCRIPT ERROR: " + ((e as TargetInvocationException)?.InnerException ?? e).Message);
            }
        }

        internal static EntityData Create(string kind, uint model, float x, float y, float z, float heading, bool networked)
        {
            var entity = new EntityData { Handle = ++lastHandle, Kind = kind, Model = model, X = x, Y = y, Z = z, Heading = heading };
            if (networked)
                entity.NetId = ++lastNetId;
            Entities[entity.Handle] = entity;
            return entity;
        }

        internal static void Network(int handle)
        {
            if (Entities.TryGetValue(handle, out EntityData entity) && entity.NetId == 0)
                entity.NetId = ++lastNetId;
        }

        static void Pump(Action first)
        {
            SynchronizationContext saved = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(loop);
            try
            {
                Guard(first);
                while (queue.Count > 0)
                    Guard(queue.Dequeue());
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(saved);
            }
        }

        /// <summary>Keeps every continuation of the scripts on the host's one script thread.</summary>
        class Loop : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => queue.Enqueue(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => d(state);
        }
    }

    /// <summary>One row of the host's entity table.</summary>
    public partial class EntityData
    {
        public int Handle, NetId;
        /// <summary>The game pool it belongs to: CPed, CVehicle or CObject.</summary>
        public string Kind;
        public uint Model;
        public float X, Y, Z, Heading;
        public bool Dead;
    }

    public abstract partial class BaseScript
    {
        protected internal EventHandlerDictionary EventHandlers { get; } = new EventHandlerDictionary();

        readonly List<Func<Task>> ticks = new List<Func<Task>>();
        readonly Dictionary<Func<Task>, Task> running = new Dictionary<Func<Task>, Task>();

        /// <summary>Run once a frame; a handler is not run again until its last run has ended.</summary>
        protected event Func<Task> Tick
        {
            add => ticks.Add(value);
            remove => ticks.Remove(value);
        }

        internal void RunTicks()
        {
            foreach (Func<Task> tick in ticks.ToArray())
            {
                running.TryGetValue(tick, out Task last);
                if (last?.IsFaulted == true)
                    Host.Write("SCRIPT ERROR: " + last.Exception.InnerException.Message);
                if (last == null || last.IsCompleted)
                    Host.Guard(() => running[tick] = tick());
            }
        }

        public static Task Delay(int msecs) => Host.Delay(msecs);

        public static void TriggerEvent(string eventName, params object[] args) => Host.Trigger(eventName, null, args);
    }

    public class EventHandlerDictionary
    {
        internal readonly Dictionary<string, EventHandlerEntry> entries = new Dictionary<string, EventHandlerEntry>();

        public EventHandlerEntry this[string eventName]
        {
            get
            {
                if (!entries.TryGetValue(eventName, out EventHandlerEntry entry))
                    entries[eventName] = entry = new EventHandlerEntry();
                return entry;
            }
            set => entries[eventName] = value;
        }
    }

    public class EventHandlerEntry
    {
        internal readonly List<Delegate> handlers = new List<Delegate>();

        public static EventHandlerEntry operator +(EventHandlerEntry entry, Delegate handler)
        {
            entry.handlers.Add(handler);
            return entry;
        }
    }

    /// <summary>Marks the handler's parameter that receives the player who sent the event.</summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public class FromSourceAttribute : Attribute
    {
    }

    public static class Debug
    {
        public static void WriteLine(string message) => Host.Write(message);
    }

    /// <summary>Entities compare by their handle, as the game's handles do.</summary>
    public abstract partial class Entity
    {
        public int Handle { get; }

        protected Entity(int handle)
        {
            Handle = handle;
        }

        internal EntityData Data => Host.Entities.TryGetValue(Handle, out EntityData data) ? data : null;

        public static bool operator ==(Entity a, Entity b) => a?.Handle == b?.Handle;
        public static bool operator !=(Entity a, Entity b) => !(a == b);
        public override bool Equals(object obj) => obj is Entity other && other.Handle == Handle;
        public override int GetHashCode() => Handle;
    }
}

namespace CitizenFX.Core.Native
{
    /// <summary>The natives that read the host's resources, on both sides.</summary>
    public static partial class API
    {
        public static string GetCurrentResourceName() => Host.Resource;

        public static string LoadResourceFile(string resourceName, string fileName)
        {
            string path = Path.Combine(Host.ResourceFolder ?? "", fileName);
            return resourceName == Host.Resource && File.Exists(path) ? File.ReadAllText(path) : null;
        }

        public static string GetResourceMetadata(string resourceName, string metadataKey, int index) =>
            resourceName == Host.Resource ? Host.Metadata(metadataKey).ElementAtOrDefault(index) : null;

        public static void StopResource(string resourceName)
        {
            if (resourceName != Host.Resource)
                return;
            Host.Started = false;
            Host.Write("Stopping resource " + resourceName);
        }
    }
}
