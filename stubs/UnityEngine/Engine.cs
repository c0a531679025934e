// Stand-in for Unity, written to run this game's scripts here; not Unity's code.
// The frame loop, trigger and mouse messages, coroutines and scene loading. The host registers the
// build scenes, launches one and steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        private static Collider2D hovered;
        internal static int frame;
        internal static int pendingScene = -1;

        public static IReadOnlyList<GameObject> Objects => objects;

        /// <summary>Counts the scene loads, so the host can tell when one happened.</summary>
        public static int loads { get; private set; }

        /// <summary>Starts the game afresh in build scene index.</summary>
        public static void Launch(int index)
        {
            Application.quitting = false;
            Input.EndFrame();
            Input.HoldAxes(0, 0);
            AudioSource.played.Clear();
            Load(index);
        }

        /// <summary>One frame of 0.02 seconds.</summary>
        public static void Step()
        {
            // No script makes objects, so the same behaviours serve the whole frame.
            var behaviours = Behaviours();
            Awaken(behaviours);
            bool Running(MonoBehaviour b) => b.enabled && b.gameObject.activeInHierarchy;
            foreach (var b in behaviours.Where(b => !b.started && Running(b)))
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (var b in behaviours.Where(b => b.started && Running(b)))
                Send(b, "FixedUpdate");
            Physics();
            Mouse();
            foreach (var b in behaviours.Where(b => b.started && Running(b)))
                Send(b, "Update");
            foreach (var c in coroutines.ToList())
                if (!c.done && c.resumeFrame <= frame && Time.time >= c.resumeTime - 1e-4f)
                    Advance(c);
            coroutines.RemoveAll(c => c.done);
            if (pendingScene >= 0)
                Load(pendingScene);
            frame++;
            Input.EndFrame();
        }

        private static void Load(int index)
        {
            pendingScene = -1;
            foreach (var o in objects.Where(o => o.transform.parent == null).ToList())
                o.SetActive(false);
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            coroutines.Clear();
            touching.Clear();
            hovered = null;
            SceneManager.Build(index);
            Awaken(Behaviours());
            loads++;
        }

        private static List<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        private static void Awaken(List<MonoBehaviour> behaviours)
        {
            foreach (var b in behaviours.Where(b => !b.awoken && b.gameObject.activeInHierarchy))
            {
                b.awoken = true;
                Send(b, "Awake");
            }
        }

        internal static IEnumerable<BoxCollider2D> Colliders() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider2D>()).Where(c => c.enabled);

        /// <summary>Trigger enter, stay and exit for overlapping boxes, one of them with a Rigidbody2D.</summary>
        private static void Physics()
        {
            var colliders = Colliders().ToList();
            var bodies = colliders.Select(c => c.GetComponent<Rigidbody2D>() != null).ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, b) = (colliders[i], colliders[j]);
                    if ((bodies[i] || bodies[j]) && a.Overlaps(b))
                        now.Add((a, b));
                }
            foreach (var (a, b) in touching.Where(p => !now.Contains(p)))
                SendBoth(a, b, "OnTriggerExit2D");
            foreach (var (a, b) in now)
                SendBoth(a, b, touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            touching = now;
        }

        private static void SendBoth(BoxCollider2D a, BoxCollider2D b, string message)
        {
            SendAll(a.gameObject, message, b);
            SendAll(b.gameObject, message, a);
        }

        /// <summary>Mouse over and exit for the collider under the pointer; a click on a Button invokes it.</summary>
        private static void Mouse()
        {
            var hit = Physics2D.GetRayIntersection(new Ray { origin = Input.mousePosition }).collider;
            if (hovered != null && hovered != hit)
                SendAll(hovered.gameObject, "OnMouseExit");
            hovered = hit;
            if (hit == null)
                return;
            SendAll(hit.gameObject, "OnMouseOver");
            if (Input.GetMouseButtonDown(0))
                hit.GetComponent<UI.Button>()?.onClick.Invoke();
        }

        private static void SendAll(GameObject target, string message, object argument = null)
        {
            if (target.activeInHierarchy)
                foreach (var b in target.components.OfType<MonoBehaviour>().ToList())
                    Send(b, message, argument);
        }

        /// <summary>Calls the message by name, private ones too; an exception is logged, as Unity does.</summary>
        internal static void Send(Component target, string message, object argument = null)
        {
            var key = (target.GetType(), message);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        /// <summary>OnDisable for the enabled behaviours of an object that stops being active; its coroutines end.</summary>
        internal static void Deactivated(GameObject o)
        {
            foreach (var b in o.components.OfType<MonoBehaviour>())
            {
                if (b.enabled)
                    Send(b, "OnDisable");
                StopCoroutines(b);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner) => coroutines.Where(c => c.owner == owner).ToList().ForEach(c => c.done = true);

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        /// <summary>Runs to the next yield: null waits a frame, WaitForSeconds until that time has passed.</summary>
        private static void Advance(Coroutine c)
        {
            try
            {
                c.done = !c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                c.done = true;
            }
            c.resumeFrame = frame + 1;
            c.resumeTime = c.done ? 0 : Time.time + ((c.routine.Current as WaitForSeconds)?.seconds ?? 0);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        private static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        private static Scene active;

        public static Scene GetActiveScene() => active;

        /// <summary>Happens at the end of this frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;

        /// <summary>The host's side: build index, scene name and what the scene holds.</summary>
        public static void AddScene(int index, string name, Action build) => scenes[index] = (name, build);

        internal static void Build(int index)
        {
            active = new Scene { name = scenes[index].name };
            scenes[index].build();
        }
    }
}
