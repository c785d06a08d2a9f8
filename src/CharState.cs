/// <summary>
/// The player's alternate forms, numbered as CharAttrib.GetForm() returns them.
/// </summary>
public static class CharState {

	public enum ALTFORM { NONE, BALL, WATER, SPIKE, BALLOON, MAGNET }
}
