// Stand-in for Unity's assets, renderers and storage (Resources, TextAsset, Sprite, AudioClip,
// Texture, Material, MeshRenderer, SpriteRenderer, LineRenderer, AudioSource, Camera, Application,
// PlayerPrefs): only the members the game's scripts call. Sprites, clips and textures are named
// blank placeholders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text;
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Material
    {
        public Texture mainTexture;
    }

    public static class Resources
    {
        /// <summary>Reads Resources/&lt;path&gt;.json or .txt beside the build output; null when there is none.</summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string found = new[] { file + ".json", file + ".txt" }.FirstOrDefault(File.Exists);
            // Unity's Resources.Load also returns sprites, clips, textures and other assets, but
            // here only a text file becomes an asset, so any other request gives null.
            return found == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(found) };
        }
    }

    public class MeshRenderer : Component
    {
        public Material material = new Material();
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class LineRenderer : Component
    {
        public Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }

    public class AudioSource : Component
    {
        /// <summary>Nothing is heard here: the clip's name is logged.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log("Sound: " + (clip == null ? "none" : clip.name));
        }
    }

    public class Camera : Component
    {
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault()?.GetComponent<Camera>();
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MapGame");

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            // Unity's persistentDataPath has no setter, but here it can be pointed elsewhere, and
            // the getter creates the folder before returning it.
            set => dataPath = value;
        }
    }

    /// <summary>Kept in playerprefs.json under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Dictionary<string, string> Read() => File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

        static string Get(string key) => Read().GetValueOrDefault(key);

        static void Set(string key, string value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value;
            // Each Set rewrites the whole file at once, where Unity keeps changes in memory until
            // PlayerPrefs.Save or quit.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
        }

        public static int GetInt(string key, int defaultValue = 0) => Get(key) is string s ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key) is string s ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key) ?? defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
    }
}
