// Stand-in for the Unity engine, not Unity itself: the frame loop that a console host drives, and
// the engine's static services that the game's scripts call. The console is the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side: it registers the scenes in build order and plays frames.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static string pending;
        static bool building;

        public static bool Running { get; internal set; } = true;

        public static void Reset()
        {
            objects.Clear();
            doomed.Clear();
            scenes.Clear();
            touching.Clear();
            pending = null;
            Time.timeScale = 1;
            Application.loadedLevel = 0;
            Running = true;
        }

        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>
        /// Takes an object that the host built out of the scene, so that it serves only to be instantiated.
        /// </summary>
        public static void Prefab(GameObject prefab) => Remove(prefab, false);

        public static void Pause(bool paused) => Live<Component>().ForEach(c => Send(c, "OnApplicationPause", paused));

        public static void Frame(float step)
        {
            if (!Running)
            {
                return;
            }
            if (pending != null)
            {
                objects.Where(o => !o.kept && o.transform.parent == null).ToList().ForEach(o => Remove(o, true));
                Application.loadedLevel = scenes.FindIndex(s => s.name == pending);
                Debug.Log("Scene " + pending);
                pending = null;
                building = true;
                scenes[Application.loadedLevel].build();
                building = false;
            }
            Time.deltaTime = step * Time.timeScale;
            List<MonoBehaviour> behaviours = Live<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.awoken)
                {
                    behaviour.Wake();
                }
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            behaviours.ForEach(b => Send(b, "Update"));
            Live<NavMeshAgent>().ForEach(a => a.Move());
            // Only OnTriggerEnter is sent here, after Update, for any pair with a trigger; Unity
            // sends trigger messages before Update, needs a Rigidbody on one side, and also sends
            // OnTriggerStay and OnTriggerExit.
            Triggers();
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
            {
                foreach (Routine routine in behaviour.routines.ToArray())
                {
                    if (behaviour.routines.Contains(routine) && (routine.wait -= Time.deltaTime) < 0.0001f)
                    {
                        behaviour.Advance(routine);
                    }
                }
            }
            foreach (GameObject gameObject in doomed)
            {
                gameObject.transform.parent = null;
                Remove(gameObject, true);
            }
            doomed.Clear();
        }

        internal static void Load(string name)
        {
            if (scenes.Exists(s => s.name == name))
            {
                pending = name;
            }
            else
            {
                Debug.Log("Error: scene '" + name + "' is not registered");
            }
        }

        internal static void Show(string line)
        {
            if (!building)
            {
                Debug.Log(line);
            }
        }

        internal static List<T> Live<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToList();

        /// <summary>
        /// Calls a script's message by name, private or public, as Unity does.
        /// </summary>
        internal static void Send(Component target, string message, params object[] args)
        {
            target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        static void Remove(GameObject gameObject, bool destroy)
        {
            objects.Remove(gameObject);
            gameObject.destroyed = destroy;
            gameObject.components.ForEach(c => c.destroyed = destroy);
            gameObject.transform.children.ForEach(c => Remove(c.gameObject, destroy));
        }

        static void Triggers()
        {
            List<Collider> colliders = Live<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && a.Touches(b.transform.position, b.radius) && now.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        a.gameObject.components.ToList().ForEach(c => Send(c, "OnTriggerEnter", b));
                        b.gameObject.components.ToList().ForEach(c => Send(c, "OnTriggerEnter", a));
                    }
                }
            }
            touching = now;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;

        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        public static void LoadLevel(string name) => Engine.Load(name);

        public static void LoadLevel(int index) => Engine.Load(Engine.scenes[index].name);

        /// <summary>
        /// Only logs the address in this stub, unlike Unity, which opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Opening " + url);

        /// <summary>
        /// Stops the frame loop here; Unity quits the player and ignores the call in the editor.
        /// </summary>
        public static void Quit() => Engine.Running = false;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Physics
    {
        public static Collider[] OverlapSphere(Vector3 position, float radius) => Engine.Live<Collider>().Where(c => c.Touches(position, radius)).ToArray();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Application.LoadLevel(sceneName);
    }
}
