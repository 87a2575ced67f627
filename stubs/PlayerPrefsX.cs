// Stand-in for PlayerPrefsX (the PlayerPrefs extension script): a bool kept in PlayerPrefs as 1 or 0.
using UnityEngine;

public class PlayerPrefsX {
	public static bool GetBool(string name) => PlayerPrefs.GetInt(name, 0) == 1;
	public static void SetBool(string name, bool value) { PlayerPrefs.SetInt(name, value ? 1 : 0); }
}
