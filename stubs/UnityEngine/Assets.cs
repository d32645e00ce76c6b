// Stand-in for the Unity engine's assets: Resources read from Assets/Resources of the working folder (src/), textures with the size
// read from their PNG files, sound clips with the length read from their WAV files, WWW for files and http
// on this machine, and an AudioSource that prints what it plays (there is no sound device).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Reads the size from a PNG's header; anything else gives an empty texture.</summary>
        internal static Texture2D FromPng(byte[] data, string name)
        {
            bool png = data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
            return new Texture2D(png ? BigEndian(data, 16) : 0, png ? BigEndian(data, 20) : 0) { name = name };
        }

        private static int BigEndian(byte[] data, int offset)
        {
            return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Font : Object { }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; }
        public Texture GetTexture(string name) { return _properties.TryGetValue(name, out var v) ? (Texture) v : null; }
        public void SetTexture(string name, Texture value) { _properties[name] = value; }
        public void SetTextureScale(string name, Vector2 value) { _properties[name + "_ST_scale"] = value; }
        public void SetTextureOffset(string name, Vector2 value) { _properties[name + "_ST_offset"] = value; }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }

        /// <summary>Length from a WAV file's byte rate and data size.</summary>
        internal static AudioClip FromWav(byte[] data, string name)
        {
            int byteRate = 0, dataSize = 0;
            for (int i = 12; i + 8 <= data.Length; i += 8 + BitConverter.ToInt32(data, i + 4))
            {
                string chunk = Encoding.ASCII.GetString(data, i, 4);
                if (chunk == "fmt ")
                {
                    byteRate = BitConverter.ToInt32(data, i + 16);
                }
                else if (chunk == "data")
                {
                    dataSize = BitConverter.ToInt32(data, i + 4);
                    break;
                }
            }
            return new AudioClip { name = name, length = byteRate == 0 ? 0 : (float) dataSize / byteRate };
        }
    }

    /// <summary>No sound device here: Play prints the clip's name, and the source plays for the clip's length in frame time.</summary>
    public class AudioSource : Component
    {
        private float _endTime;

        public AudioClip clip;

        public bool isPlaying { get { return clip != null && Time.time < _endTime; } }

        public void Play()
        {
            Debug.Log("Play sound: " + clip.name);
            _endTime = Time.time + clip.length;
        }

        public void Stop()
        {
            _endTime = 0;
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> Loaded = new Dictionary<string, Object>();

        /// <summary>The Resources folder of the project folder, which is the working folder, as in the editor.</summary>
        private static readonly string Root = Path.Combine("Assets", "Resources");

        public static T Load<T>(string path) where T : Object
        {
            string kind = typeof(T) == typeof(TextAsset) ? "text" : typeof(T) == typeof(AudioClip) ? "sound" : "texture";
            if (Loaded.TryGetValue(kind + ":" + path, out var cached) && cached)
            {
                return cached as T;
            }
            Object asset = null;
            string name = Path.GetFileName(path);
            if (kind == "text")
            {
                var file = FindFile(path, ".json", ".txt", ".bytes");
                asset = file == null ? null : new TextAsset { name = name, text = File.ReadAllText(file) };
            }
            else
            {
                var file = FindFile(path, kind == "sound" ? ".wav" : ".png");
                asset = file == null ? null : kind == "sound"
                    ? AudioClip.FromWav(File.ReadAllBytes(file), name)
                    : Texture2D.FromPng(File.ReadAllBytes(file), name);
            }
            if (asset != null)
            {
                Loaded[kind + ":" + path] = asset;
            }
            return asset as T;
        }

        private static string FindFile(string path, params string[] extensions)
        {
            foreach (var extension in extensions)
            {
                var file = Path.Combine(Root, path + extension);
                if (File.Exists(file))
                {
                    return file;
                }
            }
            return null;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var pair in new List<KeyValuePair<string, Object>>(Loaded))
            {
                if (ReferenceEquals(pair.Value, assetToUnload))
                {
                    Loaded.Remove(pair.Key);
                }
            }
        }

        public static void UnloadUnusedAssets() { }
    }

    /// <summary>Downloads at once from a file path or an http(s) URL on this machine.</summary>
    public class WWW
    {
        public WWW(string url)
        {
            this.url = url;
            try
            {
                bytes = url.StartsWith("http://") || url.StartsWith("https://")
                    ? new HttpClient().GetByteArrayAsync(url).GetAwaiter().GetResult()
                    : File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url);
            }
            catch (Exception e)
            {
                error = e.Message;
                bytes = new byte[0];
            }
        }

        public string url { get; }
        public byte[] bytes { get; }
        public string error { get; }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture { get { return Texture2D.FromPng(bytes, url); } }
    }
}
