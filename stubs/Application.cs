// Stand-in for the Unity engine's player services (UnityEngine, UnityEngine.SceneManagement):
// application, time, input, screen, log, immediate-mode GUI and scene loading. There is no device:
// the host presses keys, reads GUI labels and builds each scene when SceneManager.sceneLoaded tells it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SystemLanguage { English, Russian, Ukrainian, Belarusian }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Application
    {
        private static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "unity3d");

        // A 1x1 transparent PNG: there is no renderer to capture.
        private static readonly byte[] blankPng = {
            137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 1, 0, 0, 0, 1, 8, 6, 0, 0, 0, 31, 21, 196, 137,
            0, 0, 0, 11, 73, 68, 65, 84, 120, 156, 99, 96, 0, 2, 0, 0, 5, 0, 1, 122, 94, 171, 63, 0, 0, 0, 0, 73, 69, 78, 68, 174, 66, 96, 130 };

        /// <summary>The folder for saves; the host may set it.</summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            // Unity's persistentDataPath is read-only; here the host can set it, and each get also
            // creates the folder.
            set { dataPath = value; }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                // Only Russian, Ukrainian and Belarusian are told apart: any other culture, such
                // as French, gives English here, where Unity would name that language.
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "ru": return SystemLanguage.Russian;
                    case "uk": return SystemLanguage.Ukrainian;
                    case "be": return SystemLanguage.Belarusian;
                    default: return SystemLanguage.English;
                }
            }
        }

        // The stand-in is the player: there is no edit mode.
        public static bool isPlaying { get { return true; } }

        public static int loadedLevel { get { return SceneManager.GetActiveScene().buildIndex; } }

        public static void LoadLevel(int index) { SceneManager.LoadScene(index); }
        public static void LoadLevel(string name) { SceneManager.LoadScene(name); }
        /// <summary>
        /// Unity closes the player here; this stub only raises a flag for the host to check.
        /// </summary>
        public static void Quit() { Engine.QuitRequested = true; }

        public static void CaptureScreenshot(string filename) { File.WriteAllBytes(Path.Combine(persistentDataPath, filename), blankPng); }

        /// <summary>
        /// Only records the URL for the host; nothing is opened.
        /// </summary>
        public static void OpenURL(string url) { Engine.OpenedURL = url; }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) { return held.Contains(key); }

        // True only in the frame of the press.
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    /// <summary>The player's log goes to standard error.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) { Engine.Labels.Add(text); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }

        public string name { get; }
        public int buildIndex { get; }
    }

    /// <summary>Loads take effect at the end of the frame; Engine.Scenes holds the build indexes.</summary>
    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return Engine.activeScene; }

        public static void LoadScene(string sceneName)
        {
            // A name missing from the list is added and then loaded here, where Unity logs an
            // error and loads nothing.
            if (!Engine.Scenes.Contains(sceneName))
            {
                Engine.Scenes.Add(sceneName);
            }
            Engine.sceneRequest = sceneName;
        }

        public static void LoadScene(int sceneBuildIndex) { Engine.sceneRequest = Engine.Scenes[sceneBuildIndex]; }

        internal static void Loaded(Scene scene) { sceneLoaded?.Invoke(scene, LoadSceneMode.Single); }
        internal static void Clear() { sceneLoaded = null; }
    }
}
