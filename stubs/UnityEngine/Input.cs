// Stand-in for Unity: Time, Input (set by the host, not by a device), KeyCode and Debug.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    // Letters only, with Unity's values: enough for the codes that the player types.
    public enum KeyCode
    {
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        const int Mouse0 = 323; // Unity's KeyCode.Mouse0: the mouse buttons share the keys' tables here
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<int> held = new HashSet<int>();
        static readonly HashSet<int> down = new HashSet<int>();
        static readonly HashSet<int> up = new HashSet<int>();

        // The mouse at a point of the world: the screen stands for the world plane.
        public static Vector3 mousePosition { get; set; }

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;
        public static bool GetMouseButton(int button) => held.Contains(Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => down.Contains(Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => up.Contains(Mouse0 + button);
        public static bool GetKeyDown(KeyCode key) => down.Contains((int)key);

        // The host's own setters.
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        public static void SetMouseButton(int button, bool pressed)
        {
            Set(Mouse0 + button, pressed);
        }

        public static void SetKey(KeyCode key, bool pressed)
        {
            Set((int)key, pressed);
        }

        static void Set(int code, bool pressed)
        {
            if (pressed ? held.Add(code) : held.Remove(code))
            {
                (pressed ? down : up).Add(code);
            }
        }

        // Down and Up are true for the one frame after the change.
        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Clear()
        {
            axes.Clear();
            held.Clear();
            EndFrame();
            mousePosition = Vector3.zero;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine(message);
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }
}
