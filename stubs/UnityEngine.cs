// Stand-in for the Unity engine: only the members that the game's scripts call, and the frame
// that Unity runs for them (Start, Update, Invoke, Destroy, mouse messages and scene loading).
// It draws nothing; what the scripts log, open or load is printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        // The boxes overlap on x, y and z.
        public bool Intersects(Bounds other)
        {
            return Math.Abs(center.x - other.center.x) <= (size.x + other.size.x) / 2
                && Math.Abs(center.y - other.center.y) <= (size.y + other.size.y) / 2
                && Math.Abs(center.z - other.center.z) <= (size.z + other.size.z) / 2;
        }
    }

    public static class Mathf
    {
        public static float PingPong(float t, float length)
        {
            t %= 2 * length;
            return t > length ? 2 * length - t : t;
        }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static Vector3 mousePosition;
        // The key that is down in this frame; the example sets it.
        public static KeyCode keyDown;

        public static bool GetKeyDown(KeyCode key)
        {
            return key == keyDown;
        }
    }

    public static class Time
    {
        public static float deltaTime { get { return 1f / 60f; } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("Quit");
            Engine.quit = true;
        }
    }

    // An orthographic camera at z -10: 100 screen pixels a world unit, the world's origin at the
    // middle of a 720 x 1280 screen.
    public class Camera
    {
        public static Camera main = new Camera();

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * 100 + 360, position.y * 100 + 640, position.z + 10);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3((position.x - 360) / 100, (position.y - 640) / 100, position.z - 10);
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    public class Object
    {
        public virtual string name { get; set; }

        // The object goes at the end of the frame, a GameObject with its children.
        public static void Destroy(Object obj)
        {
            Engine.doomed.Add(obj);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (destroyed)
                throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            active = value;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        // Calls the method of that name, private ones too, on each script of the object.
        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(behaviour, methodName);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;
        readonly List<Transform> children = new List<Transform>();
        Vector3 worldPosition;

        public Transform parent { get; private set; }
        public int childCount { get { return children.Count; } }

        // The world position; the children move with it.
        public Vector3 position
        {
            get { return worldPosition; }
            set
            {
                Vector3 delta = value - worldPosition;
                worldPosition = value;
                foreach (Transform child in children)
                    child.position = child.position + delta;
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation { behaviour = this, method = methodName, due = Engine.time + time });
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    // A box centred on the object's position, its size the object's scale.
    public class BoxCollider : Behaviour
    {
        public Bounds bounds { get { return new Bounds(transform.position, transform.localScale); } }
    }

    public class MeshRenderer : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
    }

    /// <summary>
    /// The frame, as Unity runs it for the scripts of the loaded scene.
    /// </summary>
    public static class Engine
    {
        public struct Invocation
        {
            public MonoBehaviour behaviour;
            public string method;
            public double due;
        }

        // The loaded scene's objects, in the order they were made.
        public static readonly List<GameObject> objects = new List<GameObject>();
        // Builds the scene of an index; the example sets it.
        public static Action<int> buildScene;
        public static bool quit;
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static double time;
        internal static int sceneToLoad;

        public static GameObject Find(string name)
        {
            return objects.FirstOrDefault(o => o.name == name);
        }

        // The scene's objects go and the scene of that index is built.
        public static void Load(int scene)
        {
            foreach (GameObject o in objects)
                o.destroyed = true;
            objects.Clear();
            invokes.Clear();
            doomed.Clear();
            sceneToLoad = 0;
            buildScene(scene);
        }

        // One frame: Start for the scripts that have not started, the input, Update, the due
        // Invokes, then the destroyed objects go, and a scene that was asked for is loaded and
        // its first frame runs.
        public static void Frame(Action input = null)
        {
            time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            if (input != null)
                Guard(input);
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started))
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                    Call(behaviour, "Update");
            foreach (Invocation invocation in invokes.Where(i => i.due <= time + 1e-6).ToList())
            {
                invokes.Remove(invocation);
                if (!invocation.behaviour.gameObject.destroyed)
                    Call(invocation.behaviour, invocation.method);
            }
            foreach (Object obj in doomed)
            {
                if (obj is GameObject gameObject && !gameObject.destroyed)
                {
                    Remove(gameObject);
                    gameObject.transform.SetParent(null);
                }
                else if (obj is Component component)
                    component.gameObject.components.Remove(component);
            }
            doomed.Clear();
            if (sceneToLoad > 0)
            {
                Load(sceneToLoad);
                Frame();
            }
        }

        // Calls a script's method by name, private ones too, if it has one.
        public static void Call(MonoBehaviour behaviour, string methodName)
        {
            MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method != null)
                Guard(() => method.Invoke(behaviour, null));
        }

        // An exception thrown by a script is printed, as the engine logs it, and the frame goes on.
        public static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception thrown = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Console.WriteLine(thrown.GetType().Name + ": " + thrown.Message);
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
        }

        static void Remove(GameObject gameObject)
        {
            gameObject.destroyed = true;
            objects.Remove(gameObject);
            for (int i = 0; i < gameObject.transform.childCount; i++)
                Remove(gameObject.transform.GetChild(i).gameObject);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene is loaded at the end of the frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            Console.WriteLine("LoadScene " + sceneBuildIndex);
            Engine.sceneToLoad = sceneBuildIndex;
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName)
        {
            Console.WriteLine("Analytics: " + customEventName);
        }
    }
}

namespace UnityEngine.UI
{
}
