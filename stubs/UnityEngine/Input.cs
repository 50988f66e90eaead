// Stand-in for the Unity engine's Input and KeyCode. The host sets what is held: SetButton, SetKey
// and mousePosition's setter are the host's side, not engine API.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Alpha1 = 49,
        Alpha2 = 50,
    }

    public static class Input
    {
        static readonly HashSet<string> buttons = new HashSet<string>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        /// <summary>The mouse in pixels, from the bottom left of the screen.</summary>
        public static Vector3 mousePosition { get; set; }

        /// <summary>True on every frame the virtual button (Fire1, Fire2) is held.</summary>
        public static bool GetButton(string buttonName) => buttons.Contains(buttonName);

        public static bool GetKey(KeyCode key) => keys.Contains(key);

        public static void SetButton(string buttonName, bool held)
        {
            if (held)
            {
                buttons.Add(buttonName);
            }
            else
            {
                buttons.Remove(buttonName);
            }
        }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held)
            {
                keys.Add(key);
            }
            else
            {
                keys.Remove(key);
            }
        }
    }
}
