// Stand-in for the Unity engine's services and plain components: time, input, screen, logging,
// saved settings, resources, the camera, sound, particles, sprites and the OnGUI button.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;
        internal static int s_Frame;

        public static float timeScale = 1;

        /// <summary>
        /// The frame's length times timeScale.
        /// </summary>
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Escape,
    }

    public static class Input
    {
        internal static Vector3 s_MousePosition;
        internal static bool s_MouseDown;
        internal static KeyCode? s_KeyUp;

        public static Vector3 mousePosition
        {
            get { return s_MousePosition; }
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && s_MouseDown;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return s_KeyUp == key;
        }
    }

    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Application
    {
        public static bool runInBackground;

        /// <summary>
        /// The folder that Resources lie in: the host's build output unless set.
        /// </summary>
        public static string dataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// Kept in a file, one "key value" a line, so that they survive a restart.
    /// </summary>
    public static class PlayerPrefs
    {
        private static string s_Path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        private static Dictionary<string, int> s_Values;

        /// <summary>
        /// The file the settings are kept in: PlayerPrefs.txt beside the build output unless set;
        /// not a Unity member.
        /// </summary>
        public static string path
        {
            get { return s_Path; }
            set { s_Path = value; s_Values = null; }
        }

        private static Dictionary<string, int> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = new Dictionary<string, int>();
                    if (File.Exists(s_Path))
                    {
                        foreach (string line in File.ReadAllLines(s_Path))
                        {
                            string[] pair = line.Split(' ');
                            s_Values[pair[0]] = int.Parse(pair[1]);
                        }
                    }
                }
                return s_Values;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            var lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in Values)
            {
                lines.Add(pair.Key + " " + pair.Value);
            }
            File.WriteAllLines(s_Path, lines);
        }
    }

    public sealed class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public static class Resources
    {
        /// <summary>
        /// The text asset Resources/NAME.json under Application.dataPath, or null.
        /// </summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(Application.dataPath, "Resources", path + ".json");
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = path } : null;
        }
    }

    public sealed class Camera : Component
    {
        public float orthographicSize = 5;

        /// <summary>
        /// The first active camera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in Object.FindObjectsOfType<Camera>())
                {
                    return camera;
                }
                return null;
            }
        }

        private float UnitsPerPixel
        {
            get { return orthographicSize * 2 / Screen.height; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - Screen.width / 2f) * UnitsPerPixel,
                centre.y + (position.y - Screen.height / 2f) * UnitsPerPixel, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            return new Vector3((position.x - centre.x) / UnitsPerPixel + Screen.width / 2f,
                (position.y - centre.y) / UnitsPerPixel + Screen.height / 2f, position.z - centre.z);
        }
    }

    public sealed class AudioClip : Object
    {
    }

    /// <summary>
    /// Keeps whether its clip plays; there is no sound device here.
    /// </summary>
    public sealed class AudioSource : Component
    {
        public AudioClip clip;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    /// <summary>
    /// Alive for a set time of scaled time after Play.
    /// </summary>
    public sealed class ParticleSystem : Component
    {
        private const float k_Lifetime = 0.5f;
        private double m_StopAt = -1;

        public void Play()
        {
            m_StopAt = Time.s_Time + k_Lifetime;
        }

        public void Stop()
        {
            m_StopAt = -1;
        }

        public bool IsAlive()
        {
            return Time.s_Time < m_StopAt;
        }
    }

    public sealed class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; private set; }
        public int height { get; private set; }
    }

    public sealed class Sprite : Object
    {
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { rect = rect };
        }
    }

    public sealed class SpriteRenderer : Component
    {
        public Vector2 size;
        public Sprite sprite;
    }

    public sealed class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    public static class GUI
    {
        internal static readonly List<string> s_Drawn = new List<string>();
        internal static string s_Clicked;

        /// <summary>
        /// True in the OnGUI pass after the host clicked the button with this text.
        /// </summary>
        public static bool Button(Rect position, string text)
        {
            s_Drawn.Add(text);
            return s_Clicked == text;
        }
    }
}
