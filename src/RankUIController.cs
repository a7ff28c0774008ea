/*
 * Builds a list of all missions and shows win and loss counts for the selected one. The template
 * renderer becomes the first item, copies are added under the grid, and after repositioning the
 * first item is selected.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankUIController : MonoBehaviour {

	public GameObject renderer;
	public UIGrid grid;

	private List<RankRender> rendererList;

	public UILabel lbl_win;
	public UILabel lbl_loss;

	private RankRender selected;

	private MissionVo _vo;
	void Start () {
		initList ();
	}
	
	private void initList(){
		List<MissionVo> missions = Managers.Data.missions;
		rendererList = new List<RankRender>();
		for( int index =0;index<missions.Count; index++ ){

			RankRender rankRender;
			// The template object itself serves as item 0, so n missions add n-1 copies.
			if(index==0){
				rankRender = renderer.GetComponent<RankRender>();
			}else{
				GameObject temp = NGUITools.AddChild(grid.gameObject,renderer);
				rankRender = temp.GetComponent<RankRender>();

			}
			rankRender.SetVO(missions[index]);
			rendererList.Add(rankRender);
			NGUITools.SetActive(rankRender.seleced,false);

		}
		grid.Reposition();
		OnListSelect(renderer.GetComponent<RankRender>());
	}

	public void OnListSelect(RankRender btn){
		// Reselecting the current item does nothing; otherwise the old highlight is turned off
		// before the new one.
		if(selected && selected == btn)return;
		if(selected)NGUITools.SetActive(selected.seleced,false);
		NGUITools.SetActive(btn.seleced,true);
		SetCurrentRank(btn.vo);
		selected = btn;
	}

	private void SetCurrentRank(MissionVo vo){
		_vo = vo;
		RankData rd = Managers.Player.GetRankData(vo.id);
		// A missing rank record is shown as zero wins and zero losses.
		if(rd == null){
			lbl_win.text = "Win:0";
			lbl_loss.text = "Lose:0";
		}else{
			lbl_win.text = "Win:" + rd.winTimes;
			lbl_loss.text = "Lose:" + rd.lossTimes;
		}
	}
}
