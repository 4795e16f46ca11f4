// Stand-in for Unity's Screen, Input, KeyCode, GUILayout, Debug and Resources. The host presses keys
// and buttons with the stand-in setters; Resources holds the assets that the host adds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }

    public static class Input
    {
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        /// <summary>Settable: the stand-in's pointer.</summary>
        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButton(int button) { return held[button]; }
        public static bool GetMouseButtonDown(int button) { return down[button]; }
        public static bool GetMouseButtonUp(int button) { return up[button]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        /// <summary>Stand-in: holds or releases a button; Down or Up then holds for the next frame.</summary>
        public static void SetMouseButton(int button, bool isHeld)
        {
            if (held[button] != isHeld) (isHeld ? down : up)[button] = true;
            held[button] = isHeld;
        }

        /// <summary>Stand-in: the key is down for the next frame.</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        internal static void EndFrame()
        {
            Array.Clear(down, 0, 3);
            Array.Clear(up, 0, 3);
            keysDown.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            Array.Clear(held, 0, 3);
            mousePosition = Vector3.zero;
        }
    }

    public static class GUILayout
    {
        static readonly List<string> clicks = new List<string>();
        /// <summary>Stand-in: the texts drawn in the last OnGUI pass.</summary>
        public static readonly List<string> drawn = new List<string>();

        public static bool Button(string text) { drawn.Add(text); return clicks.Remove(text); }
        public static void Label(string text) { drawn.Add(text); }

        /// <summary>Stand-in: the next Button with this text returns true once.</summary>
        public static void Click(string text) { clicks.Add(text); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogException(Exception exception)
        {
            Console.WriteLine(exception);
            CrashLog.CrashReporting.Report(exception);
        }

        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path) { Object asset; return assets.TryGetValue(path, out asset) ? asset : null; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = Load(path);
            return asset != null && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        /// <summary>Stand-in: an asset an editor would have made, under its Resources path.</summary>
        public static void Add(string path, Object asset)
        {
            Serializer.FillDefaults(asset, 0);
            assets[path] = asset;
        }
    }
}
