/*
 * Tests the startup flow, the rank screen, a weapon shop entry, RandomTexture and TweenReplayer.
 * Most tests start the game, some seeding player.json with a JSON string, then inspect components
 * directly or through Game.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using Xunit;

// The start, the rank screen, a weapon entry, RandomTexture and TweenReplayer.
public class MenuTests
{
	[Fact]
	public void StartLoadsTheDataAndTheMenu ()
	{
		Game.Start ();
		Assert.True (Game.Shown ("MainUI"));
		Assert.False (Game.Shown ("PreLoad"));
		Assert.True (Game.Shown ("Managers"));
		Assert.Equal (2, Managers.Data.missions.Count);
	}

	[Fact]
	public void RankScreenListsMissionsAndSelectsOne ()
	{
		// The save holds rank data for mission 2 only, so mission 1 shows zero wins and losses.
		Game.Start ("{\"ranks\": {\"2\": {\"winTimes\": 3, \"lossTimes\": 1}}}");
		RankUIController rank = GameObject.Find ("MainUI").GetComponent<RankUIController> ();
		List<Transform> entries = rank.grid.transform.children;
		Assert.Equal (2, entries.Count);
		Assert.Equal ("Desert Outpost", entries [0].GetComponent<RankRender> ().lbl_title.text);
		Assert.Equal ("City Ruins", entries [1].GetComponent<RankRender> ().lbl_title.text);
		// The first entry is selected by default.
		Assert.True (entries [0].GetComponent<RankRender> ().seleced.activeSelf);
		Assert.Equal ("Win:0", rank.lbl_win.text);
		Assert.Equal ("Lose:0", rank.lbl_loss.text);

		Game.Do ("select 2");
		Assert.Equal ("Win:3", rank.lbl_win.text);
		Assert.Equal ("Lose:1", rank.lbl_loss.text);
		// Selecting mission 2 leaves only one object named "seleced" among the Untagged objects.
		Assert.Single (GameObject.FindGameObjectsWithTag ("Untagged"), go => go.name == "seleced");

		// After the label is blanked, selecting the same mission again leaves it blank, so
		// reselecting the current entry does not rewrite the labels.
		rank.lbl_win.text = "";
		Game.Do ("select 2");
		Assert.Equal ("", rank.lbl_win.text);
	}

	[Fact]
	public void WeaponEntryShowsLockAndEquipped ()
	{
		// Weapon 4 is unlocked and equipped. Weapon 1 is not in the unlock list.
		Game.Start ("{\"unlockWeapons\": [0, 4], \"equipWeaponId\": 4}");
		WeaponRender render = new GameObject ("Weapon").AddComponent<WeaponRender> ();
		Program.Wire (render);
		render.SetVO (Managers.Data.GetWeaponVoById (1));
		Assert.Equal ("Rifle", render.weaponName2.text);
		Assert.Equal ("$ 800", render.weaponPrice.text);
		Assert.Equal ("weapon_rifle", render.weaponPic1.spriteName);
		Assert.True (render.lockIcon.activeSelf);
		Assert.False (render.equiped.activeSelf);

		render.SetVO (Managers.Data.GetWeaponVoById (4));
		Assert.False (render.lockIcon.activeSelf);
		Assert.True (render.equiped.activeSelf);
	}

	[Fact]
	public void RandomTextureGivesEachRendererOneOfItsTextures ()
	{
		Game.Start ();
		Texture[] textures = { new Texture (), new Texture (), new Texture () };
		List<Renderer> renderers = new List<Renderer> ();
		// Thirty renderers share three textures, so the Count > 1 check expects more than one
		// texture to be picked.
		for (int i = 0; i < 30; i++) {
			GameObject go = new GameObject ("Wall");
			renderers.Add (go.AddComponent<Renderer> ());
			go.AddComponent<RandomTexture> ().textures = textures;
		}
		// 0.2 seconds gives RandomTexture time to run on every wall.
		Game.Do ("wait 0.2");
		HashSet<Texture> used = new HashSet<Texture> ();
		foreach (Renderer r in renderers)
			used.Add (r.material.mainTexture);
		// Assert.Subset passes when every texture used comes from the given array.
		Assert.Subset (new HashSet<Texture> (textures), used);
		Assert.True (used.Count > 1);
	}

	[Fact]
	public void TweenReplayerReplaysFinishedTweensOnEnable ()
	{
		Game.Start ();
		GameObject go = new GameObject ("Panel");
		UILabel label = go.AddComponent<UILabel> ();
		go.AddComponent<TweenReplayer> ();
		// Fades alpha to 0 over half a second. After a one-second wait the tween has finished and
		// disabled itself.
		TweenAlpha tween = TweenAlpha.Begin (go, 0.5f, 0);
		Game.Do ("wait 1");
		Assert.False (tween.enabled);
		Assert.Equal (0, label.alpha);

		// Turning the object off and on re-enables the tween from alpha 1, and another second
		// fades it back to 0.
		go.SetActive (false);
		go.SetActive (true);
		Assert.True (tween.enabled);
		Assert.Equal (1, label.alpha);
		Game.Do ("wait 1");
		Assert.Equal (0, label.alpha);
	}
}
