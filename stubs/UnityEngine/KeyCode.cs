// Stand-in for the Unity engine: key codes with Unity's numbers (the keys the scripts name and the keys
// rebinding can pick: letters, digits, arrows, modifiers and joystick buttons).
namespace UnityEngine
{
	/// <summary>
	/// Unity also defines keys such as F1 to F15 and the keypad keys, which are missing here, so
	/// code naming them does not compile against this stub.
	/// </summary>
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53,
		Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57, A = 97, B = 98,
		C = 99, D = 100, E = 101, F = 102, G = 103, H = 104,
		I = 105, J = 106, K = 107, L = 108, M = 109, N = 110,
		O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116,
		U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, RightShift = 303,
		LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308, JoystickButton0 = 330,
		JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton3 = 333, JoystickButton4 = 334, JoystickButton5 = 335, JoystickButton6 = 336,
		JoystickButton7 = 337, JoystickButton8 = 338, JoystickButton9 = 339, JoystickButton10 = 340, JoystickButton11 = 341, JoystickButton12 = 342,
		JoystickButton13 = 343, JoystickButton14 = 344, JoystickButton15 = 345, JoystickButton16 = 346, JoystickButton17 = 347, JoystickButton18 = 348,
		JoystickButton19 = 349, Joystick1Button0 = 350, Joystick1Button1 = 351, Joystick1Button2 = 352, Joystick1Button3 = 353, Joystick1Button4 = 354,
		Joystick1Button5 = 355, Joystick1Button6 = 356, Joystick1Button7 = 357, Joystick1Button8 = 358, Joystick1Button9 = 359, Joystick1Button10 = 360,
		Joystick1Button11 = 361, Joystick1Button12 = 362, Joystick1Button13 = 363, Joystick1Button14 = 364, Joystick1Button15 = 365, Joystick1Button16 = 366,
		Joystick1Button17 = 367, Joystick1Button18 = 368, Joystick1Button19 = 369
	}
}
