/*
 * Asks for a nickname only when none is saved; a non-empty submission saves it and removes the
 * prompt.
 */
using UnityEngine;
using UnityEngine.UI;

public class Nickname : MonoBehaviour
{

	protected InputField inputField;

	// Use this for initialization
	void Start ()
	{
		DataManager.Load();
		if(DataManager.PlayerName != null && DataManager.PlayerName != string.Empty)
		{
			Destroy(gameObject);
		}
		else
		{
			inputField = GetComponentInChildren<InputField>();
		}
	}
	
	public void SubmitNickname()
	{
		// Empty input is ignored, leaving the prompt open.
		if(inputField.text != string.Empty)
		{
			DataManager.PlayerName = inputField.text;
			DataManager.Save();
			Destroy(gameObject);
		}
	}
}
