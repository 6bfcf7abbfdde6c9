// Stand-in for the Unity engine, written from this project's calls: only the members that src/ and
// the console host use, each doing that work in plain C#. There is no renderer, so positions and
// rotations are taken and not kept.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Copies the original's whole hierarchy; a field that pointed into the original points at
        /// the copy's own part. The copy joins the loaded scene and its behaviours get Awake.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector2 position, Quaternion rotation)
        {
            var copies = new Dictionary<Object, Object>();
            var copy = Copy(original, copies);
            foreach (var behaviour in copies.Values.OfType<MonoBehaviour>())
                for (var type = behaviour.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(behaviour) is Object part && copies.TryGetValue(part, out var own))
                            field.SetValue(behaviour, own);
            SceneManager.Enter(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name) { activeSelf = original.activeSelf };
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (var behaviour in original.GetComponents<MonoBehaviour>())
                copies[behaviour] = copy.Add(behaviour.Clone());
            foreach (var child in original.transform.children)
                Copy(child.gameObject, copies).transform.SetParent(copy.transform, false);
            return copy;
        }

        /// <summary>Takes effect at the end of the current frame.</summary>
        public static void Destroy(Object obj) => EngineLoop.destroys.Add(obj);
    }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Add(new Transform());
        }

        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>An active object of that name in the loaded scene, else null.</summary>
        public static GameObject Find(string name) => SceneManager.Active().FirstOrDefault(o => o.name == name);

        internal IEnumerable<GameObject> ActiveTree() =>
            activeSelf ? transform.children.SelectMany(child => child.gameObject.ActiveTree()).Prepend(this) : Enumerable.Empty<GameObject>();

        internal bool inScene
        {
            get
            {
                var root = transform;
                while (root.parent != null) root = root.parent;
                return SceneManager.roots.Contains(root.gameObject);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>Leaves the old parent and becomes the new parent's last child.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Detach();
            this.parent = parent;
            parent.children.Add(this);
        }

        public int GetSiblingIndex() => parent.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            parent.children.Remove(this);
            parent.children.Insert(index, this);
        }

        internal void Detach()
        {
            if (parent == null) SceneManager.roots.Remove(gameObject);
            else parent.children.Remove(this);
            parent = null;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>Calls the named method of this behaviour, public or not, once that much game time has passed.</summary>
        public void Invoke(string methodName, float time) => EngineLoop.invokes.Add((this, methodName, EngineLoop.time + time));

        internal MonoBehaviour Clone() => (MonoBehaviour)MemberwiseClone();

        /// <summary>Calls the named method if the behaviour has one; a script's exception is logged and the game goes on.</summary>
        internal void Send(string methodName)
        {
            try
            {
                GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }
    }

    /// <summary>The host's frame step: what the engine's player loop does once a frame.</summary>
    public static class EngineLoop
    {
        internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<Object> destroys = new List<Object>();

        internal static float time;

        /// <summary>
        /// Advances game time, calls Start once and Update on the scene's active behaviours, runs the
        /// Invokes that are due, then carries out the Destroys. True when an Invoke ran.
        /// </summary>
        public static bool Step(float seconds)
        {
            time += seconds;
            var behaviours = SceneManager.Active().SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            foreach (var behaviour in behaviours) behaviour.Send("Update");

            var ran = false;
            foreach (var call in invokes.Where(i => i.due <= time).OrderBy(i => i.due).ToList())
            {
                invokes.Remove(call);
                if (!call.target.gameObject.inScene) continue;
                call.target.Send(call.method);
                ran = true;
            }

            foreach (var obj in destroys.OfType<GameObject>()) obj.transform.Detach();
            destroys.Clear();
            return ran;
        }
    }

    /// <summary>The player's log goes to standard error, so that standard output stays the screen.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public static Quaternion identity => new Quaternion { w = 1 };
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public static class Application
    {
        /// <summary>Set by Quit; the host's loop sees it and stops.</summary>
        public static bool isQuitting { get; private set; }

        public static void Quit() => isQuitting = true;
    }

    public static class Screen
    {
        /// <summary>The window's mode; it starts windowed.</summary>
        public static bool fullScreen { get; set; }
    }
}
