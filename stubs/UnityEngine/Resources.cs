// Stand-in for the Unity engine (namespace UnityEngine): PlayerPrefs, textures, rendering and the
// camera device, with only the members that this project, its example and its tests call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Kept in a file, so a restart keeps what was set, as on a phone.
    /// </summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// The file's path: a setting, from PLAYERPREFS_PATH by default.
        /// </summary>
        public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "PlayerPrefs.json";

        static Dictionary<string, string> Load()
        {
            return File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
        }

        static void Change(Action<Dictionary<string, string>> change)
        {
            Dictionary<string, string> values = Load();
            change(values);
            File.WriteAllText(path, JsonSerializer.Serialize(values));
        }

        public static int GetInt(string key, int defaultValue = 0) => Load().TryGetValue(key, out string value) ? int.Parse(value) : defaultValue;
        public static void SetInt(string key, int value) => Change(values => values[key] = value.ToString());
        public static string GetString(string key, string defaultValue = "") => Load().TryGetValue(key, out string value) ? value : defaultValue;
        public static void SetString(string key, string value) => Change(values => values[key] = value);
        public static void DeleteKey(string key) => Change(values => values.Remove(key));
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Takes the size from PNG or JPEG data; false for anything else.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = (data[18] << 8) | data[19];
                height = (data[22] << 8) | data[23];
                return true;
            }
            for (int i = 2; data.Length > 3 && data[0] == 0xFF && data[1] == 0xD8 && i + 8 < data.Length && data[i] == 0xFF; i += 2 + ((data[i + 2] << 8) | data[i + 3]))
            {
                byte marker = data[i + 1];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    height = (data[i + 5] << 8) | data[i + 6];
                    width = (data[i + 7] << 8) | data[i + 8];
                    return true;
                }
            }
            return false;
        }
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
    }

    public struct WebCamDevice
    {
        public WebCamDevice(string name, bool isFrontFacing)
        {
            this.name = name;
            this.isFrontFacing = isFrontFacing;
        }

        public string name { get; }
        public bool isFrontFacing { get; }
    }

    /// <summary>
    /// The camera device: plays at 1280x720 from the device named, or the first.
    /// </summary>
    public class WebCamTexture : Texture
    {
        /// <summary>
        /// The phone's cameras: a setting.
        /// </summary>
        public static WebCamDevice[] devices { get; set; } = new WebCamDevice[0];

        public string deviceName;
        public bool isPlaying { get; private set; }
        public int videoRotationAngle => 0;
        public override int width => isPlaying ? 1280 : 16;
        public override int height => isPlaying ? 720 : 16;

        public void Play()
        {
            isPlaying = devices.Length > 0;
            deviceName = deviceName ?? (isPlaying ? devices[0].name : null);
        }

        public void Stop() => isPlaying = false;
    }
}
