// Stand-in for Unity's player loop, Time and Input. Engine is for the host and the tests only:
// run a frame or some seconds of game time (no real waiting), press and release keys, reset the world.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Pending
        {
            internal MonoBehaviour Owner;
            internal string Method;
            internal double Due;
            internal float Repeat;
        }

        /// <summary>
        /// Every frame lasts exactly this long in unscaled time and the fixed step is the same
        /// length, whereas in Unity frame length varies and the fixed step is Time.fixedDeltaTime,
        /// 0.02 by default.
        /// </summary>
        internal const float FrameTime = 0.02f;
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> PendingStarts = new List<MonoBehaviour>();
        internal static readonly List<Pending> Invokes = new List<Pending>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>(), Down = new HashSet<KeyCode>();
        static readonly Dictionary<(Type, string, int), MethodInfo> Methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int FrameCount;

        /// <summary>
        /// Set by Application.Quit: the host's loop ends.
        /// </summary>
        public static bool QuitRequested { get; internal set; }

        internal static void Register(Component component)
        {
            if (component is MonoBehaviour behaviour && (FindMethod(behaviour.GetType(), "Update", 0) ?? FindMethod(behaviour.GetType(), "FixedUpdate", 0)) != null)
            {
                Behaviours.Add(behaviour);
            }
            else if (component is Collider2D collider)
            {
                Physics2D.Colliders.Add(collider);
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            if (!Methods.TryGetValue((type, name, parameters), out var found))
            {
                for (var t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                }
                Methods[(type, name, parameters)] = found;
            }
            return found;
        }

        /// <summary>
        /// One frame: the fixed steps that scaled time has reached (each with its physics step and
        /// WaitForFixedUpdate), then Update, then due Invokes and coroutines.
        /// </summary>
        public static void Frame()
        {
            FrameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.unscaledTime += FrameTime;
            double target = Time.Now + (double)FrameTime * Time.timeScale;
            // This runs every fixed step that scaled time has reached with no cap, whereas Unity
            // limits the fixed steps in one frame by Time.maximumDeltaTime.
            while (Time.FixedNow + FrameTime <= target + 1e-9)
            {
                Time.FixedNow += FrameTime;
                Time.Now = Time.FixedNow;
                Time.deltaTime = FrameTime;
                Call("FixedUpdate");
                Physics2D.Step(FrameTime);
                Resume(c => c.Wait is WaitForFixedUpdate);
            }
            Time.Now = target;
            Time.deltaTime = FrameTime * Time.timeScale;
            Call("Update");
            foreach (var pending in Invokes.Where(i => i.Due <= Time.Now + 1e-9).OrderBy(i => i.Due).ToList())
            {
                if (!Invokes.Contains(pending))
                {
                    continue;
                }
                if (pending.Repeat < 0)
                {
                    Invokes.Remove(pending);
                }
                else
                {
                    pending.Due += pending.Repeat;
                }
                pending.Owner.Send(pending.Method);
            }
            Resume(c => c.Wait == null && c.Frame < FrameCount
                || c.Wait is WaitForSeconds wait && Time.Now + 1e-9 >= c.Since + wait.Seconds);
            Down.Clear();
        }

        static void RunStarts()
        {
            foreach (var behaviour in PendingStarts.ToList())
            {
                if (behaviour.Live && !behaviour.Started)
                {
                    behaviour.Started = true;
                    PendingStarts.Remove(behaviour);
                    behaviour.Send("Start");
                }
            }
            PendingStarts.RemoveAll(b => b.Started || b.Destroyed);
        }

        static void Call(string method)
        {
            RunStarts();
            foreach (var behaviour in Behaviours.ToList())
            {
                if (behaviour.Live && behaviour.Started && FindMethod(behaviour.GetType(), method, 0) != null)
                {
                    behaviour.Send(method);
                }
            }
        }

        static void Resume(Func<Coroutine, bool> due)
        {
            foreach (var coroutine in Coroutines.Where(due).ToList())
            {
                if (Coroutines.Contains(coroutine))
                {
                    coroutine.Step();
                }
            }
        }

        /// <summary>
        /// Runs the given seconds of game time in frames of FrameTime; the host's input, if given, comes before each.
        /// </summary>
        public static void Run(float seconds, Action beforeFrame = null)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
            {
                beforeFrame?.Invoke();
                Frame();
            }
        }

        public static void Press(KeyCode key)
        {
            Held.Add(key);
            Down.Add(key);
        }

        public static void Release(KeyCode key)
        {
            Held.Remove(key);
        }

        /// <summary>
        /// Destroys every object and clears time, input, the layer matrix and the ad stand-ins' state.
        /// </summary>
        public static void Reset()
        {
            foreach (var gameObject in Objects)
            {
                gameObject.Destroyed = true;
                foreach (var component in gameObject.Components)
                {
                    component.Destroyed = true;
                }
            }
            Objects.Clear();
            Behaviours.Clear();
            PendingStarts.Clear();
            Invokes.Clear();
            Coroutines.Clear();
            Held.Clear();
            Down.Clear();
            Physics2D.Reset();
            Time.Now = Time.FixedNow = Time.unscaledTime = 0;
            Time.timeScale = 1;
            QuitRequested = false;
            GoogleMobileAds.Api.RewardBasedVideoAd.Instance = new GoogleMobileAds.Api.RewardBasedVideoAd();
            GoogleMobileAds.Api.MobileAds.TestFill = false;
            UnityEngine.Advertisements.Advertisement.ClearForTest();
        }
    }

    public static class Time
    {
        internal static double Now, FixedNow;

        public static float time => (float)Now;

        public static float deltaTime { get; internal set; }

        public static float unscaledDeltaTime { get; internal set; }

        public static float unscaledTime { get; internal set; }

        public static float timeScale { get; set; } = 1;
    }

    /// <summary>
    /// Only Space is defined, with the same value as Unity's KeyCode.Space.
    /// </summary>
    public enum KeyCode
    {
        Space = 32
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key)
        {
            return Engine.Held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.Down.Contains(key);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate
    {
    }
}
