/*
 * Holds a weapon's shop and combat values, including ammo price and ammo added per purchase.
 */
using UnityEngine;
public class WeaponVo{

	public int id;
	public string name;
	public int price;
	public int power;
	public int frate;
	public int clips;
	public int clipsAll;
	public string pic;

	public int bullet_price;
	public int add_bullet;
	
}
