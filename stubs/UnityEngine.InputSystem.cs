// Stand-in for Unity's Input System (UnityEngine.InputSystem): an action reads the value that the
// host holds for its name in this frame. There are no devices or bindings.
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        static Dictionary<string, float> held = new Dictionary<string, float>(), heldBefore = new Dictionary<string, float>();
        readonly string name;
        bool actionEnabled;

        public InputAction(string name) { this.name = name; }

        /// <summary>
        /// Called by the host once a frame with the value of each action held in that frame.
        /// </summary>
        public static void Hold(Dictionary<string, float> values)
        {
            heldBefore = held;
            held = values;
        }

        /// <summary>
        /// Lets go of every action, as when the program starts.
        /// </summary>
        public static void ReleaseAll() { held = heldBefore = new Dictionary<string, float>(); }

        public void Enable() { actionEnabled = true; }
        public void Disable() { actionEnabled = false; }

        public T ReadValue<T>() where T : struct => actionEnabled && held.TryGetValue(name, out var v) ? (T)(object)v : default;

        public bool IsPressed() => ReadValue<float>() != 0f;

        public bool WasPressedThisFrame() => IsPressed() && heldBefore.GetValueOrDefault(name) == 0f;
    }
}
