/*
 * Tests wave matches (Survival, Zombie, TeamFight) from the start, driven by shoot, hit and wait
 * commands. Some tests change level data in Managers.Data before "play" to control star thresholds
 * and wave plans. The checks cover kill and wave labels, enemies found by the Enemy tag, rewards
 * held back until the result screen, and rank and star records in the save.
 */
using UnityEngine;
using System.IO;
using Xunit;

// A wave match (Survival, Zombie, TeamFight) from the start.
public class WaveMatchTests
{
	[Fact]
	public void KillingEveryPlannedMonsterWins ()
	{
		Game.Start ();
		Game.Do ("play 1 1", "wait 6", "shoot 60");
		Assert.Equal ("0/4", Game.Text ("lbl_killNum"));
		// 60 damage leaves the first monster's health bar at 0.4.
		Assert.Equal (0.4f, GameObject.Find ("enemyHpBar").GetComponent<UISlider> ().value);
		Game.Do ("shoot 60 head", "shoot 200", "wait 35", "shoot 100", "shoot 200", "hit 50");
		Assert.Equal ("4/4", Game.Text ("lbl_killNum"));
		// The "hit 50" after the win leaves HP at 100, so damage after a win is ignored.
		Assert.Equal ("HP 100", Game.Text ("lbl_hp"));
		Assert.Equal ("70", Game.Text ("lbl_money"));
		Assert.True (Game.Shown ("sp_win"));
		// The 70 shown in the HUD is not credited to the player yet.
		Assert.Equal (0, Managers.Player.money);

		// The buy click before the result appears does not reduce the 70 credited afterwards.
		Game.Do ("click OnBuyBullet", "wait 3");
		Assert.True (Game.Shown ("winPanel"));
		Assert.Equal ("1", Game.Text ("lbl_headshot_num"));
		// 6 + 35 waited seconds give the finish time 0:41.
		Assert.Equal ("0:41", Game.Text ("lbl_time"));
		Assert.True (Game.Shown ("stars3"));
		Assert.Equal (3, Managers.Player.stars ["1_1_1"]);
		Assert.Equal (70, Managers.Player.money);
		Assert.Equal (1, Managers.Player.GetRankData (1).winTimes);
		string saved = File.ReadAllText (Managers.Player.SavePath);
		Assert.Contains ("\"money\":70", saved);
		Assert.Contains ("\"winTimes\":1", saved);
	}

	[Fact]
	public void StarsCountTheFinishTimeAgainstEachThreshold ()
	{
		Game.Start ();
		// With 40 and 41 as thresholds, the same 41-second finish earns 2 stars, so 3 stars need a
		// time of 40 or less.
		Managers.Data.levels [0].star3_time = 40;
		Managers.Data.levels [0].star2_time = 41;
		Game.Do ("play 1 1", "wait 6", "shoot 100", "shoot 200", "wait 35", "shoot 100", "shoot 200");
		Assert.Equal (2, Managers.Player.stars ["1_1_1"]);
	}

	[Fact]
	public void WavesComeOnTheCountdownAsSurvivalParamSays ()
	{
		Game.Start ();
		Managers.Data.levels [0].survival_param = "4,120,3,4";
		Game.Do ("play 1 1");
		// Four waves of three monsters each give 12 planned kills.
		Assert.Equal ("0/12", Game.Text ("lbl_killNum"));
		// The first wave arrives between 4.875 and 6 seconds.
		Game.Do ("wait 4.875");
		Assert.Empty (GameObject.FindGameObjectsWithTag ("Enemy"));
		Game.Do ("wait 1.125");
		Assert.Equal ("1/4", Game.Text ("lbl_survival_wave"));
		Assert.Equal (3, GameObject.FindGameObjectsWithTag ("Enemy").Length);
		// The second wave arrives by 37.125 seconds, adding three more enemies for six.
		Game.Do ("wait 31.125");
		Assert.Equal ("2/4", Game.Text ("lbl_survival_wave"));
		Assert.Equal (6, GameObject.FindGameObjectsWithTag ("Enemy").Length);
	}

	[Fact]
	public void MonstersFollowTheLevelTypesInTurnAndZombiesTheirOwn ()
	{
		Game.Start ();
		Managers.Data.levels [0].survival_param = "2,60,3,4";
		Game.Do ("play 1 1", "wait 7");
		GameObject[] enemies = GameObject.FindGameObjectsWithTag ("Enemy");
		uint[] ids = new uint[3];
		for (int i = 0; i < 3; i++)
			ids [i] = enemies [i].GetComponent<EnemyController> ().vo.id;
		// Level 1's monster types come in turn: 1, 2, 1.
		Assert.Equal (new uint[] { 1, 2, 1 }, ids);

		// Zombie levels spawn only ids 6 to 8 and show a message.
		Game.Do ("play 1 3", "wait 7");
		foreach (GameObject enemy in GameObject.FindGameObjectsWithTag ("Enemy"))
			Assert.InRange (enemy.GetComponent<EnemyController> ().vo.id, 6u, 8u);
		Assert.Equal ("Zombies appear!", Game.Text ("lbl_msg"));
	}

	[Fact]
	public void TimeOutLosesAndLaterKillsEarnNothing ()
	{
		Game.Start ();
		// Level 4 of "play 2" loses on time after 31 seconds, and the loss is recorded under rank
		// 2.
		Game.Do ("play 2 4", "wait 31");
		Assert.True (Game.Shown ("sp_loss"));
		Assert.Equal (1, Managers.Player.GetRankData (2).lossTimes);
		// Shots after the loss add no kills or money.
		Game.Do ("shoot 300");
		Assert.Equal ("0/2", Game.Text ("lbl_killNum"));
		Assert.Equal ("0", Game.Text ("lbl_money"));
		Game.Do ("wait 3");
		Assert.True (Game.Shown ("lossPanel"));
		Assert.Equal (0, Managers.Player.money);
	}

	[Fact]
	public void DeathLoses ()
	{
		Game.Start ();
		// 100 − 40 − 40 leaves HP 20, and a third hit drops it to 0 and loses.
		Game.Do ("play 1 3", "hit 40", "hit 40");
		Assert.Equal ("HP 20", Game.Text ("lbl_hp"));
		Assert.False (Game.Shown ("sp_loss"));
		Game.Do ("hit 40");
		Assert.Equal ("HP 0", Game.Text ("lbl_hp"));
		Assert.True (Game.Shown ("sp_loss"));
		Assert.Equal (1, Managers.Player.GetRankData (1).lossTimes);
	}
}
