// Stand-in for Unity, written to run this game's scripts here; not Unity's code.
// Objects, components, behaviours and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() where T : class => components.OfType<T>().ToArray();

        public bool CompareTag(string tag) => this.tag == tag;

        internal bool IsUnder(GameObject root) => this == root || (transform.parent != null && transform.parent.gameObject.IsUnder(root));

        public void SetActive(bool value)
        {
            if (value == activeSelf)
                return;
            var leaving = Engine.objects.Where(o => o.activeInHierarchy && o.IsUnder(this)).ToList();
            activeSelf = value;
            foreach (var o in leaving)
                Engine.Deactivated(o);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        /// <summary>This object's components and those of its active descendants.</summary>
        public T[] GetComponentsInChildren<T>() where T : class =>
            Engine.objects.Where(o => o == gameObject || (o.activeInHierarchy && o.IsUnder(gameObject)))
                .SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Transform parent;
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                bool disabling = isEnabled && !value && gameObject.activeInHierarchy;
                isEnabled = value;
                if (disabling)
                    Engine.Send(this, "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.done = true;
        }

        public void StopAllCoroutines() => Engine.StopCoroutines(this);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int resumeFrame;
        internal float resumeTime;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
