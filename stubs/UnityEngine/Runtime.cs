// Stand-in for the game engine: the registry of scenes the host makes, and the host's hooks into the frame loop.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class Runtime
    {
        static readonly Dictionary<string, Action<string>> scenes = new Dictionary<string, Action<string>>();
        static readonly Dictionary<string, Action<string>> prefixes = new Dictionary<string, Action<string>>();

        public static string CurrentScene { get; private set; }
        public static bool QuitRequested { get { return Engine.quit; } }

        public static void Register(string name, Action<string> build) { scenes[name] = build; }

        // Scenes whose name starts with the prefix, such as Stage1_0.
        public static void RegisterPrefix(string prefix, Action<string> build) { prefixes[prefix] = build; }

        // Clears the world, the clock, the input and the loaded PlayerPrefs, as a fresh start does.
        public static void Reset()
        {
            Engine.Reset();
            CurrentScene = null;
        }

        // Removes every object not kept, makes the scene, then Awake in order, then Start.
        internal static void LoadNow(string name)
        {
            Action<string> build = Find(name);
            if (build == null)
            {
                Debug.Log("Scene '" + name + "' couldn't be loaded");
                return;
            }
            foreach (GameObject g in Engine.objects.ToArray())
            {
                if (!g.RootKept()) Engine.MarkDestroyed(g);
            }
            Engine.objects.RemoveAll(g => g.destroyed);
            Physics.pairs.Clear();
            Engine.building = true;
            int first = Engine.objects.Count;
            try
            {
                build(name);
            }
            finally
            {
                Engine.building = false;
            }
            CurrentScene = name;
            foreach (GameObject g in Engine.objects.GetRange(first, Engine.objects.Count - first)) Engine.AwakeScripts(g);
            Engine.RunStarts();
        }

        static Action<string> Find(string name)
        {
            if (scenes.TryGetValue(name, out Action<string> build)) return build;
            foreach (var kv in prefixes)
            {
                if (name.StartsWith(kv.Key, StringComparison.Ordinal)) return kv.Value;
            }
            return null;
        }

        public static void Load(string name) { LoadNow(name); }

        public static void Frame() { Engine.Frame(); }

        // The mouse for the next frame, in screen pixels.
        public static void SetMouse(Vector3 screenPosition, bool down, bool held, bool up) { Input.Set(screenPosition, down, held, up); }

        // Keeps the object out of the scene until Instantiate copies it in.
        public static void MakePrefab(GameObject root)
        {
            root.asset = true;
            Engine.objects.Remove(root);
            foreach (Transform child in root.transform.children) MakePrefab(child.gameObject);
        }

        public static List<GameObject> ActiveObjects()
        {
            return Engine.objects.FindAll(g => g.activeInHierarchy);
        }

        // Clips started since the last call.
        public static List<string> TakeSounds()
        {
            var list = new List<string>(Engine.soundsStarted);
            Engine.soundsStarted.Clear();
            return list;
        }
    }
}
