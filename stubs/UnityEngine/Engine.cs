// The engine's stand-in: the player loop that the example and the tests drive. A frame runs Start,
// then Update, then the coroutines that are due; a loaded level replaces the scene at the end of a
// frame or command. There is no renderer: screen changes are printed as lines to Out.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Where the screen lines, Debug lines and script exceptions go.</summary>
        public static TextWriter Out = Console.Out;
        /// <summary>Builds the named scene once the old one is gone.</summary>
        public static Action<string> LoadScene;
        /// <summary>Dresses a new clone of the named prefab (tag, scripts, children).</summary>
        public static Action<string, GameObject> DressPrefab;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<MonoBehaviour> unstarted = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static int frame;
        static double time;
        static string nextLevel;

        /// <summary>The live components of the scene, oldest first.</summary>
        public static Component[] Components => components.ToArray();

        public static void Frame(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            var starting = unstarted.Where(b => b.gameObject.activeInHierarchy).ToList();
            unstarted.RemoveAll(b => starting.Contains(b) || b.gameObject.destroyed);
            foreach (var b in starting)
            {
                if (!b.gameObject.destroyed) Call(b, "Start");
            }
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.gameObject.destroyed && b.gameObject.activeInHierarchy && !unstarted.Contains(b)) Call(b, "Update");
            }
            foreach (var c in coroutines.ToList())
            {
                if (c.owner.gameObject.destroyed) c.done = true;
                if (!c.done && (c.waitFor != null ? c.waitFor.done : c.resumeFrame <= frame && c.resumeTime <= time)) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
            LoadPendingLevel();
        }

        /// <summary>Replaces the scene when a level was loaded since the last call.</summary>
        public static void LoadPendingLevel()
        {
            if (nextLevel == null) return;
            string level = nextLevel;
            nextLevel = null;
            foreach (var o in objects.ToList()) o.Remove();
            coroutines.Clear();
            unstarted.Clear();
            Print("scene " + level);
            LoadScene?.Invoke(level);
        }

        internal static void LoadLevel(string level) => nextLevel = level;

        internal static void Print(string line) => Out.WriteLine(line.Replace("\n", " "));

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            string at = (e.StackTrace ?? string.Empty).Split('\n')[0].Trim();
            Print("exception " + e.GetType().Name + ": " + e.Message + " " + at);
        }

        internal static void Added(Component c)
        {
            components.Add(c);
            if (c is MonoBehaviour b) unstarted.Add(b);
        }

        internal static void Removed(Component c) => components.Remove(c);

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            // The caller, if it is one of them, stops at its next yield.
            foreach (var c in coroutines.Where(c => c.owner == owner)) c.stopped = c.done = true;
        }

        static void Step(Coroutine c)
        {
            c.waitFor = null;
            c.resumeFrame = frame + 1;
            c.resumeTime = 0;
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (!more || c.stopped)
            {
                c.done = true;
                return;
            }
            if (c.routine.Current is WaitForSeconds w) c.resumeTime = time + w.seconds;
            if (c.routine.Current is Coroutine inner) c.waitFor = inner;
        }

        static void Call(MonoBehaviour b, string method)
        {
            var m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try
            {
                m?.Invoke(b, null);
            }
            catch (Exception e)
            {
                Report(e);
            }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal Coroutine waitFor;
        internal int resumeFrame;
        internal double resumeTime;
        internal bool done;
        internal bool stopped;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Application
    {
        public static void LoadLevel(string name) => Engine.LoadLevel(name);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }
}
