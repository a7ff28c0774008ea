/*
 * Holds one mission's id, name, scene name, sprite name and unlock_money.
 */
using UnityEngine;

public class MissionVo {
	public uint id;
	public string name;
	public string scene_name;
	public string pic;
	public uint unlock_money;
}
