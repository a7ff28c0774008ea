using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// The mission, level and mode being played, and the way from one match to the next.
/// </summary>
public class MissionManager : MonoBehaviour
{
	// Values match LevelVo.mode_id in the level data.
	public enum GameMode { Bomb, Survival, Zombie, TeamFight }

	public MissionVo currMission;
	public LevelVo currLevel;
	public GameMode currMode;

	public void ReturnToMenu ()
	{
		SceneManager.LoadScene ("MainUI");
	}

	public void RestartCurrent ()
	{
		SceneManager.LoadScene (currMission.scene_name);
	}

	/// <summary>
	/// Plays the level after the current one in the level data; after the last one, back to the menu.
	/// </summary>
	public void GoToNext ()
	{
		List<LevelVo> levels = Managers.Data.levels;
		int next = levels.IndexOf (currLevel) + 1;
		if (next >= levels.Count) {
			ReturnToMenu ();
			return;
		}
		currLevel = levels [next];
		currMode = (GameMode)currLevel.mode_id;
		SceneManager.LoadScene (currMission.scene_name);
	}
}
