// Stand-in for the engine's player loop: Awake, OnEnable, Start, FixedUpdate, Update, coroutines,
// directors, Spine skeleton graphics, LateUpdate, before-render, end of frame, delayed Destroy, and the quit sequence, with a fixed frame time;
// before Update, the mouse messages go to the collider under the pointer (seen from Camera.main).
// EngineLoop.Run(frames) is the one entry that host/ and the tests use to run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Routines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();
        static bool s_InEndOfFrame;
        static GameObject s_MouseOver, s_MouseDown;
        internal static bool s_QuitRequested;

        // Seconds that one frame advances the clock; fixed so that runs repeat.
        public static float FrameTime = 1f / 30f;

        public static bool HasQuit { get; private set; }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !HasQuit; i++)
            {
                Frame();
                if (s_QuitRequested)
                {
                    s_QuitRequested = false;
                    if (Application.AllowQuit())
                        Quit();
                }
            }
        }

        static void Frame()
        {
            Time.BeginFrame(FrameTime);
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
                if (!b.m_Started && b.m_Awoken && b.isActiveAndEnabled)
                {
                    b.m_Started = true;
                    if (Send(b, "Start") is IEnumerator routine)
                        b.StartCoroutine(routine);
                }
            // Each fixed step here only sends FixedUpdate. No physics is simulated after it, so no
            // OnTrigger or OnCollision message is ever sent from here. Unity steps physics after
            // each FixedUpdate and sends those messages.
            while (Time.NextFixedStep())
                SendAll("FixedUpdate");
            Time.EndFixedSteps();
            SendMouseEvents();
            SendAll("Update");
            ResumeRoutines(false);
            Playables.PlayableDirector.UpdateAll();
            Spine.Unity.SkeletonGraphic.UpdateAll();
            SendAll("LateUpdate");
            Canvas.ForceUpdateCanvases();
            // Nothing is rendered between these lines, so end-of-frame routines resume straight
            // after the before-render event; in Unity they resume only once the frame has been
            // rendered.
            Application.RaiseBeforeRender();
            s_InEndOfFrame = true;
            ResumeRoutines(true);
            s_InEndOfFrame = false;
            DestroyPending();
        }

        // OnApplicationQuit, the quitting event, then every object is destroyed (OnDisable, OnDestroy).
        public static void Quit()
        {
            if (HasQuit)
                return;
            HasQuit = true;
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
                if (b.m_Awoken)
                    Send(b, "OnApplicationQuit");
            Application.RaiseQuitting();
            foreach (GameObject go in Objects.ToArray())
                if (go.transform.parent == null)
                    go.DestroyNow();
        }

        // The device reports that memory runs low (Application.lowMemory).
        public static void LowMemory() => Application.RaiseLowMemory();

        // Clears every object and the clock, so that each test starts from an empty scene.
        public static void Reset()
        {
            foreach (GameObject go in Objects.ToArray())
                if (go.transform.parent == null)
                    go.DestroyNow();
            Objects.Clear();
            s_Behaviours.Clear();
            s_Routines.Clear();
            s_PendingDestroy.Clear();
            s_QuitRequested = false;
            HasQuit = false;
            s_MouseOver = s_MouseDown = null;
            Time.Reset();
            Input.ResetInputAxes();
        }

        // OnMouseEnter/OnMouseExit when the collider under the pointer changes, OnMouseDown on a left
        // press over one, OnMouseUp to the pressed one on release.
        static void SendMouseEvents()
        {
            // Only Camera.main casts the pointer ray here, and OnMouseOver, OnMouseDrag and
            // OnMouseUpAsButton are never sent. Unity tries every camera and also sends those
            // three: while the pointer stays over a collider, while it drags one, and on a release
            // over the pressed one.
            Camera cam = Camera.main;
            GameObject over = cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit) ? hit.collider.gameObject : null;
            if (over != s_MouseOver)
            {
                SendTo(s_MouseOver, "OnMouseExit");
                SendTo(over, "OnMouseEnter");
                s_MouseOver = over;
            }
            if (Input.GetMouseButtonDown(0) && over != null)
            {
                s_MouseDown = over;
                SendTo(over, "OnMouseDown");
            }
            if (Input.GetMouseButtonUp(0) && s_MouseDown != null)
            {
                SendTo(s_MouseDown, "OnMouseUp");
                s_MouseDown = null;
            }
        }

        static void SendTo(GameObject go, string message)
        {
            if (go == null)
                return;
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
                if (b.isActiveAndEnabled)
                    Send(b, message);
        }

        static void SendAll(string message)
        {
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
                if (b.m_Started && b.isActiveAndEnabled)
                    Send(b, message);
        }

        // Calls a message method (public or not, declared on the type or a base) if the type has one;
        // an exception is logged, as the engine does, and the loop goes on.
        internal static object Send(object target, string message)
        {
            Type type = target.GetType();
            if (!s_Messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != null; t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                s_Messages[(type, message)] = method;
            }
            if (method == null)
                return null;
            try
            {
                return method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void Register(GameObject go) => Objects.Add(go);
        internal static void Unregister(GameObject go) => Objects.Remove(go);

        internal static void OnBehaviourAdded(MonoBehaviour b)
        {
            s_Behaviours.Add(b);
            if (!b.gameObject.activeInHierarchy)
                return;
            Awake(b);
            if (b.enabled && !b.m_Destroyed)
                Enable(b);
        }

        static void Awake(MonoBehaviour b)
        {
            if (b.m_Awoken)
                return;
            b.m_Awoken = true;
            Send(b, "Awake");
        }

        static void Enable(MonoBehaviour b)
        {
            if (b.m_OnEnableCalled)
                return;
            b.m_OnEnableCalled = true;
            Send(b, "OnEnable");
        }

        static void Disable(MonoBehaviour b)
        {
            if (!b.m_OnEnableCalled)
                return;
            b.m_OnEnableCalled = false;
            Send(b, "OnDisable");
        }

        internal static void OnBehaviourEnabledChanged(MonoBehaviour b)
        {
            if (b.gameObject == null || !b.gameObject.activeInHierarchy || !b.m_Awoken)
                return;
            if (b.enabled)
                Enable(b);
            else
                Disable(b);
        }

        internal static void OnHierarchyActiveChanged(GameObject root, bool active)
        {
            var objects = new List<GameObject>();
            Collect(root, objects);
            foreach (GameObject go in objects)
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour b) || b.m_Destroyed)
                        continue;
                    if (active)
                    {
                        Awake(b);
                        if (b.enabled && !b.m_Destroyed && go.activeInHierarchy)
                            Enable(b);
                    }
                    else
                    {
                        Disable(b);
                        StopRoutines(b, r => true);
                    }
                }
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.m_Children)
                if (child.gameObject.activeSelf)
                    Collect(child.gameObject, into);
        }

        internal static void OnBehaviourDestroyed(MonoBehaviour b)
        {
            Disable(b);
            if (b.m_Awoken)
                Send(b, "OnDestroy");
            StopRoutines(b, r => true);
            s_Behaviours.Remove(b);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void DestroyPending()
        {
            var due = s_PendingDestroy.FindAll(p => p.Value <= Time.time);
            s_PendingDestroy.RemoveAll(p => p.Value <= Time.time);
            foreach (var p in due)
                if (p.Key)
                    p.Key.DestroyNow();
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { m_Owner = owner, m_Root = routine };
            c.m_Stack.Push(routine);
            s_Routines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopRoutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_Routines.ToArray())
                if (c.m_Owner == (object)owner && match(c))
                    Finish(c);
        }

        static void Finish(Coroutine c)
        {
            c.m_Done = true;
            s_Routines.Remove(c);
        }

        static void ResumeRoutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_Routines.ToArray())
            {
                if (c.m_Done || c.m_AtEndOfFrame != endOfFrame || Time.frameCount < c.m_ResumeFrame || Time.time < c.m_ResumeTime)
                    continue;
                if (c.m_Wait != null && !c.m_Wait())
                    continue;
                Step(c);
            }
        }

        // Runs the routine to its next yield and records what it waits for.
        static void Step(Coroutine c)
        {
            c.m_Wait = null;
            c.m_ResumeTime = 0;
            while (!c.m_Done)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (!moved)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0)
                        Finish(c);
                    continue;
                }
                object yielded = top.Current;
                c.m_AtEndOfFrame = yielded is WaitForEndOfFrame;
                c.m_ResumeFrame = c.m_AtEndOfFrame && !s_InEndOfFrame ? Time.frameCount : Time.frameCount + 1;
                switch (yielded)
                {
                    case IEnumerator nested:
                        c.m_Stack.Push(nested);
                        continue;
                    case Coroutine other:
                        if (!other.m_Done)
                            c.m_Wait = () => other.m_Done;
                        return;
                    case AsyncOperation op:
                        if (!op.isDone)
                            c.m_Wait = () => op.isDone;
                        return;
                    case WaitForSeconds wait:
                        c.m_ResumeTime = Time.time + wait.m_Seconds;
                        return;
                    // Any other yield, WaitForFixedUpdate included, resumes after Update on the
                    // next frame here; in Unity, WaitForFixedUpdate resumes right after the next
                    // fixed step's FixedUpdate.
                    default:
                        return;
                }
            }
        }
    }
}
