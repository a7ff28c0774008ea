using UnityEngine;

/// <summary>
/// On each monster. Takes the player's bullets and tells the SurvivalController of the damage and
/// of its death.
/// </summary>
public class EnemyController : MonoBehaviour
{
	public MonsterVo vo;
	public SurvivalController controller;
	public float hp;

	public void Init (MonsterVo vo, SurvivalController controller)
	{
		this.vo = vo;
		this.controller = controller;
		hp = vo.hp;
	}

	/// <summary>
	/// A bullet hit. At zero hp the monster dies once and is removed.
	/// </summary>
	public void Hit (float damage, bool isShootHead)
	{
		if (hp <= 0)
			return;
		hp -= damage;
		if (hp < 0)
			hp = 0;
		controller.OnEnemyDamage (hp / vo.hp);
		if (hp == 0) {
			controller.OnMonsterDie (vo, isShootHead);
			Destroy (gameObject);
		}
	}
}
