/*
 * Holds a monster's stats, prefab name and the coins paid for a kill or headshot.
 */
using UnityEngine;

public class MonsterVo {
	public uint id;
	public uint hp;
	public float attack;
	public int kill_add_coin;
	public int headshot_add_coin;
	public string prefab_name;
	public int show_dis;
	public int show_name;
	public string name;
}
