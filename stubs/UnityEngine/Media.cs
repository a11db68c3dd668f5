// Stand-in for the rest of the game engine that the scripts use (UnityEngine): time, saved
// preferences, resources, scenes, sound, animation, particles, cameras, renderers, assets, logs,
// the inspector attributes and the UI components. What a player would see or hear and a console
// can't show prints one line: each sound played, each URL opened, each log line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// Draws nothing here; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// Draws nothing here; Unity draws the sphere in the Scene view.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class Application
    {
        /// <summary>
        /// A fixed string here; Unity gives the identifier set in the player settings.
        /// </summary>
        public static string identifier { get { return "com.hunting.game"; } }
        public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }
        public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }
        public static void Quit() { Engine.Quit(); }
    }

    /// <summary>Kept in a plain text file, GAME_PREFS or playerprefs.txt beside the program.</summary>
    public static class PlayerPrefs
    {
        static string file = Environment.GetEnvironmentVariable("GAME_PREFS") ?? Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");
        static Dictionary<string, object> values = Read();

        static Dictionary<string, object> Read()
        {
            Dictionary<string, object> read = new Dictionary<string, object>();
            if (!File.Exists(file)) return read;
            foreach (string[] p in File.ReadAllLines(file).Select(l => l.Split('\t')).Where(p => p.Length == 3))
            {
                string v = Uri.UnescapeDataString(p[2]);
                read[Uri.UnescapeDataString(p[1])] = p[0] == "int" ? int.Parse(v) : p[0] == "float" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
            }
            return read;
        }
        public static void Save()
        {
            File.WriteAllLines(file, values.Select(kv => (kv.Value is int ? "int" : kv.Value is float ? "float" : "string") + "\t"
                + Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
    }

    public static class Resources
    {
        /// <summary>A TextAsset from Resources/path.xml (or .txt) beside the program, or null.</summary>
        public static Object Load(string path)
        {
            // Only .xml or .txt files in a Resources folder beside the program are found, always
            // as a TextAsset; Unity loads any asset type from its Resources folders.
            string file = new[] { ".xml", ".txt" }.Select(e => Path.Combine(AppContext.BaseDirectory, "Resources", path + e)).FirstOrDefault(File.Exists);
            return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class Sprite : Object { public Sprite(string name) { this.name = name; } }
    public class Material : Object { public Material(string name) { this.name = name; } }

    public class AudioClip : Object
    {
        public float length { get; }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1f;
        float until;

        public bool isPlaying { get { return Time.unscaledTime < until; } }
        void Sound(AudioClip played)
        {
            if (played == null) return;
            Console.WriteLine("[sound] " + played.name);
            float end = loop && played == clip ? float.PositiveInfinity : Time.unscaledTime + played.length / Math.Max(Math.Abs(pitch), 0.01f);
            until = Math.Max(until, end);
        }
        public void Play() { until = 0; Sound(clip); }
        public void Stop() { until = 0; }
        public void PlayOneShot(AudioClip clip) { Sound(clip); }
        /// <summary>
        /// Prints the clip name and ignores the position; Unity plays the clip from a temporary
        /// AudioSource placed there.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Console.WriteLine("[sound] " + clip.name); }
    }

    public class AnimationClip : Object
    {
        public AnimationClip(string name) { this.name = name; }
    }

    /// <summary>Clips by name; the one faded to plays on until another is.</summary>
    public class Animation : Behaviour
    {
        List<AnimationClip> clips = new List<AnimationClip>();
        string playing;
        public AnimationClip clip;
        /// <summary>
        /// newName is ignored and GetClip matches the clip's own name; Unity registers the clip
        /// under newName.
        /// </summary>
        public void AddClip(AnimationClip clip, string newName) { clips.Add(clip); }
        public AnimationClip GetClip(string name) { return clips.FirstOrDefault(c => c.name == name); }
        /// <summary>
        /// Switches at once with no fade, so IsPlaying is true only for the latest clip; Unity
        /// blends the clips over a fade time.
        /// </summary>
        public void CrossFade(string animation) { if (GetClip(animation) != null) playing = animation; }
        public bool IsPlaying(string name) { return playing == name; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// withChildren is ignored and nothing is emitted, only isPlaying changes; Unity also plays
        /// child systems.
        /// </summary>
        public void Play(bool withChildren = true) { isPlaying = true; }
        public void Stop(bool withChildren = true) { isPlaying = false; }
    }

    public class ParticleEmitter : Component { }

    public class Camera : Behaviour
    {
        public static Camera main { get { return GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>(); } }
    }

    public class Renderer : Component { public bool enabled = true; }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Material[] materials = new Material[1]; }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class HideInInspector : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public enum LoadSceneMode { Single, Additive }

    /// <summary>Scenes load at the end of the frame; the host builds a scene's objects in sceneLoaded.</summary>
    public static class SceneManager
    {
        internal static int active = -1;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName) { LoadScene(Array.IndexOf(Engine.Scenes, sceneName)); }
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Engine.Scenes.Length) Debug.Log("Scene couldn't be loaded: " + sceneBuildIndex);
            else Engine.pendingScene = sceneBuildIndex;
        }
        public static Scene GetActiveScene() { return new Scene { buildIndex = active, name = active < 0 ? "" : Engine.Scenes[active] }; }
        internal static void Loaded(int index) { sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour { public Color color = Color.white; }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }
    public class Selectable : Behaviour { public bool interactable = true; }
    public class Button : Selectable { }
    public class Toggle : Selectable { public bool isOn; }
}
