/*
 * Tests play a Bomb match and the in-match HUD by sending command strings through Game.Do, then
 * check labels, which objects exist, Managers state and the save file. Each test begins with
 * Game.Start, so it gets a fresh world and an empty save folder. The tests cover the bomb
 * countdown, disposal holds, pausing settings, weapon HUD swaps, buying ammo, the result panels
 * and the buttons that leave a match.
 */
using UnityEngine;
using System.IO;
using Xunit;

// The Bomb match, the HUD controls and the end of a match.
public class BombAndHudTests
{
	[Fact]
	public void DefusingEveryBombWins ()
	{
		Game.Start ();
		Game.Do ("play 1 2", "wait 1");
		// After one second the label reads 01:29, so the countdown starts at 01:30.
		// BombCountdownLosesAtZero waits 91 seconds to get past 00:00.
		Assert.Equal ("01:29", Game.Text ("lbl_cd"));
		Game.Do ("enter");
		Assert.True (Game.Shown ("btn_disposal"));
		// A three-second hold defuses one bomb, and the button goes away once that bomb is done.
		Game.Do ("click OnDisposalPress", "wait 3");
		Assert.Equal ("1/2", Game.Text ("lbl_bomb"));
		Assert.False (Game.Shown ("btn_disposal"));
		// Defusing one bomb of two is not enough to win.
		Assert.False (Game.Shown ("sp_win"));
		Game.Do ("enter", "click OnDisposalPress", "wait 3");
		Assert.Equal ("2/2", Game.Text ("lbl_bomb"));
		Assert.True (Game.Shown ("sp_win"));
		Assert.Equal (1, Managers.Player.GetRankData (1).winTimes);
	}

	[Fact]
	public void DisposalNeedsAnUnbrokenHold ()
	{
		Game.Start ();
		// Releasing after two seconds ends the hold, and the progress bar is gone by the next
		// check.
		Game.Do ("play 1 2", "enter", "click OnDisposalPress", "wait 2", "click OnDisposalRelease", "wait 2");
		Assert.False (Game.Shown ("progress_disposal"));
		// Taking a hit during the hold also breaks it, so the count stays at 0/2.
		Game.Do ("click OnDisposalPress", "wait 2", "hit 10", "wait 2");
		Assert.Equal ("0/2", Game.Text ("lbl_bomb"));
		// A second press during a hold does not restart the timer: the two seconds plus one more
		// reach the three needed.
		Game.Do ("click OnDisposalPress", "wait 2", "click OnDisposalPress", "wait 1");
		Assert.Equal ("1/2", Game.Text ("lbl_bomb"));
		// Leaving the zone hides the button and clears the static currBomb.
		Game.Do ("enter", "leave");
		Assert.False (Game.Shown ("btn_disposal"));
		Assert.Null (BombController.currBomb);
	}

	[Fact]
	public void BombCountdownLosesAtZero ()
	{
		Game.Start ();
		Game.Do ("play 1 2", "wait 91");
		Assert.Equal ("00:00", Game.Text ("lbl_cd"));
		Assert.True (Game.Shown ("sp_loss"));
		Assert.Equal (1, Managers.Player.GetRankData (1).lossTimes);
	}

	[Fact]
	public void HudControlsPauseSetAndKeepSettings ()
	{
		Game.Start ();
		Game.Do ("play 1 2", "wait 1", "click OpenSetting", "wait 2");
		// Time.timeScale is 0 while settings are open, so the two-second wait leaves the countdown
		// at 01:29.
		Assert.Equal (0, Time.timeScale);
		Assert.Equal ("01:29", Game.Text ("lbl_cd"));
		Game.Do ("click OnSensitivityChg 0.6", "click OnVolumeChg 0.4", "click CloseSetting", "wait 1");
		Assert.Equal ("01:28", Game.Text ("lbl_cd"));
		vp_UITouchLook look = GameObject.Find ("touchLook").GetComponent<vp_UITouchLook> ();
		// A sensitivity value of 0.6 is expected to give a y sensitivity of 0.4, checked to three
		// decimal places.
		Assert.Equal (0.4f, look.RotationSensitivity.y, 3);
		Assert.Equal (0.4f, AudioListener.volume);

		// Weapon 4 with sniper aim replaces the crosshair and auto-fire button with the zoom
		// button and the sniper crosshair. Weapon 1 brings them back.
		Game.Do ("click SetWeapon 4", "click SetSniperAim true");
		Assert.True (Game.Shown ("btn_zoom") && Game.Shown ("sniper_crosshair"));
		Assert.False (Game.Shown ("crosshair") || Game.Shown ("btn_autoFire"));
		Game.Do ("click SetWeapon 1");
		Assert.True (Game.Shown ("crosshair") && Game.Shown ("btn_autoFire"));

		Game.Do ("click OnBuyBullet");
		Assert.Equal ("Money Not Enough", Game.Text ("lbl_msg"));
		// After 60 is added, the purchase succeeds and leaves 10, with 24 rounds added to weapon
		// 1's reserve.
		Managers.Player.addMoney (60);
		Game.Do ("click OnBuyBullet");
		Assert.Equal ("+ 24 ammo", Game.Text ("lbl_msg"));
		Assert.Equal ("12/72", Game.Text ("weaponAmmo1"));
		Assert.Equal (10, Managers.Player.money);

		// Leaving from settings returns to MainUI and sets timeScale back to 1.
		Game.Do ("click OpenSetting", "click ExitFromSetting");
		Assert.True (Game.Shown ("MainUI"));
		Assert.Equal (1, Time.timeScale);
		// Restarting from the saved file's text shows that sensitivity and volume were written to
		// player.json.
		Game.Start (File.ReadAllText (Managers.Player.SavePath));
		Assert.Equal (0.6f, Managers.Player.sensitivity);
		Assert.Equal (0.4f, Managers.Player.volume);
	}

	[Fact]
	public void ResultOffersRateAdsAndEachWayOut ()
	{
		Game.Start ();
		int ads = 0;
		// Counts AD_ADMOB_SHOW2 messages so the test can check that exactly one ad request follows
		// the win.
		Callback count = delegate { ads++; };
		Messenger.AddListener ("AD_ADMOB_SHOW2", count);
		Game.Do ("play 1 2", "enter", "click OnDisposalPress", "wait 3", "enter", "click OnDisposalPress", "wait 6");
		Assert.True (Game.Shown ("winPanel") && Game.Shown ("ratePanel"));
		Assert.Equal (1, ads);
		// The listener is removed so later messages cannot change the local counter.
		Messenger.RemoveListener ("AD_ADMOB_SHOW2", count);
		// Rating sets hasRate and saves it as JSON. Restart resets the bomb counter to 0/2.
		Game.Do ("click OnPanelRate", "click Restart");
		Assert.True (Managers.Player.hasRate);
		Assert.Equal ("0/2", Game.Text ("lbl_bomb"));
		Assert.Contains ("\"hasRate\":true", File.ReadAllText (Managers.Player.SavePath));

		// 91 seconds runs out the restarted countdown, and 3 more seconds bring up the loss panel,
		// this time without a rate panel.
		Game.Do ("wait 91", "wait 3");
		Assert.True (Game.Shown ("lossPanel"));
		Assert.False (Game.Shown ("ratePanel"));
		// GotoNext from this match loads level 3 in Zombie mode.
		Game.Do ("click GotoNext");
		Assert.Equal (3u, Managers.Mission.currLevel.id);
		Assert.Equal (MissionManager.GameMode.Zombie, Managers.Mission.currMode);
		Assert.True (Game.Shown ("survival_top"));
		Game.Do ("click ReturnToMenu");
		Assert.True (Game.Shown ("MainUI"));
	}

	[Fact]
	public void NextAfterTheLastLevelGoesToTheMenu ()
	{
		Game.Start ();
		// GotoNext after "play 2 4" has no next level and returns to the menu.
		Game.Do ("play 2 4", "click GotoNext");
		Assert.True (Game.Shown ("MainUI"));
	}
}
