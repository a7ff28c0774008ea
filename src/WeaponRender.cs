/*
 * Shop list item showing one weapon's name, sprite and price, with lock and equipped markers set
 * from the player's data.
 */
using UnityEngine;

public class WeaponRender : MonoBehaviour {
	public UILabel weaponName;
	public UILabel weaponName2;
	public UILabel weaponPrice;
	public UISprite weaponPic;
	public UISprite weaponPic1;
	public GameObject lockIcon;
	public GameObject seleced;

	public GameObject equiped;
	public  WeaponVo vo;


	public void SetVO(WeaponVo vo){
		this.vo = vo;
		weaponPic1.spriteName = vo.pic;
		weaponPic.spriteName = vo.pic;
		weaponName2.text = vo.name;
		weaponName.text = vo.name;
		weaponPrice.text = "$ "+vo.price.ToString();
		if(Managers.Player.isWeaponUnlock(vo.id)){
			SetLock(false);
		}else{
			SetLock(true);
		}
		updateEquiped();
	}

	/// <summary>
	/// Id 0 always shows as equipped, as does the player's current equipWeaponId.
	/// </summary>
	public void updateEquiped(){
		NGUITools.SetActive(equiped,vo.id == 0||vo.id == Managers.Player.equipWeaponId);
	}
	public void SetLock(bool locked){
		NGUITools.SetActive(lockIcon,locked);
	}
}
