// Stand-in only (the engine has no such class): the frame loop that the start and the tests call
// in place of the engine's player loop. A frame: posted actions, Start, FixedUpdate, Update,
// Invoke timers, coroutines, LateUpdate, OnGUI, then the deferred destroys; Time advances by the step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineLoop
    {
        class Invocation { public MonoBehaviour owner; public string method; public float time; public float repeat; }

        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        static readonly List<Action> posted = new List<Action>();

        public static bool QuitRequested { get; internal set; }

        /// <summary>Runs an action at the start of the next frame.</summary>
        public static void Post(Action action) => posted.Add(action);

        public static void Run(int frames, float deltaTime = 1f / 60f) { for (int i = 0; i < frames && !QuitRequested; i++) Step(deltaTime); }
        public static void RunFor(float seconds, float deltaTime = 1f / 60f) { float end = Time.time + seconds; while (Time.time < end - 1e-5f && !QuitRequested) Step(deltaTime); }

        public static void Step(float deltaTime = 1f / 60f)
        {
            // Time.timeScale is never applied here: deltaTime, unscaledDeltaTime and time all
            // advance by the full step, whereas Unity scales deltaTime and time by timeScale.
            Time.deltaTime = deltaTime;
            Time.unscaledDeltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;

            List<Action> actions = posted.ToList();
            posted.Clear();
            foreach (Action a in actions) a();

            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.started || !mb.awoken || !mb.isActiveAndEnabled || mb.destroyed) continue;
                mb.started = true;
                if (Messages.Call(mb, "Start") is IEnumerator routine) mb.StartCoroutine(routine);
            }
            // FixedUpdate runs exactly once per step, whatever the step length, whereas Unity runs
            // it zero or more times per frame on its own fixed timestep.
            Send("FixedUpdate");
            Send("Update");

            foreach (Invocation inv in invokes.ToList())
            {
                if (!invokes.Contains(inv) || inv.time > Time.time + 1e-5f) continue;
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (inv.repeat > 0f) inv.time += inv.repeat; else invokes.Remove(inv);
                Messages.Call(inv.owner, inv.method);
            }

            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                c.Advance();
            }
            coroutines.RemoveAll(c => c.done);

            Send("LateUpdate");
            foreach (Event e in Input.GuiEvents().ToList()) { Event.current = e; Send("OnGUI"); }
            Input.EndFrame();

            foreach (var d in destroys.ToList())
            {
                if (d.time > Time.time + 1e-5f) continue;
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
        }

        static List<MonoBehaviour> Behaviours() =>
            GameObject.all.ToList().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()).ToList();

        static void Send(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Messages.Call(mb, message);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine, methodName);
            coroutines.Add(c);
            c.Advance();
            return c;
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(which).ToList()) c.done = true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat) =>
            invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + time, repeat = repeat });

        internal static void ScheduleDestroy(Object obj, float delay) => destroys.Add((obj, Time.time + delay));

        internal static void DestroyNow(Object obj)
        {
            // A Transform passed by itself is neither destroyed nor reported, whereas Unity
            // refuses it with an error.
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) go.RunDeactivation();
                DestroyTree(go);
                go.transform.parentValue?.children.Remove(go.transform);
                go.transform.parentValue = null;
            }
            else if (obj is Component c && !(obj is Transform))
            {
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                if (c is Behaviour b && b.enableSent) { b.enableSent = false; Messages.Call(c, "OnDisable"); }
                if (c.awoken) Messages.Call(c, "OnDestroy");
                c.destroyed = true;
                c.owner.components.Remove(c);
                invokes.RemoveAll(i => i.owner == c);
            }
            else if (!(obj is Component)) obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToList()) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToList())
            {
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                if (c.awoken && !(c is Transform)) Messages.Call(c, "OnDestroy");
                c.destroyed = true;
                invokes.RemoveAll(i => i.owner == c);
            }
            go.destroyed = true;
            GameObject.all.Remove(go);
        }

        /// <summary>Destroys every object and returns the loop, time, input, prefs and scene to their start state.</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.all.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            GameObject.all.Clear();
            coroutines.Clear(); invokes.Clear(); destroys.Clear(); posted.Clear();
            QuitRequested = false;
            Time.time = 0f; Time.frameCount = 0; Time.timeScale = 1f;
            Input.Reset();
            PlayerPrefs.DeleteAll();
            Resources.Clear();
            Physics.Reset();
            SceneManagement.SceneManager.Reset();
            Localization.Settings.LocalizationSettings.Reset();
            LayerMask.ResetUserLayers();
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction { readonly Func<bool> predicate; public WaitUntil(Func<bool> predicate) { this.predicate = predicate; } public override bool keepWaiting => !predicate(); }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Every operation counts as finished from creation unless isDone is set to false, and
        /// progress only jumps between 0 and 1, whereas Unity reports values in between while
        /// loading.
        /// </summary>
        public bool isDone { get; internal set; } = true;
        public float progress => isDone ? 1f : 0f;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly string methodName;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingOn;
        bool waiting;
        int frame;
        float resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner; root = routine; this.methodName = methodName;
            stack.Push(routine);
        }

        bool Ready()
        {
            if (!waiting) return true;
            switch (waitingOn)
            {
                case WaitForSeconds _: return Time.time >= resumeTime - 1e-5f;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case Coroutine c: return c.done;
                case AsyncOperation a: return a.isDone;
                default: return Time.frameCount > frame;
            }
        }

        internal void Advance()
        {
            while (!done && Ready())
            {
                waiting = false;
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (done) return;
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction)) { stack.Push(nested); continue; }
                waiting = true; waitingOn = current; frame = Time.frameCount;
                if (current is WaitForSeconds w) resumeTime = Time.time + w.seconds;
            }
        }
    }
}
