using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// The game's data, read from the JSON files in Resources/Config. Monsters are kept by id.
/// </summary>
public class DataManager : MonoBehaviour
{
	public List<MissionVo> missions;
	public List<LevelVo> levels;
	public List<WeaponVo> weapons;
	public Dictionary<uint,MonsterVo> monsters;

	public void Startup ()
	{
		missions = Load<List<MissionVo>> ("missions");
		levels = Load<List<LevelVo>> ("levels");
		weapons = Load<List<WeaponVo>> ("weapons");
		monsters = new Dictionary<uint,MonsterVo> ();
		foreach (MonsterVo vo in Load<List<MonsterVo>> ("monsters")) {
			monsters [vo.id] = vo;
		}
	}

	public static T Load<T> (string name)
	{
		TextAsset asset = Resources.Load ("Config/" + name) as TextAsset;
		return JsonConvert.DeserializeObject<T> (asset.text);
	}

	public WeaponVo GetWeaponVoById (int id)
	{
		foreach (WeaponVo vo in weapons) {
			if (vo.id == id)
				return vo;
		}
		return null;
	}
}
