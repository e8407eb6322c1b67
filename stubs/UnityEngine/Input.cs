// Stand-in for the Unity engine, which can't run here: the keyboard and mouse that the host sets
// for each frame, the cursor and the game time, only the members that the scripts call.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Space,
        Z,
        Q,
        S,
        D
    }

    public static class Input
    {
        private static HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();
        private static float mouseX, mouseY;

        internal static void NextFrame(float x, float y, KeyCode[] keys)
        {
            heldBefore = held;
            held = new HashSet<KeyCode>(keys);
            mouseX = x;
            mouseY = y;
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);

        // True in the one frame in which the key goes down.
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldBefore.Contains(key);

        // True in the one frame in which the key goes up.
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && heldBefore.Contains(key);

        public static float GetAxis(string axisName)
        {
            return axisName == "Mouse X" ? mouseX : axisName == "Mouse Y" ? mouseY : 0;
        }
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class Time
    {
        public static int frameCount { get; internal set; }

        // The frame's game time in seconds.
        public static float time => frameCount * Engine.deltaTime;
    }
}
