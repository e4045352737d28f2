// Stand-in for Unity's engine (part of the UnityEngine stand-in): KeyCode.
namespace UnityEngine
{
    public enum KeyCode
    {
        /// <summary>
        /// Only some of Unity's keys are declared, and each keeps Unity's number.
        /// </summary>
        Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, L = 108, O = 111, P, Q, T = 116,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
        JoystickButton8 = 338, JoystickButton9, JoystickButton10,
        JoystickButton13 = 343, JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17,
        JoystickButton18 = 348, JoystickButton19,
    }
}
