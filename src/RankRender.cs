/*
 * List item showing one mission's name in two labels and its sprite, keeping the MissionVo for
 * selection.
 */
using UnityEngine;

public class RankRender : MonoBehaviour {
	public GameObject seleced;
	public UILabel lbl_title;
	public UILabel lbl_title1;
	public UISprite pic;
	public MissionVo vo;

	public void SetVO(MissionVo vo){
		this.vo = vo;
		lbl_title1.text = vo.name;
		lbl_title.text = vo.name;
		pic.spriteName = vo.pic;
	}
}
