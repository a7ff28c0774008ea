using UnityEngine;

/// <summary>
/// The start of the game, kept across scene loads. Starts the data, player and mission managers on
/// this object, then broadcasts MANAGERS_STARTED once every Awake has run.
/// </summary>
public class Managers : MonoBehaviour
{
	public static DataManager Data;
	public static PlayerManager Player;
	public static MissionManager Mission;

	void Awake ()
	{
		DontDestroyOnLoad (gameObject);
		Data = gameObject.AddComponent<DataManager> ();
		Player = gameObject.AddComponent<PlayerManager> ();
		Mission = gameObject.AddComponent<MissionManager> ();
		Data.Startup ();
		Player.Startup ();
	}

	void Start ()
	{
		Messenger.Broadcast ("MANAGERS_STARTED");
	}
}
