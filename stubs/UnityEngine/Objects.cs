// Stand-in for the Unity engine: objects, components, scenes and the frame loop that runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static void Destroy(GameObject obj, float t = 0)
        {
            // Takes only a GameObject here, unlike Unity's Destroy, which also removes a single
            // component.
            Engine.destroys.Add((obj, Engine.gameTime + t));
        }

        public static void DontDestroyOnLoad(GameObject target)
        {
            target.kept = true;
        }

        public static T[] FindObjectsOfType<T>()
        {
            return Engine.Live().OfType<T>().ToArray();
        }

        /// <summary>
        /// The rotation argument is ignored here, unlike Unity, which gives the copy that rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Component
        {
            var from = original.gameObject;
            var copy = new GameObject(from.name + "(Clone)") { tag = from.tag, layer = from.layer };
            copy.components.Clear();
            foreach (var component in from.components)
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.position = position;
            foreach (var component in copy.components)
            {
                Engine.Send(component, "Awake");
            }
            return (T)copy.components[from.components.IndexOf(original)];
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal bool kept;
        internal readonly List<Component> components = new List<Component>();

        public bool activeSelf { get; private set; } = true;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            if (inScene)
            {
                Engine.objects.Add(this);
            }
            transform = AddComponent<Transform>();
        }

        public void SetActive(bool value)
        {
            // What a scene's builder sets up is how the player first sees it.
            if (value != activeSelf && !SceneManager.loading)
            {
                Console.WriteLine($"{name} {(value ? "shown" : "hidden")}");
            }
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        // The host's way to put a component on an object; it wakes at once when in the scene.
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            // Awake runs here even when the object is inactive, unlike Unity, which waits until
            // the object is first active.
            if (Engine.objects.Contains(this))
            {
                Engine.Send(component, "Awake");
            }
            return component;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An undefined tag gives an empty array here, unlike Unity, which throws for a tag not
            // defined in the project.
            return Engine.objects.Where(o => o.activeSelf && o.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(this, routine);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self)
            {
                double angle = eulerAngles.z * Math.PI / 180;
                translation = new Vector3((float)(translation.x * Math.Cos(angle) - translation.y * Math.Sin(angle)),
                    (float)(translation.x * Math.Sin(angle) + translation.y * Math.Cos(angle)), translation.z);
            }
            position = position + translation;
        }

        // Every rotation the game makes turns about one axis, so the angles add up.
        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            eulerAngles = eulerAngles + axis * angle;
        }
    }

    /// <summary>
    /// The engine's own work: the scene's objects and the frame loop, driven by the host.
    /// </summary>
    public static class Engine
    {
        // Builders of the scenes in the build, by name, as the host registers them.
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        // The IMGUI boxes and options of the last frame, as the console shows them.
        public static string screen = "";

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(GameObject obj, double due)> destroys = new List<(GameObject, double)>();
        internal static double gameTime;
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double due)> coroutines = new List<(MonoBehaviour, IEnumerator, double)>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        // Kept out of the scene: it neither runs nor touches anything until Instantiate copies it.
        public static GameObject Prefab(string name)
        {
            return new GameObject(name, false);
        }

        // Starts the game afresh in the given scene, as a new run of the player would.
        public static void Boot(string scene)
        {
            destroys.Clear();
            coroutines.Clear();
            touching.Clear();
            Input.held.Clear();
            Input.pressed.Clear();
            GUI.click = -1;
            screen = "";
            gameTime = 0;
            Time.timeScale = 1;
            SceneManager.Load(scene, true);
        }

        public static void Frame(float length)
        {
            Time.deltaTime = length * Time.timeScale;
            gameTime += Time.deltaTime;
            foreach (var component in Live().Where(c => !c.started))
            {
                component.started = true;
                Send(component, "Start");
            }
            Each("Update");
            var live = Live();
            foreach (var coroutine in coroutines.ToList())
            {
                // A coroutine ends with its object, and goes on once its wait is over.
                bool alive = live.Contains(coroutine.owner);
                if (!alive || Due(coroutine.due))
                {
                    coroutines.Remove(coroutine);
                    if (alive)
                    {
                        Resume(coroutine.owner, coroutine.routine);
                    }
                }
            }
            Contacts();
            Each("LateUpdate");
            GUI.drawn.Clear();
            foreach (var component in Live())
            {
                GUI.changed = false;
                Send(component, "OnGUI");
            }
            if (GUI.drawn.ToString() != screen)
            {
                screen = GUI.drawn.ToString();
                Console.Write(screen == "" ? "(menu closed)\n" : screen);
            }
            if (SceneManager.pending != null)
            {
                SceneManager.Load(SceneManager.pending, false);
            }
            foreach (var destroy in destroys.Where(d => Due(d.due)).ToList())
            {
                destroys.Remove(destroy);
                Remove(destroy.obj);
            }
            Input.pressed.Clear();
            GUI.click = -1;
        }

        static bool Due(double due)
        {
            return due <= gameTime + 1e-6;
        }

        internal static List<Component> Live()
        {
            return objects.Where(o => o.activeSelf).SelectMany(o => o.components).ToList();
        }

        internal static void Send(Component component, string message, params object[] args)
        {
            component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                // A yield of null, or of anything but WaitForSeconds, is due at once. A routine
                // started before this frame's coroutine pass therefore goes on within the same
                // frame, where Unity waits for the next one.
                coroutines.Add((owner, routine, gameTime + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
            }
        }

        internal static void Remove(GameObject obj)
        {
            if (objects.Remove(obj))
            {
                obj.components.ForEach(c => Send(c, "OnDestroy"));
            }
        }

        static void Each(string message)
        {
            Live().ForEach(c => Send(c, message));
        }

        static void Contacts()
        {
            var boxes = Live().OfType<BoxCollider2D>().ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    Vector3 p = a.transform.position, q = b.transform.position;
                    // Boxes meet here with no Rigidbody2D on either side, unlike Unity, where one
                    // of the pair needs a Rigidbody2D for any contact message. Only Enter messages
                    // are sent, never Stay or Exit.
                    if (a.gameObject != b.gameObject && Math.Abs(p.x - q.x) * 2 < a.size.x + b.size.x
                        && Math.Abs(p.y - q.y) * 2 < a.size.y + b.size.y && now.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        Touch(a, b);
                        Touch(b, a);
                    }
                }
            }
            touching = now;
        }

        static void Touch(BoxCollider2D self, BoxCollider2D other)
        {
            foreach (var component in self.gameObject.components.ToList())
            {
                if (self.isTrigger || other.isTrigger)
                {
                    Send(component, "OnTriggerEnter2D", other);
                }
                else
                {
                    Send(component, "OnCollisionEnter2D", new Collision2D { gameObject = other.gameObject });
                }
            }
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
        internal static string pending;
        internal static bool loading;
        static Scene active;

        public static event Action<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene()
        {
            return active;
        }

        // Completes at the end of the frame, as in the engine.
        public static void LoadScene(string name)
        {
            pending = name;
        }

        internal static void Load(string name, bool boot)
        {
            pending = null;
            if (boot)
            {
                activeSceneChanged = null;
            }
            foreach (var obj in Engine.objects.Where(o => boot || !o.kept).ToList())
            {
                Engine.Remove(obj);
            }
            Console.WriteLine($"== {name} ==");
            var from = active;
            active = new Scene { name = name };
            loading = true;
            Engine.scenes[name]();
            loading = false;
            activeSceneChanged?.Invoke(from, active);
        }
    }
}
