// Stand-in for the Unity engine: frames and time, scenes, logging, random numbers and the browser.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        internal static int frameCount;

        /// <summary>
        /// For the host: runs one frame of the given length. Time advances, then pending scene loads,
        /// Start, Update and coroutines run.
        /// </summary>
        public static void RunFrame(float length)
        {
            frameCount++;
            deltaTime = length;
            time += length;
            SceneManager.Update();
            MonoBehaviour.RunFrame();
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class AsyncOperation
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogException(Exception exception) => Console.WriteLine(exception);
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);

        /// <summary>
        /// The upper bound is excluded.
        /// </summary>
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Application
    {
        /// <summary>
        /// There is no browser here: the URL is written to the log.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Additive
    }

    public sealed class Scene
    {
        internal readonly List<GameObject> roots = new List<GameObject>();
        public string name { get; }

        internal Scene(string name)
        {
            this.name = name;
        }

        public GameObject[] GetRootGameObjects() => roots.ToArray();
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<Scene> loaded = new List<Scene>();
        static readonly List<(string name, AsyncOperation operation)> loading = new List<(string, AsyncOperation)>();
        internal static readonly Scene dontDestroyOnLoad = new Scene("DontDestroyOnLoad");

        /// <summary>
        /// Objects made at run time go here: the last loaded scene that is still loaded.
        /// </summary>
        internal static Scene active => loaded.Count > 0 ? loaded[loaded.Count - 1] : dontDestroyOnLoad;

        public static int sceneCount => loaded.Count;
        public static Scene GetSceneAt(int index) => loaded[index];

        /// <summary>
        /// For the host: the code that builds a scene when it is loaded.
        /// </summary>
        public static void Register(string name, Action build) => builders[name] = build;

        /// <summary>
        /// The scene is built over the next two frames.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            var operation = new AsyncOperation();
            loading.Add((name, operation));
            return operation;
        }

        public static AsyncOperation UnloadSceneAsync(string name)
        {
            var scene = loaded.Find(s => s.name == name);
            if (scene != null)
            {
                foreach (var root in scene.GetRootGameObjects()) Object.Destroy(root);
                loaded.Remove(scene);
            }
            return new AsyncOperation { isDone = true, progress = 1 };
        }

        internal static void Update()
        {
            foreach (var (name, operation) in loading.ToArray())
            {
                if (operation.progress < 0.9f)
                {
                    operation.progress = 0.9f;
                    continue;
                }
                loading.Remove((name, operation));
                var scene = new Scene(name);
                loaded.Add(scene);
                GameObject.building++;
                try
                {
                    builders[name]();
                }
                finally
                {
                    GameObject.building--;
                }
                foreach (var root in scene.GetRootGameObjects()) root.Refresh();
                operation.progress = 1;
                operation.isDone = true;
            }
        }

        /// <summary>
        /// Every active object of the loaded scenes, parents before their children: inactive subtrees are skipped.
        /// </summary>
        internal static IEnumerable<GameObject> Objects() =>
            loaded.ToArray().SelectMany(scene => scene.GetRootGameObjects()).SelectMany(Tree);

        static IEnumerable<GameObject> Tree(GameObject root) => !root.activeSelf ? Enumerable.Empty<GameObject>() :
            new[] { root }.Concat(root.transform.Cast<Transform>().SelectMany(child => Tree(child.gameObject)));
    }
}
