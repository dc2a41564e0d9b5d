// Stand-in for the Unity engine (not available here): just what src/ calls, plain.
// Device state that the host sets or reads: input, screen, application, saved prefs, vibration, sound, particles, gizmos.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        /// <summary>
        /// Unity's TouchPhase also has Canceled, which this stub lacks, so a touch cancelled by the
        /// system cannot be represented here.
        /// </summary>
        Ended
    }

    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; internal set; }

        public TouchPhase phase { get; internal set; }
    }

    public static class Input
    {
        internal static bool b_mouseDown;
        internal static bool b_mouseHeld;
        internal static bool b_mouseUp;

        public static Vector3 acceleration { get; internal set; }

        public static Touch[] touches { get; internal set; } = new Touch[0];

        public static int touchCount { get { return touches.Length; } }

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonDown(int button)
        {
            // Only button 0 is ever down in this stub, so the other buttons always read false,
            // unlike Unity, which also reports the right and middle buttons.
            return button == 0 && b_mouseDown;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && b_mouseHeld;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && b_mouseUp;
        }

        internal static void ResetState()
        {
            acceleration = Vector3.zero;
            touches = new Touch[0];
            mousePosition = Vector3.zero;
            b_mouseDown = false;
            b_mouseHeld = false;
            b_mouseUp = false;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// This stub gives a fixed 1280 unless the host sets it, unlike Unity, which reports the
        /// real screen width in pixels.
        /// </summary>
        public static int width { get; internal set; } = 1280;
    }

    public enum SystemLanguage
    {
        English,
        Portuguese
    }

    public static class Application
    {
        internal static readonly List<string> list_openedUrls = new List<string>();

        public static SystemLanguage systemLanguage { get; internal set; }

        public static int targetFrameRate { internal get; set; }

        public static void OpenURL(string url)
        {
            list_openedUrls.Add(url);
        }

        internal static void ResetState()
        {
            list_openedUrls.Clear();
            systemLanguage = SystemLanguage.English;
        }
    }

    /// <summary>
    /// Kept in memory for the life of the process.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> dict_prefs = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue)
        {
            object value;
            return dict_prefs.TryGetValue(key, out value) && value is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            dict_prefs[key] = value;
        }

        public static string GetString(string key, string defaultValue)
        {
            object value;
            return dict_prefs.TryGetValue(key, out value) && value is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            dict_prefs[key] = value;
        }

        /// <summary>
        /// This stub writes nothing, unlike Unity, which writes the prefs to disk.
        /// </summary>
        public static void Save()
        {
        }

        internal static void DeleteAll()
        {
            dict_prefs.Clear();
        }
    }

    public static class Handheld
    {
        internal static int i_vibrations;

        public static void Vibrate()
        {
            i_vibrations++;
        }
    }

    public class AudioClip : Object
    {
        internal AudioClip(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// Keeps its clip, volume, mute and whether it plays; nothing is heard.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public bool mute { get; set; }

        public bool loop { get; set; }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            // In this stub, isPlaying stays true until Stop, even for a clip played without loop,
            // unlike Unity, where it turns false once such a clip ends.
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class ParticleSystem : Component
    {
        internal bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    /// <summary>
    /// Keeps what was drawn, with its colour.
    /// </summary>
    public static class Gizmos
    {
        internal static readonly List<KeyValuePair<string, Color>> list_drawn = new List<KeyValuePair<string, Color>>();

        public static Color color { internal get; set; }

        public static void DrawCube(Vector3 center, Vector3 size)
        {
            list_drawn.Add(new KeyValuePair<string, Color>("cube " + center + " " + size, color));
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
            list_drawn.Add(new KeyValuePair<string, Color>("wire cube " + center + " " + size, color));
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
            list_drawn.Add(new KeyValuePair<string, Color>("sphere " + center + " " + radius, color));
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
            list_drawn.Add(new KeyValuePair<string, Color>("wire sphere " + center + " " + radius, color));
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
            list_drawn.Add(new KeyValuePair<string, Color>("line " + from + " " + to, color));
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}
