// Stands in for the Unity engine: the one simulated keyboard and mouse, read by the legacy Input
// class and by the Input System's actions.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        A,
        C,
        D,
        S,
        W,
        Space,
        LeftShift,
        Mouse0
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> wasHeld = new HashSet<KeyCode>();
        private static HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static Vector2 mouseDelta;

        /// <summary>The host holds or releases a key; mouse buttons are keys.</summary>
        public static void SetKey(KeyCode key, bool isHeld)
        {
            if (isHeld)
            {
                held.Add(key);
            }
            else
            {
                held.Remove(key);
            }
        }

        /// <summary>
        /// The delta keeps its value until the host changes it, whereas a real mouse delta in Unity
        /// returns to zero on frames without motion.
        /// </summary>
        public static void SetMouseDelta(Vector2 delta) => mouseDelta = delta;

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal": return (GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.A) ? 1 : 0);
                case "Vertical": return (GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.S) ? 1 : 0);
                case "Mouse X": return mouseDelta.x;
                case "Mouse Y": return mouseDelta.y;
                default: throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            }
        }

        internal static void Reset()
        {
            held.Clear();
            wasHeld.Clear();
            down.Clear();
            mouseDelta = new Vector2(0, 0);
            InputAction.enabledActions.Clear();
        }

        /// <summary>A key that became held since the last frame is down for this frame.</summary>
        internal static void Poll()
        {
            down = new HashSet<KeyCode>(held.Except(wasHeld));
            wasHeld = new HashSet<KeyCode>(held);
            // Only an action bound to a single key gets performed, and only once when that key
            // goes down. Composite and mouse-delta actions never fire it here, unlike the Input
            // System, where value actions fire performed on each change.
            foreach (InputAction action in InputAction.enabledActions.ToList().Where(a => down.Contains(a.key)))
            {
                try
                {
                    action.Perform();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}

namespace UnityEngine.InputSystem
{
    public enum InputActionType
    {
        Value,
        Button
    }

    public class InputAction
    {
        internal static readonly List<InputAction> enabledActions = new List<InputAction>();
        internal KeyCode key;
        private readonly Dictionary<string, KeyCode> parts = new Dictionary<string, KeyCode>();
        private bool readsMouse;

        internal InputAction(string binding)
        {
            readsMouse = binding == "<Mouse>/delta";
            key = binding == null || readsMouse ? KeyCode.None : Key(binding);
        }

        public bool enabled => enabledActions.Contains(this);

        public event Action<CallbackContext> performed;

        internal static KeyCode Key(string binding) => Enum.Parse<KeyCode>(binding.Substring(binding.IndexOf('/') + 1), true);

        public void Enable()
        {
            if (!enabled)
            {
                enabledActions.Add(this);
            }
        }

        public void Disable() => enabledActions.Remove(this);

        public CompositeSyntax AddCompositeBinding(string composite) => new CompositeSyntax(parts);

        /// <summary>A 2DVector composite reads right − left and up − down; a button reads 1 while held.</summary>
        public T ReadValue<T>()
        {
            if (!enabled)
            {
                return default;
            }
            if (readsMouse)
            {
                return (T)(object)Input.mouseDelta;
            }
            if (parts.Count > 0)
            {
                return (T)(object)new Vector2(Part("right") - Part("left"), Part("up") - Part("down"));
            }
            return (T)(object)(Input.GetKey(key) ? 1f : 0f);
        }

        private float Part(string part) => parts.TryGetValue(part, out KeyCode k) && Input.GetKey(k) ? 1f : 0f;

        internal void Perform() => performed?.Invoke(default);

        public struct CallbackContext
        {
        }

        public struct CompositeSyntax
        {
            private readonly Dictionary<string, KeyCode> parts;

            internal CompositeSyntax(Dictionary<string, KeyCode> parts) => this.parts = parts;

            public CompositeSyntax With(string name, string binding)
            {
                parts[name.ToLowerInvariant()] = Key(binding);
                return this;
            }
        }
    }

    public class InputActionMap
    {
        private readonly List<InputAction> actions = new List<InputAction>();

        public InputActionMap(string name)
        {
        }

        public InputAction AddAction(string name, InputActionType type = InputActionType.Value, string binding = null)
        {
            var action = new InputAction(binding);
            actions.Add(action);
            return action;
        }

        public void Enable() => actions.ForEach(a => a.Enable());

        public void Disable() => actions.ForEach(a => a.Disable());
    }
}
