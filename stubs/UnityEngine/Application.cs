// Stand-in for the Unity engine (UnityEngine): Application and Resources. There are no scene files and
// no assets: LoadLevel destroys every object that is not kept by DontDestroyOnLoad (at the end of the
// frame when called during one, at once otherwise), records the level's name and logs it;
// Resources.Load logs what was asked for and gives a blank placeholder for missing art (no sound).
using System;
using System.IO;

namespace UnityEngine
{
    public sealed class Application
    {
        public static bool isPlaying { get { return true; } }

        public static string loadedLevelName { get; internal set; } = string.Empty;

        public static string persistentDataPath
        {
            get
            {
                string path = Path.Combine(AppContext.BaseDirectory, "PersistentData");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string temporaryCachePath
        {
            get
            {
                string path = Path.Combine(AppContext.BaseDirectory, "TemporaryCache");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        public static void LoadLevel(string name)
        {
            Console.WriteLine("[Application] LoadLevel " + name);
            EngineLoop.RequestLevel(name);
        }

        public static void LoadLevelAdditive(string name)
        {
            Console.WriteLine("[Application] LoadLevelAdditive " + name);
        }

        // Loads as LoadLevel does; the operation is done from the next frame on.
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            LoadLevel(levelName);
            AsyncOperation op = new AsyncOperation();
            EngineLoop.AddOperation(op);
            return op;
        }

        public static void Quit() { Console.WriteLine("[Application] Quit"); }

        internal static void DoLoadLevel(string name)
        {
            foreach (GameObject go in EngineLoop.AllObjects())
                if (!go.destroyedFlag && go.transform.parent == null && !go.keptOnLoad) Object.DestroyNow(go);
            loadedLevelName = name;
        }
    }

    public sealed class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = Placeholder(path, systemTypeInstance);
            Console.WriteLine("[Resources] Load " + path + ": no asset" + (asset == null ? "" : ", a blank placeholder given"));
            return asset;
        }

        // What stands for the missing asset: a blank texture, material or clip of the type asked for, an empty
        // prefab holding the component asked for, or else an empty prefab; an effect under Particles/ holds the
        // particle components, the legacy emitter and animator and the particle system. Sounds stay missing.
        static Object Placeholder(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(AudioClip)) return null;
            if (typeof(Texture).IsAssignableFrom(type)) return new Texture2D(1, 1) { name = name };
            if (type == typeof(Material)) return new Material((Shader)null) { name = name };
            if (type == typeof(AnimationClip)) return new AnimationClip { name = name };
            GameObject prefab = GameObject.Asset(name);
            if (path.StartsWith("Particles/"))
            {
                prefab.AddComponent<ParticleEmitter>();
                prefab.AddComponent<ParticleAnimator>();
                prefab.AddComponent<ParticleSystem>();
            }
            return typeof(Component).IsAssignableFrom(type) ? prefab.AddComponent(type) : prefab;
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }
}
