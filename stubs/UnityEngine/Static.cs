// Stand-in for Unity's static services: Time, Input and Screen (set by the host), Random, Resources and
// PlayerPrefs. Resources.assets holds what the host put under each path; a missing Sprite or AudioClip is a
// blank placeholder. PlayerPrefs is kept in the file PlayerPrefs.txt in the working folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static KeyCode keyDown;

        public static bool GetKeyDown(KeyCode key)
        {
            return key == keyDown;
        }
    }

    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;
    }

    public static class Random
    {
        static System.Random s_random = new System.Random();

        public static float value
        {
            // NextDouble never returns 1, while Unity's Random.value can return 1.
            get { return (float)s_random.NextDouble(); }
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            return s_random.Next(minInclusive, maxExclusive);
        }
    }

    public static class Resources
    {
        public static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            if (!assets.ContainsKey(path) && typeof(T) != typeof(GameObject))
            {
                T placeholder = (T)Activator.CreateInstance(typeof(T));
                placeholder.name = path.Substring(path.LastIndexOf('/') + 1);
                assets[path] = placeholder;
            }
            return assets.GetValueOrDefault(path) as T;
        }
    }

    public static class PlayerPrefs
    {
        const string c_file = "PlayerPrefs.txt";
        static Dictionary<string, string> s_prefs;

        static Dictionary<string, string> prefs
        {
            get
            {
                if (s_prefs == null)
                {
                    s_prefs = File.Exists(c_file) ? File.ReadAllLines(c_file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
                }
                return s_prefs;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            return prefs.ContainsKey(key) ? int.Parse(prefs[key]) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            // The value stays in memory until Save writes the file; Unity also writes changed
            // prefs to disk when the application quits, which this stub never does.
            prefs[key] = value.ToString();
        }

        public static void Save()
        {
            File.WriteAllLines(c_file, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }
}
