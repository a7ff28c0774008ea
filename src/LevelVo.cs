/*
 * Holds one level's settings: star time limits, kill and bomb targets, monster type ids, countdown
 * and the comma-separated survival parameters.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelVo {
	public uint id;
	public uint mode_id;
	public int star3_time;
	public int star2_time;
	public int star1_time;
	public int scene_monster_num;
	public int need_kill_num;
	public string bg_pic;
	public List<uint> monster_type;
	public int bomb_num;
	public int count_down;
	public string survival_param;
	public int enemy_attack;
}
