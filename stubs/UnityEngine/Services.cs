// Stand-in for the Unity engine: time, input, screen, IMGUI, sound, animation, events and UI text,
// shown on the console.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;

        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        // The keys that the host holds, and those pressed down in this frame.
        public static readonly HashSet<string> held = new HashSet<string>();
        public static readonly HashSet<string> pressed = new HashSet<string>();

        public static float GetAxis(string axisName)
        {
            // Returns -1, 0 or 1 at once, unlike Unity's GetAxis, which eases toward the value.
            // Any name but Horizontal reads up and down.
            return axisName == "Horizontal" ? Key("right") - Key("left") : Key("up") - Key("down");
        }

        public static bool GetButton(string buttonName)
        {
            return held.Contains(buttonName);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return pressed.Contains(buttonName);
        }

        static float Key(string key)
        {
            return held.Contains(key) ? 1 : 0;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed size here, where Unity reports the real screen or window.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        WebGLPlayer
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

        public static event Action quitting;

        public static void Quit()
        {
            // Only raises quitting here; unlike a Unity player, nothing shuts down, so the host
            // has to end itself on the event.
            quitting?.Invoke();
        }

        public static bool CanStreamedLevelBeLoaded(string levelName)
        {
            return Engine.scenes.ContainsKey(levelName);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class Texture : Object
    {
    }

    public enum ScaleMode
    {
        ScaleAndCrop
    }

    public class SerializeField : Attribute
    {
    }

    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines)
        {
        }
    }

    public class AsyncOperation
    {
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        // Starts the clip from its beginning, even when it is playing.
        public void Play()
        {
            isPlaying = true;
            Console.WriteLine($"{gameObject.name}: sound started");
        }

        public void Stop()
        {
            if (isPlaying)
            {
                Console.WriteLine($"{gameObject.name}: sound stopped");
            }
            isPlaying = false;
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public void SetFloat(string name, float value)
        {
            values[name] = value;
        }

        public float GetFloat(string name)
        {
            return values.GetValueOrDefault(name);
        }

        public void SetBool(string name, bool value)
        {
            if (values.ContainsKey(name) && GetBool(name) != value)
            {
                Console.WriteLine($"{gameObject.name}: {name} {value}");
            }
            values[name] = value ? 1 : 0;
        }

        public bool GetBool(string name)
        {
            return GetFloat(name) != 0;
        }
    }

    // Draws nothing: the boxes and options that a player would see go to the console.
    public static class GUI
    {
        public static bool changed;

        // The option that the host clicks in the next frame, or -1.
        public static int click = -1;

        internal static readonly StringBuilder drawn = new StringBuilder();

        public static void BeginGroup(Rect position)
        {
        }

        public static void EndGroup()
        {
        }

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
        {
        }

        public static void Box(Rect position, string text)
        {
            drawn.AppendLine($"[{text}]");
        }

        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
        {
            for (int i = 0; i < texts.Length; i++)
            {
                drawn.AppendLine($"  {i}) {texts[i]}");
            }
            if (click < 0 || click >= texts.Length)
            {
                return selected;
            }
            selected = click;
            click = -1;
            changed = true;
            return selected;
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEventBase<TAction> where TAction : Delegate
    {
        protected readonly List<TAction> listeners = new List<TAction>();

        public void AddListener(TAction call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(TAction call)
        {
            listeners.Remove(call);
        }
    }

    public class UnityEvent : UnityEventBase<Action>
    {
        public void Invoke()
        {
            listeners.ToList().ForEach(call => call());
        }
    }

    public class UnityEvent<T0> : UnityEventBase<Action<T0>>
    {
        public void Invoke(T0 arg0)
        {
            listeners.ToList().ForEach(call => call(arg0));
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        string shown;

        public string text
        {
            get => shown;
            set
            {
                if (value != shown)
                {
                    Console.WriteLine($"{gameObject.name}: {value}");
                }
                shown = value;
            }
        }
    }
}

// Only named in `using` lines.
namespace Unity.Collections
{
    internal class Unused
    {
    }
}

namespace UnityEngine.Serialization
{
    internal class Unused
    {
    }
}
