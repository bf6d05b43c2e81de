// Stand-in for the rest of the Unity engine API that the scripts call: PlayerPrefs (a plain file),
// Resources (files beside the program), Application, sprites, animator, audio, canvas, text
// settings and the inspector attributes. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Kept in the file "PlayerPrefs.txt" in the working directory, one "key=value" a line.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, int> _values;

        static Dictionary<string, int> Values => _values ??= File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            File.WriteAllLines(FileName, Values.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll()
        {
            Values.Clear();
            File.Delete(FileName);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>
        /// Reads Resources/path.json or .txt beside the program; null when there is none.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            var file = new[] { ".json", ".txt" }.Select(e => Path.Combine(AppContext.BaseDirectory, "Resources", path + e)).FirstOrDefault(File.Exists);
            return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } as T;
        }
    }

    public static class Application
    {
        /// <summary>
        /// The game's id, given by the host.
        /// </summary>
        public static string identifier { get; set; } = "";

        public static void Quit()
        {
            Engine.QuitRequested = true;
        }

        /// <summary>
        /// There is no browser: the address is written to standard output.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite { get; set; }

        public int sortingOrder { get; set; }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// The name of the state last played.
        /// </summary>
        public string State { get; private set; }

        public void Play(string stateName)
        {
            State = stateName;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; }

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    /// <summary>
    /// Plays for its clip's length in real time; nothing is heard.
    /// </summary>
    public class AudioSource : Behaviour
    {
        float _end = float.NegativeInfinity;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1;

        public bool loop { get; set; }

        public bool isPlaying => loop ? _end > float.NegativeInfinity : Time.unscaledTime < _end;

        public void Play()
        {
            _end = Time.unscaledTime + (clip == null ? 0 : clip.length);
        }

        public void Stop()
        {
            _end = float.NegativeInfinity;
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
    }

    public class Font : Object
    {
        public static Font CreateDynamicFontFromOSFont(string fontname, int size)
        {
            return new Font { name = fontname };
        }
    }

    public enum TextAnchor
    {
        MiddleCenter = 4
    }

    public enum HorizontalWrapMode
    {
        Overflow = 1
    }

    public enum VerticalWrapMode
    {
        Overflow = 1
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }

    /// <summary>
    /// AddComponent adds the required component first when the object lacks it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public Type Type { get; }

        public RequireComponent(Type type)
        {
            Type = type;
        }
    }
}
