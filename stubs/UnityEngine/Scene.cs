// Stand-in for the Unity engine, not the engine itself: one scene of live objects, their components
// and the frames that run them, as far as the Pinsetter scripts and the host that plays the engine's part call them.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed;

        public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.live.SelectMany(go => go.components).OfType<T>().ToArray();

        // At once, or once t seconds have passed
        public static void Destroy(GameObject obj, float t = 0f)
        {
            // Unity delays destruction until the current Update loop has ended, but with no delay
            // this stub takes the object out at once.
            if (t > 0f)
                obj.destroyAt = Time.time + t;
            else
                Engine.TakeOut(obj, true);
        }

        public static void DontDestroyOnLoad(Object target) =>
            (target is Component component ? component.gameObject : (GameObject)target).kept = true;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = Clone(original, null, position - original.transform.position);
            clone.transform.rotation = rotation;
            foreach (Component component in Engine.Tree(clone).SelectMany(go => go.components).ToList())
                Engine.Call(component, "Awake");
            return clone;
        }

        static GameObject Clone(GameObject original, Transform parent, Vector3 shift)
        {
            GameObject go = new GameObject(original.name) { tag = original.tag };
            go.transform.position = original.transform.position + shift;
            go.transform.rotation = original.transform.rotation;
            go.transform.parent = parent;
            foreach (Component component in original.components)
            {
                Component copy = (Component)component.MemberwiseClone();
                copy.gameObject = go;
                go.components.Add(copy);
            }
            foreach (Transform child in original.transform.children)
                Clone(child.gameObject, go.transform, shift);
            return go;
        }
    }

    public class GameObject : Object
    {
        public readonly Transform transform;
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        internal float destroyAt = float.MaxValue;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.live.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.Call(component, "Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // Calls the method, private or not, on each component that has it
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components)
                Engine.Call(component, methodName, value);
        }
    }

    public class Component : Object
    {
        internal bool started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public void Translate(float x, float y, float z) => position += new Vector3(x, y, z);
    }

    // The host's side: it builds the scenes, takes prefabs out of them and runs the frames
    public static class Engine
    {
        internal static readonly List<GameObject> live = new List<GameObject>();

        public static void Clear()
        {
            live.Clear();
            Time.time = 0f;
            Application.quitRequested = false;
        }

        // A prefab is no live object: it is only cloned
        public static void Prefab(GameObject root) => TakeOut(root, false);

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (GameObject go in live.Where(go => go.destroyAt <= Time.time).ToList())
                TakeOut(go, true);

            List<Component> components = live.SelectMany(go => go.components).ToList();
            foreach (Component component in components.Where(component => component && !component.started))
            {
                component.started = true;
                Call(component, "Start");
            }
            // Update goes to every component that is not destroyed, even one with enabled false,
            // while Unity skips disabled behaviours.
            foreach (Component component in components.Where(component => component))
                Call(component, "Update");
        }

        internal static IEnumerable<GameObject> Tree(GameObject go) =>
            go.transform.children.SelectMany(child => Tree(child.gameObject)).Prepend(go);

        internal static void TakeOut(GameObject go, bool destroy)
        {
            foreach (GameObject part in Tree(go).ToList())
            {
                live.Remove(part);
                if (destroy)
                    foreach (Object obj in part.components.Prepend<Object>(part))
                        obj.destroyed = true;
            }
        }

        internal static void Call(Component component, string methodName, object value = null)
        {
            MethodInfo method = component.GetType().GetMethod(methodName,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // Exceptions reach the caller unwrapped, whereas Unity logs an exception thrown in a
            // script method and carries on.
            method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null,
                method.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene last loaded, for the host to lay out
        public static string activeScene;

        public static void LoadScene(string sceneName)
        {
            // Unity loads a scene in the next frame, but this stub destroys every object not kept
            // at once and only records the name.
            foreach (GameObject go in Engine.live.Where(go => !go.kept).ToList())
                Object.Destroy(go);
            activeScene = sceneName;
        }
    }
}
