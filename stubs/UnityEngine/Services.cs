// Stand-in for Unity's Application, Resources, PlayerPrefs, Input, Screen, GUI and Handheld: no Unity and no device here.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone;
        public bool allowSceneActivation = true;
    }

    public static class Application
    {
        public static int loadedLevel { get { return Engine.s_LoadedLevel; } }
        public static string loadedLevelName { get { return Engine.SceneName(Engine.s_LoadedLevel); } }

        public static void LoadLevel(string name)
        {
            Engine.RequestLoad(Engine.SceneIndex(name), null);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.RequestLoad(Engine.SceneIndex(name), op);
            return op;
        }

        /// <summary>
        /// In this stub OpenURL only prints the address, where Unity opens it in the device's
        /// browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            Engine.Print("[open url] " + url);
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            GameObject asset = new GameObject(path);
            Engine.s_Objects.Remove(asset);
            asset.m_Prefab = Engine.s_Prefabs[path];
            return asset;
        }
    }

    public static class Handheld
    {
        /// <summary>
        /// Vibrate only prints a marker in this stub, where Unity vibrates the device.
        /// </summary>
        public static void Vibrate()
        {
            Engine.Print("[vibrate]");
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

        public static bool HasKey(string key) { return s_Values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue) { return s_Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue) { return s_Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue) { return s_Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { s_Values[key] = value; }
        public static void SetFloat(string key, float value) { s_Values[key] = value; }
        public static void SetString(string key, string value) { s_Values[key] = value; }
        public static void DeleteAll() { s_Values.Clear(); }

        /// <summary>
        /// Reads the prefs kept on disk between launches, one "key	type	value" a line.
        /// </summary>
        public static void Load(string path)
        {
            if (!File.Exists(path))
                return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                    continue;
                if (parts[1] == "int")
                    SetInt(parts[0], int.Parse(parts[2], CultureInfo.InvariantCulture));
                else if (parts[1] == "float")
                    SetFloat(parts[0], float.Parse(parts[2], CultureInfo.InvariantCulture));
                else
                    SetString(parts[0], parts[2]);
            }
        }

        public static void Save(string path)
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in s_Values)
            {
                string type = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
                lines.Add(pair.Key + "\t" + type + "\t" + System.Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
            }
            File.WriteAllLines(path, lines);
        }
    }

    public enum KeyCode
    {
        Space,
        Escape
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        static bool s_MouseDown;
        static Vector3 s_MousePosition;
        static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();

        /// <summary>
        /// No touches are ever reported in this stub, unlike Unity, which reports the device's
        /// touches; only the mouse gives input.
        /// </summary>
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static Vector3 mousePosition { get { return s_MousePosition; } }

        public static bool GetMouseButton(int button) { return button == 0 && s_MouseDown; }
        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }

        public static void SetMouse(bool down, Vector3 position)
        {
            s_MouseDown = down;
            s_MousePosition = position;
        }

        public static void PressKey(KeyCode key)
        {
            s_KeysDown.Add(key);
        }

        internal static void EndFrame()
        {
            s_KeysDown.Clear();
        }

        internal static void Reset()
        {
            s_MouseDown = false;
            s_KeysDown.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Screen size is fixed at 1080 by 1920 here, where Unity reports the real screen.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public static class GUI
    {
        public static Color color = Color.white;

        public static void Label(Rect position, string text)
        {
            Engine.s_Gui.Add("label \"" + text + "\"");
        }

        /// <summary>
        /// Unity draws the button and returns true when it is clicked; this stub records the button
        /// and returns true once for the text the host has set as clicked.
        /// </summary>
        public static bool Button(Rect position, string text)
        {
            Engine.s_Gui.Add("button \"" + text + "\" (" + color + ")");
            if (text != Engine.s_GuiClick)
                return false;
            Engine.s_GuiClick = null;
            return true;
        }
    }
}
