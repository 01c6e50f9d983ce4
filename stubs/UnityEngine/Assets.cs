// Stand-in for the Unity engine (UnityEngine): Resources (prefabs the host registered; sprites, fonts,
// audio and ScriptableObject assets from the Resources folder copied beside the build), Sprite,
// Texture2D, Font, AudioClip, AudioSource (plays nothing aloud: it prints what it was asked to play),
// JsonUtility with Unity's rules, and WWW (GET over HTTP, or a local file).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        // What the editor does when a prefab is saved under a Resources folder.
        public static void Register(string path, GameObject prefab)
        {
            Engine.RootsOf(prefab).Remove(prefab);
            Engine.MarkAsset(prefab, true);
            Engine.Deserialize(prefab);
            prefabs[path] = prefab;
        }

        public static Object Load(string path)
        {
            return Load<Object>(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T).IsAssignableFrom(typeof(GameObject)) && prefabs.TryGetValue(path, out GameObject prefab))
                return prefab as T;
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? string.Empty);
            if (!Directory.Exists(dir))
                return null;
            foreach (string file in Directory.GetFiles(dir).OrderBy(f => f))
                if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(path) && LoadFile(file, typeof(T)) is T found)
                    return found;
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> all = new List<T>();
            if (typeof(T).IsAssignableFrom(typeof(GameObject)))
                all.AddRange(prefabs.Where(p => p.Key.StartsWith(path + "/")).Select(p => p.Value as T));
            string dir = Path.Combine(Root, path);
            if (Directory.Exists(dir))
                foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f))
                    if (LoadFile(file, typeof(T)) is T found)
                        all.Add(found);
            return all.ToArray();
        }

        // Drops the loaded art; objects still holding it keep it, later loads read it again.
        public static void UnloadUnusedAssets()
        {
            // This returns nothing, whereas Unity's UnloadUnusedAssets returns an AsyncOperation
            // and unloads only assets nothing references.
            loaded.Clear();
        }

        static Object LoadFile(string file, Type type)
        {
            string key = file + "|" + type.Name;
            if (loaded.TryGetValue(key, out Object cached))
                return cached;
            string name = Path.GetFileNameWithoutExtension(file);
            Object asset = null;
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".png":
                    // Only the PNG header is read, so the texture has a width and height but no
                    // pixels, unlike Unity, which imports the image itself.
                    Texture2D texture = Texture2D.Read(File.ReadAllBytes(file));
                    texture.name = name;
                    if (type.IsAssignableFrom(typeof(Sprite)))
                        asset = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                    else if (type == typeof(Texture2D))
                        asset = texture;
                    break;
                case ".ttf":
                case ".otf":
                    asset = new Font();
                    break;
                case ".wav":
                case ".ogg":
                case ".mp3":
                    asset = new AudioClip();
                    break;
                case ".asset":
                    if (typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(ScriptableObject))
                    {
                        asset = (Object)Activator.CreateInstance(type, true);
                        JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
                    }
                    break;
            }
            if (asset == null || !type.IsInstanceOfType(asset))
                return null;
            asset.name = name;
            loaded[key] = asset;
            return asset;
        }
    }

    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // Width and height from a PNG's header.
        internal static Texture2D Read(byte[] data)
        {
            if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
                return new Texture2D(8, 8);
            return new Texture2D(data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19], data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23]);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The pivot argument is ignored and the sprite keeps none, whereas Unity's
            // Sprite.Create places the sprite around the given pivot.
            return new Sprite { texture = texture, rect = rect, name = texture.name };
        }
    }

    public class Font : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true until Pause is called, whereas in Unity it also turns false
            // when the clip ends.
            isPlaying = true;
            Engine.Print("music " + (clip == null ? "none" : clip.name) + " plays at " + volume);
        }

        public void PlayDelayed(float delay)
        {
            Engine.After(this, delay, Play);
        }

        public void Pause()
        {
            isPlaying = false;
            Engine.Print("music pauses");
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                Debug.LogError("PlayOneShot was called with a null AudioClip.");
                return;
            }
            Engine.Print("sound " + clip.name + " at " + volume * volumeScale);
        }
    }

    public static class JsonUtility
    {
        static readonly JsonWriterOptions options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static string ToJson(object obj)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms, options))
                    Write(w, obj, obj.GetType());
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        public static T FromJson<T>(string json)
        {
            object obj = Activator.CreateInstance(typeof(T), true);
            FromJsonOverwrite(json, obj);
            return (T)obj;
        }

        /// <summary>
        /// This is internal here, while Unity's JsonUtility.FromJsonOverwrite is public to game
        /// code.
        /// </summary>
        internal static void FromJsonOverwrite(string json, object obj)
        {
            Read(JsonNode.Parse(json) as JsonObject, obj);
        }

        // The fields Unity serializes: public ones and [SerializeField] ones, not [NonSerialized] or readonly.
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != typeof(object) && t != typeof(ValueType) && !(t.Assembly == typeof(Engine).Assembly && typeof(Object).IsAssignableFrom(t)); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f))
                        yield return f;
        }

        internal static bool Serialized(FieldInfo f)
        {
            return (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly;
        }

        internal static bool Serializable(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || ElementType(t) != null && Serializable(ElementType(t))
                || t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace != "System.Collections.Generic";
        }

        internal static Type ElementType(Type t)
        {
            return t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }

        static void Write(Utf8JsonWriter w, object obj, Type type)
        {
            w.WriteStartObject();
            foreach (FieldInfo f in Fields(type))
            {
                if (!Serializable(f.FieldType) || typeof(Object).IsAssignableFrom(f.FieldType))
                    continue;
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType);
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type t)
        {
            Type element = ElementType(t);
            if (t == typeof(string))
                w.WriteStringValue((string)v ?? string.Empty);
            else if (t == typeof(bool))
                w.WriteBooleanValue((bool)v);
            else if (t.IsEnum)
                w.WriteNumberValue(Convert.ToInt32(v));
            else if (t.IsPrimitive)
                w.WriteRawValue(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
            else if (element != null)
            {
                w.WriteStartArray();
                if (v != null)
                    foreach (object item in (IEnumerable)v)
                        WriteValue(w, item, element);
                w.WriteEndArray();
            }
            else
                Write(w, v ?? Activator.CreateInstance(t, true), t);
        }

        static void Read(JsonObject json, object obj)
        {
            foreach (FieldInfo f in Fields(obj.GetType()))
                if (json != null && json.TryGetPropertyValue(f.Name, out JsonNode node) && node != null && Serializable(f.FieldType) && !typeof(Object).IsAssignableFrom(f.FieldType))
                    f.SetValue(obj, ReadValue(node, f.FieldType));
        }

        static object ReadValue(JsonNode node, Type t)
        {
            Type element = ElementType(t);
            if (t == typeof(string))
                return node.GetValue<string>();
            if (t.IsEnum)
                return Enum.ToObject(t, node.GetValue<int>());
            if (t.IsPrimitive)
                return node.GetValue<JsonElement>().Deserialize(t);
            if (element != null)
            {
                JsonArray items = node.AsArray();
                Array array = Array.CreateInstance(element, items.Count);
                for (int i = 0; i < items.Count; i++)
                    array.SetValue(ReadValue(items[i], element), i);
                if (t.IsArray)
                    return array;
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in array)
                    list.Add(item);
                return list;
            }
            object value = Activator.CreateInstance(t, true);
            Read(node as JsonObject, value);
            return value;
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient http = new HttpClient();
        readonly Task<byte[]> request;
        string failure;

        public WWW(string url)
        {
            request = Task.Run(() => Fetch(url));
        }

        async Task<byte[]> Fetch(string url)
        {
            try
            {
                if (!url.StartsWith("http://") && !url.StartsWith("https://"))
                    return File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url);
                using (HttpResponseMessage response = await http.GetAsync(url))
                {
                    if (!response.IsSuccessStatusCode)
                        failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    return await response.Content.ReadAsByteArrayAsync();
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
                return new byte[0];
            }
        }

        public override bool keepWaiting { get { return !request.IsCompleted; } }

        public bool isDone { get { return request.IsCompleted; } }

        public string error
        {
            get
            {
                request.Wait();
                return failure;
            }
        }

        public string text
        {
            get
            {
                using (StreamReader reader = new StreamReader(new MemoryStream(request.Result), Encoding.UTF8, true))
                    return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// The texture has only the size from a PNG header and no pixels, and other data, such as a
        /// JPG, gives an 8 by 8 texture. Unity's WWW decodes both PNG and JPG images.
        /// </summary>
        public Texture2D texture { get { return Texture2D.Read(request.Result); } }

        public void Dispose()
        {
            request.Wait();
            request.Dispose();
        }
    }
}
