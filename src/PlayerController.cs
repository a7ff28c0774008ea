using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On the "Player" object. Takes the hits of a match, keeps the ammo reserve of each weapon and plays
/// the disposal sound.
/// </summary>
public class PlayerController : MonoBehaviour
{
	private PlayingUI playingUI;
	private bool dontShot;
	private Dictionary<int,int> bullets = new Dictionary<int,int> ();

	void Start ()
	{
		playingUI = GameObject.Find ("UI Root ngui Playing").GetComponent<PlayingUI> ();
		Managers.Player.updateHealth (Managers.Player.maxHealth);
	}

	/// <summary>
	/// No more damage once the match is over.
	/// </summary>
	public void DontShotMe ()
	{
		dontShot = true;
	}

	/// <summary>
	/// A hit, as the weapon damage calls it. Bomb mode reports to PlayingUI, the wave modes to
	/// SurvivalController; at zero health the player dies.
	/// </summary>
	public void Damage (float damage)
	{
		if (dontShot || Managers.Player.health <= 0)
			return;
		int hp = Managers.Player.health - (int)damage;
		if (hp < 0)
			hp = 0;
		if (Managers.Mission.currMode == MissionManager.GameMode.Bomb) {
			playingUI.OnPlayerDamage (hp);
			if (hp == 0)
				playingUI.OnPlayerDie ();
		} else {
			SurvivalController.Instance.OnPlayerDamage (hp);
			if (hp == 0)
				SurvivalController.Instance.OnPlayerDie ();
		}
	}

	/// <summary>
	/// Adds rounds to the reserve of a weapon, which starts at the weapon's clipsAll.
	/// </summary>
	public void AddBullet (int weaponId, int count)
	{
		WeaponVo vo = Managers.Data.GetWeaponVoById (weaponId);
		if (!bullets.ContainsKey (weaponId))
			bullets [weaponId] = vo.clipsAll;
		bullets [weaponId] += count;
		playingUI.UpdateAmmoUI (vo.clips, bullets [weaponId]);
	}

	public void playDisposalSound ()
	{
		GetComponent<AudioSource> ().Play ();
	}
}
