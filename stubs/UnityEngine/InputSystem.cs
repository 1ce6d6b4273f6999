// Stand-in for Unity's Input System package: callback contexts that the host creates with a phase
// and a value, the player's control scheme, and a gamepad that is there only if the host sets one.
namespace UnityEngine.InputSystem
{
    public enum InputActionPhase { Disabled, Waiting, Started, Performed, Canceled }

    public class InputAction
    {
        public struct CallbackContext
        {
            readonly object value;
            /// <summary>Host call: an input event in a phase, with its value (a bool, float or Vector2).</summary>
            public CallbackContext(InputActionPhase phase, object value)
            {
                this.phase = phase;
                this.value = value;
            }
            public InputActionPhase phase { get; }
            public bool started { get { return phase == InputActionPhase.Started; } }
            public bool performed { get { return phase == InputActionPhase.Performed; } }
            public bool canceled { get { return phase == InputActionPhase.Canceled; } }
            public T ReadValue<T>() { return value is T t ? t : default; }
            public bool ReadValueAsButton()
            {
                return value is bool b ? b : value is float f ? f >= 0.5f : value is Vector2 v && v.magnitude >= 0.5f;
            }
        }
    }

    public class PlayerInput : MonoBehaviour
    {
        public string currentControlScheme;
    }

    public class Gamepad
    {
        /// <summary>Null unless the host sets one.</summary>
        public static Gamepad current { get; set; }
        public void SetMotorSpeeds(float low, float high) { Engine.Print("[gamepad] rumble " + low.ToString("0.##") + ", " + high.ToString("0.##")); }
        public void ResetHaptics() { Engine.Print("[gamepad] rumble off"); }
    }
}

namespace UnityEngine.InputSystem.Utilities
{
    // The scripts name this namespace; nothing in it is called.
    internal static class Namespace { }
}
