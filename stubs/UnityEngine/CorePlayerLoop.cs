// Stand-in for the Unity engine: the player loop that the host steps (not a Unity API), the yield
// instructions, Time and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public class WaitForFixedUpdate : YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
    }

    public static class Time
    {
        internal static bool inFixed;
        internal static float timeValue, fixedTimeValue, unscaled;
        public static float timeScale { get; set; } = 1f;
        public static float time { get { return inFixed ? fixedTimeValue : timeValue; } }
        public static float fixedTime { get { return fixedTimeValue; } }
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : PlayerLoop.FrameTime * timeScale; } }
        public static float smoothDeltaTime { get { return PlayerLoop.FrameTime * timeScale; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float unscaledDeltaTime { get { return PlayerLoop.FrameTime; } }
        /// <summary>
        /// Real time here advances only by FrameTime per stepped frame rather than with the wall
        /// clock as in Unity, so WaitForSecondsRealtime counts stepped frames.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaled; } }
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// Errors go to standard output just like Log, without the error severity that Unity's
        /// console gives them.
        /// </summary>
        public static void LogError(object message) { Console.WriteLine(message); }
        public static void LogException(Exception exception) { Console.WriteLine(exception); }
    }

    /// <summary>The host's side of the engine: runs frames and resets the engine's global state.</summary>
    public static class PlayerLoop
    {
        /// <summary>
        /// Every frame lasts exactly this long in this stub, while Unity's frame times vary. With
        /// timeScale 1 and the default fixedDeltaTime, each frame therefore runs exactly one
        /// FixedUpdate step.
        /// </summary>
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        internal static readonly List<Action> endOfFrame = new List<Action>();
        static int fixedSteps, tick;

        internal class Invocation { public MonoBehaviour owner; public string method; public float due, rate; }

        /// <summary>Runs the given number of frames: Start, FixedUpdate, Update, coroutines, LateUpdate, end of frame.</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        static void Frame()
        {
            Time.frameCount++;
            Time.unscaled += FrameTime;
            Time.timeValue += FrameTime * Time.timeScale;
            RunStarts();
            while (Time.fixedTimeValue + Time.fixedDeltaTime <= Time.timeValue + 1e-5f)
            {
                Time.fixedTimeValue += Time.fixedDeltaTime;
                Time.inFixed = true;
                fixedSteps++;
                Broadcast("FixedUpdate");
                foreach (GameObject go in objects.ToArray())
                    if (go.activeInHierarchy) foreach (Component c in go.components.ToArray()) (c as Rigidbody)?.PhysicsStep(Time.fixedDeltaTime);
                Resume(co => co.wait is WaitForFixedUpdate && co.waitFixed < fixedSteps);
                Time.inFixed = false;
            }
            Broadcast("Update");
            Resume(co => co.waitFrame < Time.frameCount && (co.wait == null
                || co.wait is WaitForSeconds && Time.time >= co.waitUntil
                || co.wait is Coroutine c && c.done
                || co.wait is AsyncOperation op && op.isDone));
            foreach (Invocation inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv) || Time.time < inv.due - 1e-5f || !inv.owner.gameObject.activeInHierarchy) continue;
                if (inv.rate >= 0) inv.due += inv.rate; else invokes.Remove(inv);
                if (!inv.owner.Call(inv.method, null)) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
            }
            Broadcast("LateUpdate");
            Resume(co => co.wait is WaitForEndOfFrame);
            foreach (var d in destroys.ToArray())
                if (d.due <= Time.time + 1e-5f) { destroys.Remove(d); d.obj.DestroyNow(); }
            foreach (Action a in endOfFrame.ToArray()) { endOfFrame.Remove(a); a(); }
            Input.EndFrame();
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.started && !mb.destroyed && mb.enabledValue && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    mb.Call("Start", null);
                }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && !mb.destroyed && mb.enabledValue && mb.gameObject.activeInHierarchy) mb.Call(message, null);
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            tick++;
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && co.waitTick < tick && ready(co)) Advance(co);
            coroutines.RemoveAll(co => co.done);
        }

        // Runs a coroutine up to its next yield.
        internal static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                if (co.owner.destroyed) { co.done = true; break; }
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; break; }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = y;
                co.waitFrame = Time.frameCount;
                co.waitFixed = fixedSteps;
                co.waitTick = tick;
                if (y is WaitForSeconds w) co.waitUntil = Time.time + w.seconds - 1e-5f;
                break;
            }
        }

        /// <summary>Makes a GameObject a prefab asset: out of the scene, inactive, cloned active by Instantiate.</summary>
        public static void MakePrefab(GameObject go)
        {
            foreach (GameObject g in go.Tree().Where(g => g.activeInHierarchy).ToList()) g.Deactivated();
            go.isAsset = true;
            if (go.transform.parent != null) go.transform.SetParent(null);
            foreach (GameObject g in go.Tree()) { g.inScene = false; objects.Remove(g); }
        }

        /// <summary>Host: the first scene object of that name, inactive ones too (GameObject.Find sees active ones only).</summary>
        public static GameObject FindAny(string name) { return objects.FirstOrDefault(g => g.name == name && !g.destroyed); }

        internal static void ScheduleDestroy(Object obj, float t) { destroys.Add((obj, Time.time + t)); }

        // The engine sends no contact to an object whose colliders (a rigidbody's children's too) are all disabled.
        static bool Contact(GameObject go)
        {
            Collider[] all = go.GetComponent<Rigidbody>() != null ? go.GetComponentsInChildren<Collider>() : go.GetComponents<Collider>();
            return all.Length == 0 || all.Any(c => c.enabled);
        }

        /// <summary>Delivers a trigger message (OnTriggerEnter, OnTriggerStay, OnTriggerExit) to both objects.</summary>
        public static void Trigger(string message, GameObject a, GameObject b)
        {
            if (!Contact(a) || !Contact(b)) return;
            Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
            if (a.activeInHierarchy && b.activeInHierarchy) a.Deliver(message, cb);
            if (a.activeInHierarchy && b.activeInHierarchy) b.Deliver(message, ca);
        }

        /// <summary>Delivers a collision message (OnCollisionEnter, Stay, Exit) to both objects, touching at a point.</summary>
        public static void Collide(string message, GameObject a, GameObject b, Vector3 point, Vector3 normal)
        {
            if (!Contact(a) || !Contact(b)) return;
            Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
            if (a.activeInHierarchy && b.activeInHierarchy) a.Deliver(message, new Collision(cb, new[] { new ContactPoint(point, normal) }));
            if (a.activeInHierarchy && b.activeInHierarchy) b.Deliver(message, new Collision(ca, new[] { new ContactPoint(point, -normal) }));
        }

        /// <summary>Destroys every object and clears the engine's global state (for tests and a new run).</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); endOfFrame.Clear();
            Time.timeValue = Time.fixedTimeValue = Time.unscaled = 0f;
            Time.timeScale = 1f;
            Time.frameCount = 0;
            fixedSteps = tick = 0;
            Input.Reset();
            SceneManagement.SceneManager.ResetScenes();
            Resources.assets.Clear();
            Random.Reset();
            SettingsState.Reset();
            RenderReset.Reset();
        }
    }
}
