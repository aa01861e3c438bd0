// Stand-in for Unity: the player loop, scene loading, input, time, logging and quitting.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the stand-in: the scenes it registers and the frames it plays.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string activeScene, pendingScene;

        public static bool Quit { get; internal set; }
        public static IEnumerable<GameObject> Objects => objects.Where(o => o.activeInHierarchy && !o.destroyed).ToList();

        public static void Register(string scene, Action build) => scenes[scene] = build;

        public static void Start(string scene)
        {
            Time.timeScale = 1;
            Time.frameCount = 0;
            Quit = false;
            Array.Clear(Physics2D.ignored);
            Input.Next(new KeyCode[0]);
            Input.Next(new KeyCode[0]);
            Load(scene);
        }

        /// <summary>
        /// Keeps the object and its children out of the running scene, for Instantiate to copy.
        /// </summary>
        public static GameObject Prefab(GameObject prefab)
        {
            objects.Remove(prefab);
            foreach (var child in prefab.transform.children)
                Prefab(child.gameObject);
            return prefab;
        }

        public static void Frame(IEnumerable<KeyCode> keys)
        {
            Time.frameCount++;
            Input.Next(keys);
            // Every sound stops at the start of each frame, so isPlaying shows only sounds started
            // during that frame, whereas in Unity a source keeps playing until its clip ends.
            foreach (var audio in All<AudioSource>())
                audio.isPlaying = false;
            foreach (var behaviour in All<MonoBehaviour>())
                if (!behaviour.started && behaviour.enabled)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            Physics2D.Step();
            foreach (var behaviour in All<MonoBehaviour>())
                if (behaviour.enabled)
                    behaviour.Call("Update");
            foreach (var behaviour in All<MonoBehaviour>())
                behaviour.Resume();
            objects.RemoveAll(o => o.destroyed);
            if (pendingScene != null)
                Load(pendingScene);
        }

        internal static List<T> All<T>() => Objects.SelectMany(o => o.components.OfType<T>()).ToList();

        static void Load(string scene)
        {
            objects.Clear();
            Physics2D.contacts.Clear();
            activeScene = scene;
            pendingScene = null;
            if (scenes.TryGetValue(scene, out var build))
                build();
        }
    }

    /// <summary>
    /// Only these nine keys exist in this stub, unlike Unity's KeyCode, which covers the whole
    /// keyboard, mouse and joysticks.
    /// </summary>
    public enum KeyCode { A, D, E, Q, R, S, W, Space, Escape }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();

        internal static void Next(IEnumerable<KeyCode> keys)
        {
            last = held;
            held = new HashSet<KeyCode>(keys);
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !last.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && last.Contains(key);
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Each frame lasts a fixed 0.02 seconds scaled by timeScale, whereas Unity measures the
        /// real time the last frame took.
        /// </summary>
        public static float deltaTime => 0.02f * timeScale;
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit() => Engine.Quit = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>
        /// The scene is loaded at the end of the frame, in place of every object of the running one.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Engine.pendingScene = sceneName;

        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };

        /// <summary>
        /// Only one scene is ever loaded, so there is nothing to unload.
        /// </summary>
        public static object UnloadSceneAsync(string sceneName) => null;
    }
}
