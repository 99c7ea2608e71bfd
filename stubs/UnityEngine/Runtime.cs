// Stand-in for the Unity engine's runtime services the scripts use: time, screen, platform, input,
// logging, player prefs (kept in a text file in the working directory), camera, audio, sprites and
// the inspector attributes. Not the engine: the host program sets the screen, platform and input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The game time of one frame of the loop, before timeScale.</summary>
        public const float frameStep = 1f / 60f;

        public static float timeScale = 1f;

        public static float deltaTime { get; internal set; }
        internal static float time { get; set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Unity's Screen.width and height are read-only and report the display; here they start at
        /// 768 by 1366 and the host may set them.
        /// </summary>
        public static int width { get; set; } = 768;
        public static int height { get; set; } = 1366;
    }

    public enum RuntimePlatform
    {
        OSXEditor,
        OSXPlayer,
        WindowsPlayer,
        WindowsEditor,
        IPhonePlayer,
        Android
    }

    public static class Application
    {
        /// <summary>
        /// Unity reports the platform actually running and cannot be set; this stub starts at
        /// WindowsEditor until the host changes it.
        /// </summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsEditor;
    }

    public enum KeyCode
    {
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow,
        F1
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> s_Pressed = new HashSet<KeyCode>();
        private static readonly List<Touch> s_Touches = new List<Touch>();

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Pressed.Contains(key);
        }

        public static int touchCount
        {
            get { return s_Touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return s_Touches[index];
        }

        /// <summary>Host side: the key goes down in the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            s_Pressed.Add(key);
        }

        /// <summary>Host side: a finger on the screen in the next frame.</summary>
        public static void PutTouch(Touch touch)
        {
            s_Touches.Add(touch);
        }

        internal static void EndFrame()
        {
            s_Pressed.Clear();
            s_Touches.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }

    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";
        private static Dictionary<string, int> s_Values;

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values().TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            // Unity keeps values in memory until PlayerPrefs.Save or quit; this stub rewrites the
            // whole file on every SetInt.
            Values()[key] = value;
            File.WriteAllLines(FileName, s_Values.Select(p => p.Key + "=" + p.Value));
        }

        private static Dictionary<string, int> Values()
        {
            if (s_Values == null)
            {
                s_Values = new Dictionary<string, int>();
                foreach (var line in File.Exists(FileName) ? File.ReadAllLines(FileName) : new string[0])
                {
                    int at = line.LastIndexOf('=');
                    if (at > 0 && int.TryParse(line.Substring(at + 1), out int value))
                    {
                        s_Values[line.Substring(0, at)] = value;
                    }
                }
            }
            return s_Values;
        }
    }

    public sealed class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        public float fieldOfView = 60f;

        /// <summary>The first enabled camera of the scene.</summary>
        public static Camera main
        {
            // Unity's Camera.main looks for the MainCamera tag; this stub takes the first enabled
            // camera whatever its tag.
            get { return Engine.Behaviours().OfType<Camera>().FirstOrDefault(c => c.m_EnabledState); }
        }

        internal override string Describe()
        {
            return "Camera(fov " + Engine.Number(fieldOfView) + ", rect " + Engine.Number(rect.x) + " " + Engine.Number(rect.y) +
                   " " + Engine.Number(rect.width) + " " + Engine.Number(rect.height) + ")";
        }
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class SpriteRenderer : Component
    {
    }

    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            // No sound plays, and isPlaying stays true until Stop; in Unity it turns false once a
            // non-looping clip ends.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        internal override string Describe()
        {
            return "AudioSource(" + (clip == null ? "none" : clip.name) + ", " + (isPlaying ? "playing" : "stopped") + ")";
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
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
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName, int order)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute
    {
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
}
