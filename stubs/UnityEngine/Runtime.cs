// Stand-in for the Unity engine (UnityEngine): Time, Input, Application, PlayerPrefs (kept in a file),
// Debug, the inspector attributes, and the yield instructions that coroutines wait on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)(Engine.frame * (double)Engine.step); } }
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only these keys exist here, with the values Unity gives them.
        /// </summary>
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, R = 114
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return Engine.mousePosition; } }

        public static int touchCount { get { return Engine.touchesNow; } }

        public static bool GetMouseButtonDown(int button)
        {
            // Only button 0 ever reports a press here; Unity also reports the right and middle
            // buttons.
            return button == 0 && Engine.mouseDownNow;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keysNow.Contains(key);
        }
    }

    public enum SystemLanguage
    {
        Chinese, English, Japanese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public enum NetworkReachability
    {
        NotReachable, ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        static NetworkReachability? reachability;

        // The machine's language setting: LC_ALL, LC_MESSAGES or LANG, as a Linux player reads it.
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = new[] { "LC_ALL", "LC_MESSAGES", "LANG" }.Select(Environment.GetEnvironmentVariable).FirstOrDefault(v => !string.IsNullOrEmpty(v)) ?? "C";
                if (lang.StartsWith("zh_TW") || lang.StartsWith("zh_HK"))
                    return SystemLanguage.ChineseTraditional;
                if (lang.StartsWith("zh"))
                    return SystemLanguage.ChineseSimplified;
                if (lang.StartsWith("ja"))
                    return SystemLanguage.Japanese;
                if (lang.StartsWith("en") || lang.StartsWith("C") || lang.StartsWith("POSIX"))
                    return SystemLanguage.English;
                return SystemLanguage.Unknown;
            }
        }

        // Whether a network other than loopback is up; the host may say otherwise.
        public static NetworkReachability internetReachability
        {
            get
            {
                return reachability ?? (NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable);
            }
            // Unity's internetReachability is read-only; here the host can set it.
            set { reachability = value; }
        }

        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        public static void OpenURL(string url)
        {
            // The URL is only printed, where Unity hands it to the system to open.
            Engine.Print("OpenURL " + url);
        }

        public static void Quit()
        {
            // Only the quit flag is set and a line printed; Unity closes the player.
            Engine.quit = true;
            Engine.Print("Quit");
        }
    }

    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static string _path = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "Program", "prefs.json");
        static Store store;

        // Where the prefs are kept: the PLAYERPREFS setting, else the player's config folder.
        public static string path
        {
            get { return _path; }
            set
            {
                _path = value;
                store = null;
            }
        }

        static Store Data
        {
            get
            {
                if (store == null)
                    store = File.Exists(_path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(_path)) : new Store();
                return store;
            }
        }

        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_path)));
            File.WriteAllText(_path, JsonSerializer.Serialize(Data));
        }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            return Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Data.strings.Remove(key);
            Data.ints[key] = value;
            // Each set writes the file at once, where Unity writes prefs on PlayerPrefs.Save or
            // when the player quits.
            Save();
        }

        public static string GetString(string key)
        {
            return Data.strings.TryGetValue(key, out string v) ? v : string.Empty;
        }

        public static void SetString(string key, string value)
        {
            Data.ints.Remove(key);
            Data.strings[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            Data.ints.Remove(key);
            Data.strings.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            store = new Store();
            Save();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.log.WriteLine(message);
        }

        internal static void LogError(object message)
        {
            Engine.log.WriteLine("Error: " + message);
        }
    }

    public class SerializeField : Attribute { }

    public class HideInInspector : Attribute { }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// Unlike Unity's, this class does not implement IEnumerator.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<System.Collections.IEnumerator> stack = new Stack<System.Collections.IEnumerator>();
        internal object waitingFor;
        internal long sinceFrame;
        internal double until;
        internal bool done;
    }
}
