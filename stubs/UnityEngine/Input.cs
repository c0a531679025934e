// Stand-in for Unity, written to run this game's scripts here; not Unity's code.
// Input, time, log, cursor and application. The host presses keys and moves the pointer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { E, J, Tab }

    public enum CursorMode { Auto }

    public static class Input
    {
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static bool mouseDown;
        private static float horizontal, vertical;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

        public static float GetAxisRaw(string axis) => axis == "Horizontal" ? horizontal : axis == "Vertical" ? vertical : 0;

        // The host's side: what the player does this frame.
        public static void PressKey(KeyCode key) => keysDown.Add(key);

        public static void PressMouse() => mouseDown = true;

        public static void MoveMouse(Vector3 point) => mousePosition = point;

        public static void HoldAxes(float x, float y)
        {
            horizontal = Math.Clamp(x, -1, 1);
            vertical = Math.Clamp(y, -1, 1);
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            mouseDown = false;
        }
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
        public static float time => Engine.frame * 0.02f;
    }

    public static class Debug
    {
        /// <summary>The player's log: standard error.</summary>
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Cursor
    {
        public static Texture2D current { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) => current = texture;
    }

    public static class Application
    {
        public static bool quitting { get; internal set; }

        public static void Quit() => quitting = true;
    }
}
