/*
 * Holds the player name in a static field and writes or reads it through PlayerPrefs.
 */
using UnityEngine;

public static class DataManager
{
	private static string PlayerNameKey = "PlayerName";

	public static string PlayerName;

	public static void Save()
	{
		PlayerPrefs.SetString(PlayerNameKey, PlayerName);
		PlayerPrefs.Save();
	}

	public static void Load()
	{
		PlayerName = PlayerPrefs.GetString(PlayerNameKey);
	}
}
