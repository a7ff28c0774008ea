using UnityEngine;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

/// <summary>
/// The player's state: money, weapons, settings, rank and stars. Saved as JSON under
/// Application.persistentDataPath and read back at start; a raised chgSetting is saved on the next
/// frame. health is for the current match only.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class PlayerManager : MonoBehaviour
{
	[JsonProperty] public int money;
	[JsonProperty] public int equipWeaponId;
	[JsonProperty] public List<int> unlockWeapons = new List<int> { 0 };
	[JsonProperty] public float sensitivity = 1;
	[JsonProperty] public float volume = 1;
	[JsonProperty] public bool hasRate;
	[JsonProperty] public Dictionary<uint,RankData> ranks = new Dictionary<uint,RankData> ();
	// Best stars by "mission_level_mode".
	[JsonProperty] public Dictionary<string,int> stars = new Dictionary<string,int> ();

	public int health = 100;
	public int maxHealth = 100;
	public bool chgSetting;

	public string SavePath {
		get { return Path.Combine (Application.persistentDataPath, "player.json"); }
	}

	public void Startup ()
	{
		if (File.Exists (SavePath)) {
			JsonSerializerSettings settings = new JsonSerializerSettings ();
			settings.ObjectCreationHandling = ObjectCreationHandling.Replace;
			JsonConvert.PopulateObject (File.ReadAllText (SavePath), this, settings);
		}
		AudioListener.volume = volume;
	}

	void Update ()
	{
		if (chgSetting) {
			chgSetting = false;
			SaveGameState ();
		}
	}

	public void SaveGameState ()
	{
		File.WriteAllText (SavePath, JsonConvert.SerializeObject (this));
		Debug.Log ("Player saved");
	}

	public void addMoney (int num)
	{
		money += num;
	}

	public bool isWeaponUnlock (int id)
	{
		return unlockWeapons.Contains (id);
	}

	public RankData GetRankData (uint missionId)
	{
		RankData rd;
		ranks.TryGetValue (missionId, out rd);
		return rd;
	}

	/// <summary>
	/// Counts a win or a loss of the current mission and saves it.
	/// </summary>
	public void SetWinOrLossCount (bool win)
	{
		uint id = Managers.Mission.currMission.id;
		RankData rd = GetRankData (id);
		if (rd == null) {
			rd = new RankData ();
			ranks [id] = rd;
		}
		if (win) {
			rd.winTimes++;
		} else {
			rd.lossTimes++;
		}
		SaveGameState ();
	}

	public void updateHealth (int hp)
	{
		health = hp;
	}

	/// <summary>
	/// Keeps the best number of stars for a mission, level and mode.
	/// </summary>
	public void AddLevelStar (uint missionId, uint levelId, int num, uint mode)
	{
		string key = missionId + "_" + levelId + "_" + mode;
		int old;
		if (!stars.TryGetValue (key, out old) || num > old) {
			stars [key] = num;
		}
	}
}
