using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The sign-in controller, on the "Login" object (the hub's _LoginController): it keeps the
/// account's characters and the one chosen, and enters the game with it.
/// </summary>
public class LoginController : MonoBehaviour
{
	/// <summary>
	/// Set false by the settings button when it resets the camera size.
	/// </summary>
	public static bool startChange;

	/// <summary>
	/// The account's characters by name: from the sign-in, and those created since.
	/// </summary>
	public List<string> mCharacters = new List<string>();

	/// <summary>
	/// The character chosen or being created, with its area prefix ("【1区】赵从寒").
	/// </summary>
	private string mCharacterName;

	public void SetCharacterName(string name)
	{
		mCharacterName = name;
	}

	/// <summary>
	/// The character being created was created.
	/// </summary>
	public void AddCharacter()
	{
		mCharacters.Add(mCharacterName);
	}

	/// <summary>
	/// Enters the game with the chosen character.
	/// </summary>
	public void StartGame()
	{
		Global.mInterClient.EnterGame(mCharacterName);
	}

	/// <summary>
	/// Whether the JSON object has the key.
	/// </summary>
	public static bool JsonDataContainsKey(JsonData data, string key)
	{
		return ((IDictionary)data).Contains(key);
	}
}
