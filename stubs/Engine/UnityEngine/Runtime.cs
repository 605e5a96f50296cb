// Stand-in for the Unity engine: the player loop. It keeps the scene's objects, calls the
// scripts' messages in the engine's order, runs coroutines and frames, and reports what a player
// would hear or see as lines of text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Runtime
    {
        /// <summary>
        /// Receives the lines the Player prints: "scene NAME", "sound CLIP", "mixer NAME VALUE", "quit".
        /// </summary>
        public static Action<string> Output = Console.WriteLine;

        public static bool HasQuit { get; private set; }

        /// <summary>
        /// Scenes loaded so far.
        /// </summary>
        public static int SceneLoads { get; private set; }

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pendingDestroys = new List<Object>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static int suspended;
        static int frame;
        static int pendingScene = -1;
        static GameObject hovered;

        public static IReadOnlyList<GameObject> Roots => roots;

        internal static void Report(string line) => Output?.Invoke(line);

        /// <summary>
        /// A number as the Player prints it: at most two decimals, invariant culture.
        /// </summary>
        public static string Number(float value) => (Math.Round(value, 2) + 0.0).ToString("0.##", CultureInfo.InvariantCulture);

        internal static void Suspend(bool on) => suspended += on ? 1 : -1;

        internal static void AddRoot(GameObject go) => roots.Add(go);

        internal static void RemoveRoot(GameObject go) => roots.Remove(go);

        /// <summary>
        /// Loads scene 0 of the build list at once.
        /// </summary>
        public static void Start() => LoadNow(0);

        /// <summary>
        /// Destroys every object, stops every tween and clears input and the quit flag.
        /// </summary>
        public static void Reset()
        {
            foreach (var go in roots.ToList())
                DestroyNow(go);
            ProcessDestroys();
            coroutines.Clear();
            pendingStarts.Clear();
            DG.Tweening.DOTween.KillAll();
            pendingScene = -1;
            hovered = null;
            HasQuit = false;
            Time.timeScale = 1;
            Input.Clear();
        }

        internal static void Quit()
        {
            // Unity also sends OnApplicationQuit to the scripts when quitting; here only the flag
            // is set and one report line is written.
            if (!HasQuit)
                Report("quit");
            HasQuit = true;
        }

        internal static void RequestScene(int index) => pendingScene = index;

        public static void RunFor(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.fixedStep);
            for (int i = 0; i < frames && !HasQuit; i++)
                Frame();
        }

        /// <summary>
        /// One frame: mouse messages, pending Starts, the event system's UI input (ui), Updates,
        /// coroutines, tweens, destroys, then a pending scene load. Input set before the call
        /// counts as this frame's.
        /// </summary>
        public static void Frame(Action ui = null)
        {
            frame++;
            Time.Advance();
            MouseMessages();
            foreach (var mb in pendingStarts.ToList())
            {
                pendingStarts.Remove(mb);
                mb.startQueued = false;
                if (!mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            ui?.Invoke();
            // Only Update is sent. Unlike Unity, no FixedUpdate or LateUpdate message is called
            // during the frame.
            foreach (var mb in behaviours.ToList())
            {
                if (mb.started && mb.isActiveAndEnabled)
                    Send(mb, "Update");
            }
            RunCoroutines();
            DG.Tweening.DOTween.Step(Time.deltaTime);
            ProcessDestroys();
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                LoadNow(index);
            }
            Input.EndFrame();
        }

        static void LoadNow(int index)
        {
            foreach (var go in roots.ToList())
                DestroyNow(go);
            ProcessDestroys();
            SceneManager.active = index;
            Suspend(true);
            try
            {
                SceneManager.builds[index].build();
            }
            finally
            {
                Suspend(false);
            }
            foreach (var go in roots.ToList())
                Activate(go);
            SceneLoads++;
            Report("scene " + SceneManager.builds[index].name);
        }

        /// <summary>
        /// Only OnMouseEnter, OnMouseOver and OnMouseExit are sent here. Unity also sends
        /// OnMouseDown, OnMouseUp, OnMouseDrag and OnMouseUpAsButton from the mouse buttons.
        /// </summary>
        static void MouseMessages()
        {
            Camera cam = Camera.main;
            if (cam is null)
                return;
            RaycastHit2D hit = Physics2D.Raycast(cam.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            GameObject over = hit.collider ? hit.collider.gameObject : null;
            if (hovered != over)
            {
                if (hovered)
                    SendAll(hovered, "OnMouseExit");
                hovered = over;
                if (over)
                    SendAll(over, "OnMouseEnter");
            }
            if (over)
                SendAll(over, "OnMouseOver");
        }

        static void SendAll(GameObject go, string message)
        {
            foreach (var c in go.components.ToList())
            {
                if (c is MonoBehaviour mb && mb.isActiveAndEnabled)
                    Send(mb, message);
            }
        }

        static MethodInfo Find(Type type, string message)
        {
            if (messages.TryGetValue((type, message), out var method))
                return method;
            for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return messages[(type, message)] = method;
        }

        /// <summary>
        /// An exception in a message is written to stderr and the frame goes on, as in the engine.
        /// </summary>
        static void Send(MonoBehaviour mb, string message)
        {
            MethodInfo method = Find(mb.GetType(), message);
            if (method == null)
                return;
            try
            {
                // The return value is discarded, so a Start or other message written as an
                // IEnumerator never runs its body. Unity starts such a Start as a coroutine.
                method.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is Collider2D col)
                colliders.Add(col);
            if (c is Camera cam)
                cameras.Add(cam);
            if (!(c is MonoBehaviour mb))
                return;
            behaviours.Add(mb);
            if (suspended == 0 && mb.gameObject.activeInHierarchy)
                Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.gameObject.activeInHierarchy)
                return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.enableCalled && mb.gameObject.activeInHierarchy)
            {
                mb.enableCalled = true;
                Send(mb, "OnEnable");
            }
            if (mb.enabled && !mb.started && !mb.startQueued)
            {
                mb.startQueued = true;
                pendingStarts.Add(mb);
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.enableCalled)
                return;
            mb.enableCalled = false;
            Send(mb, "OnDisable");
        }

        static List<GameObject> Tree(GameObject go)
        {
            var list = new List<GameObject> { go };
            for (int i = 0; i < list.Count; i++)
                list.AddRange(list[i].transform.children.Select(t => t.gameObject));
            return list;
        }

        /// <summary>
        /// Awake and OnEnable for every active component of the tree, Start before its next Update.
        /// </summary>
        internal static void Activate(GameObject root)
        {
            if (suspended > 0)
                return;
            foreach (var go in Tree(root))
            {
                foreach (var c in go.components.ToList())
                {
                    if (c is MonoBehaviour mb && go.activeInHierarchy)
                        Wake(mb);
                }
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (suspended > 0 || wasActive == go.activeInHierarchy)
                return;
            if (go.activeInHierarchy)
            {
                Activate(go);
                return;
            }
            foreach (var g in Tree(go))
            {
                foreach (var c in g.components.ToList())
                {
                    if (c is MonoBehaviour mb)
                        Disable(mb);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (suspended > 0 || !(b is MonoBehaviour mb) || !mb.gameObject.activeInHierarchy)
                return;
            if (mb.enabled)
                Wake(mb);
            else
                Disable(mb);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            if (Resume(co))
                coroutines.Add(co);
            return co;
        }

        /// <summary>
        /// Runs the coroutine to its next yield; false once it has ended.
        /// </summary>
        static bool Resume(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext())
                    return false;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return false;
            }
            // Only WaitForSeconds delays the coroutine. Any other yielded value, such as
            // WaitForEndOfFrame, a CustomYieldInstruction or a nested coroutine, resumes it on the
            // next frame, whereas Unity waits for each of these.
            co.resumeAt = co.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            co.startFrame = frame;
            return true;
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToList())
            {
                if (!coroutines.Contains(co))
                    continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(co);
                    continue;
                }
                if (co.startFrame == frame || Time.time + 1e-6 < co.resumeAt)
                    continue;
                if (!Resume(co))
                    coroutines.Remove(co);
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!pendingDestroys.Contains(obj))
                pendingDestroys.Add(obj);
        }

        static void ProcessDestroys()
        {
            while (pendingDestroys.Count > 0)
            {
                Object obj = pendingDestroys[0];
                pendingDestroys.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        /// <summary>
        /// OnDisable and OnDestroy for each component, then the object counts as null.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList())
                    DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList())
                    DestroyComponent(c);
                go.transform.Detach();
                go.destroyed = true;
            }
            else if (obj is Component c)
            {
                if (c is Transform)
                    DestroyNow(c.gameObject);
                else
                {
                    DestroyComponent(c);
                    c.gameObject.components.Remove(c);
                }
            }
            else
                obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed)
                return;
            if (c is MonoBehaviour mb)
            {
                Disable(mb);
                if (mb.awoken)
                    Send(mb, "OnDestroy");
                behaviours.Remove(mb);
                pendingStarts.Remove(mb);
                coroutines.RemoveAll(co => co.owner == mb);
            }
            if (c is Collider2D col)
                colliders.Remove(col);
            if (c is Camera cam)
                cameras.Remove(cam);
            c.destroyed = true;
        }

        /// <summary>
        /// The first active GameObject of the scene with this name, depth first.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (var root in roots.ToList())
            {
                foreach (var go in Tree(root))
                {
                    // Only the object's own name is compared. Unity's GameObject.Find also treats
                    // a name containing '/' as a path through the hierarchy.
                    if (go.activeInHierarchy && go.name == name)
                        return go;
                }
            }
            return null;
        }
    }
}
