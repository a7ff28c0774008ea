/*
 * Runs the in-game HUD. Start picks MissionController in Bomb mode or SurvivalController
 * otherwise, then InitUI waits until the player data and current level exist and sets up the
 * mode's panels, targets and settings. The controllers then push kills, bombs, ammo, waves,
 * countdowns, damage and deaths into its public methods, which update labels and replay short
 * tween effects. Coins earned this level gather in moneyCount and reach the player's money only
 * when the win panel appears. Bomb disposal is a 3 s hold tracked in Update and cancelled by
 * release, damage or hiding the button.
 */
using UnityEngine;
using System.Collections;
using System;

public class PlayingUI : MonoBehaviour {
	public UILabel lbl_killNum;
	public UILabel lbl_money;
	public UILabel lbl_hp;
	public UILabel lbl_bulletNum;
	public UILabel lbl_healthBag;
	public UILabel lbl_level;

	//+xx金币动效
	public UILabel lbl_addCoin;

	//爆头提示动效
	public GameObject sp_headShoot;

	//玩家hp
	public UISlider hpProgress;



	//敌人hp
	public UISlider enemyHpBar;
	//任务完成-> 面板
	public GameObject winPanel;
	public UILabel lbl_kill_num;
	public UILabel lbl_headshot_num;
	public UILabel lbl_time;
	public UISprite[] stars;
	public GameObject sp_win;
	public GameObject sp_loss;
	public GameObject lossPanel;
	//战斗界面
	public GameObject playingUI;
	public UILabel weaponAmmo1;
	//设置界面
	public GameObject settingPanel;

	//虚拟摇杆
	public vp_UITouchLook touchLook;
	public UISlider sensitivity;

	public UISlider volume;

	public GameObject btnBuyBullet;

	public UILabel lbl_msg;

	public GameObject btn_zoom;

	public GameObject crosshair;

	public GameObject btn_autoFire;

	public GameObject btn_fire;

	public GameObject sniper_crosshair;

	//count down
	public UILabel lbl_cd;
	public GameObject btn_disposal;
	public UISlider progress_disposal;
	
	/// <summary>
	/// Set from Managers.Player in InitUI, so the settings and HP handlers need InitUI to have run.
	/// </summary>
	private PlayerManager _player;
	/// <summary>
	/// Kill target shown after the slash: the level's need_kill_num in Bomb mode, or the total
	/// passed to setAllNumBySC.
	/// </summary>
	private int needKill;
	private int killCount = 0;
	/// <summary>
	/// Coins earned this level; shown in lbl_money and credited to the player in showWinPanel.
	/// </summary>
	private int moneyCount = 0;
	/// <summary>
	/// Bomb target from the level's bomb_num, shown after the slash in lbl_bomb.
	/// </summary>
	private int needBomb;
	public UILabel lbl_bomb;
	public GameObject default_top;
	public GameObject survival_top;
	public GameObject team_top;
	public UILabel lbl_survival_cd;
	public UILabel lbl_survival_wave;
	public UISlider survival_progress;
	public GameObject icon_bomb;
	[HideInInspector]
	public IController mController;
	[HideInInspector]
	public PlayerController player;

	public GameObject ratePanel;
	/// <summary>
	/// The SceneManager object must carry the controller for the current mode; its IsOver flag
	/// guards the loss in OnPlayerDie.
	/// </summary>
	void Start () {

		if (Managers.Mission.currMode == MissionManager.GameMode.Bomb) {
			mController = GameObject.Find ("SceneManager").GetComponent<MissionController> ();
		} else {
			mController = GameObject.Find ("SceneManager").GetComponent<SurvivalController> ();
		}
		player = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerController> ();
		Messenger.Broadcast ("TRIGGER_TYPE_INTERSITITIAL_ADMOB2", MessengerMode.DONT_REQUIRE_LISTENER);
		StartCoroutine(InitUI());
	}
	/// <summary>
	/// Each retry starts a new InitUI and ends the current one, so the setup below runs once, after
	/// both objects exist.
	/// </summary>
	private IEnumerator InitUI(){
		if(Managers.Player == null || Managers.Mission.currLevel == null){
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(InitUI());
			yield break;
		}
		NGUITools.SetActive(default_top,Managers.Mission.currMode == MissionManager.GameMode.Bomb);
		NGUITools.SetActive(survival_top,Managers.Mission.currMode == MissionManager.GameMode.Survival || Managers.Mission.currMode == MissionManager.GameMode.Zombie);
		NGUITools.SetActive(team_top,Managers.Mission.currMode == MissionManager.GameMode.TeamFight);
		NGUITools.SetActive(lbl_bomb.gameObject,Managers.Mission.currMode == MissionManager.GameMode.Bomb);
		NGUITools.SetActive(icon_bomb,Managers.Mission.currMode == MissionManager.GameMode.Bomb);
		_player = Managers.Player;
		lbl_hp.text = "HP 100";
		hpProgress.value = 1;
		lbl_money.text = moneyCount.ToString ();
		LevelVo level = Managers.Mission.currLevel;
		// Any non-Bomb mode uses SurvivalController, which supplies needKill through
		// setAllNumBySC, so it is not overwritten here.
		if(mController is SurvivalController){
		}else{
			needKill = level.need_kill_num;
		}
		lbl_killNum.text = killCount+"/"+needKill;
		lbl_level.text = level.id.ToString();
		NGUITools.SetActive(btnBuyBullet,false);

		needBomb = level.bomb_num;
		lbl_bomb.text = 0+"/"+needBomb;

		sensitivity.value = _player.sensitivity;
		volume.value = _player.volume;

		touchLook.RotationSensitivity.x = _player.sensitivity;
		// Vertical sensitivity is two thirds of horizontal, e.g. 0.9 gives 0.6.
		touchLook.RotationSensitivity.y = _player.sensitivity/3*2;

		yield return null;
	}

	//把关卡所有怪物数量传到UI显示
	public void setAllNumBySC(int num)
	{
		needKill = num;
	}
	//灵敏度改变监听
	public void OnSensitivityChg(float value){
		touchLook.RotationSensitivity.x = value;
		// Uses the same two-thirds vertical ratio as InitUI.
		touchLook.RotationSensitivity.y = value/3*2;
		_player.sensitivity = value;
		_player.chgSetting = true;
	}

	//音量改变监听
	public void OnVolumeChg(float value){
		_player.volume = value;
		AudioListener.volume = value;
		_player.chgSetting = true;
	}

	/// <summary>
	/// Pays from the player's saved money, not this level's moneyCount; on success the buy button
	/// is hidden, otherwise only a message shows.
	/// </summary>
	public void OnBuyBullet(){
		int id = Managers.Player.equipWeaponId ;
		WeaponVo vo = Managers.Data.GetWeaponVoById(id);
		if(Managers.Player.money>=vo.bullet_price){
			Managers.Player.addMoney(-vo.bullet_price);
			player.AddBullet(id,vo.add_bullet);
			ShowSysMsg("+ "+vo.add_bullet+" ammo");
			if(btnBuyBullet.activeSelf)NGUITools.SetActive(btnBuyBullet,false);
		}else{
			ShowSysMsg("Money Not Enough");
		}

	}
	public void OnSetNextWeapon(){
		vp_LocalPlayer.SetNextWeapon();
	}

	/// <summary>
	/// showMsg false lets SurvivalController set the 0/total label at start without a message.
	/// </summary>
	public void ShowWave(int currWave,int allWave,bool showMsg = true){
		lbl_survival_wave.text = currWave + "/" +allWave;
		if(showMsg){
			if(Managers.Mission.currMode == MissionManager.GameMode.Zombie){
				ShowSysMsg("Zombies appear!");
			}else{
				ShowSysMsg("New enemy appears!");
			}
		}
	}

	public void UpdateAmmoUI(int ammo,int clips){
		weaponAmmo1.text = ammo+"/"+clips;
	}

	public void ShowLossEffect(){
		NGUITools.SetActive(sp_loss,true);
		StartCoroutine(showLossPanel());
	}

	private bool cdRed;

	/// <summary>
	/// Alternates red and white on each call, so the caller sets the blink rate. The first call
	/// gives white because cdRed starts false.
	/// </summary>
	public void cdRedAlert(){
		lbl_cd.color = cdRed?Color.red:Color.white;
		cdRed = !cdRed;
	}

	/// <summary>
	/// Zero-pads minutes and seconds, e.g. 125 s gives "02:05".
	/// </summary>
	public void showcountDown(int seconds)
	{
		TimeSpan time = TimeSpan.FromSeconds(seconds);
		lbl_cd.text = (time.Minutes<10?"0"+time.Minutes.ToString():time.Minutes.ToString()) + ":"  +  (time.Seconds<10?"0"+time.Seconds.ToString():time.Seconds.ToString());
	}
	public void showSurvivalCountDown(int seconds,int all)
	{
		TimeSpan time = TimeSpan.FromSeconds(seconds);
		lbl_survival_cd.text = (time.Minutes<10?"0"+time.Minutes.ToString():time.Minutes.ToString()) + ":"  +  (time.Seconds<10?"0"+time.Seconds.ToString():time.Seconds.ToString());
		// Fills with elapsed time: all 180 and seconds 135 gives 0.25.
		survival_progress.value = (all-seconds) / (float)all;
	}
	/// <summary>
	/// The loss sprite stays 3 s before the loss panel replaces the HUD.
	/// </summary>
	private IEnumerator showLossPanel(){
		yield return new WaitForSeconds(3f);
		NGUITools.SetActive(sp_loss,false);
		NGUITools.SetActive(lossPanel,true);
		NGUITools.SetActive(playingUI,false);
		ShowRatePanel();
		ShowAd();

	}
	private void ShowAd(){
		Messenger.Broadcast ("AD_ADMOB_SHOW2");
	}
	/// <summary>
	/// true lets the mouse simulate touch and unlocks the cursor; false does the opposite.
	/// </summary>
	private void switchInput(bool touchInput) {
		vp_NGUIManager uim = this.transform.GetComponent<vp_NGUIManager>();
		if(uim)
			uim.SimulateTouchWithMouse = touchInput;
		vp_Utility.LockCursor = !touchInput;
	}

	/// <summary>
	/// finishTime is in seconds and is shown without padding, e.g. 3725 s gives "1:2:5" and 125 s
	/// gives "2:5".
	/// </summary>
	public void ShowWinEffect(uint level,int kill,int headshot,float finishTime){
		NGUITools.SetActive(sp_win,true);
		lbl_kill_num.text = kill.ToString();
		lbl_headshot_num.text = headshot.ToString();
		int t = (int)finishTime;
		int ss = t%3600%60;
		int mm  = (t%3600)/60;
		int hh = t/3600;
		string time = string.Empty;
		if(hh > 0 ){
			time += hh+":";

		}
		time += mm+":";
		time+=ss;
		lbl_time.text = time;
		// Lower times earn more stars, checked from star3_time down; e.g. limits 60, 90, 120 and
		// 75 s give 2 stars.
		if(finishTime<=Managers.Mission.currLevel.star3_time ){
			SetStar(3);
		}else if(finishTime <= Managers.Mission.currLevel.star2_time){
			SetStar(2);
		}else if(finishTime <= Managers.Mission.currLevel.star1_time){
			SetStar(1);
		}else{
			SetStar(0);
		}
		StartCoroutine(showWinPanel());
	}
	/// <summary>
	/// Shows the first num of the three star sprites and records num stars for this mission, level
	/// and mode.
	/// </summary>
	private void SetStar(int num){
		for(int i=0;i<3;i++){
			NGUITools.SetActive(stars[i].gameObject,i<num);
		}
		Managers.Player.AddLevelStar (Managers.Mission.currMission.id, Managers.Mission.currLevel.id,num,(uint)Managers.Mission.currMode);
	}
	/// <summary>
	/// After the 3 s effect, credits moneyCount to the player and saves before the rate panel and
	/// ad.
	/// </summary>
	private IEnumerator showWinPanel(){
		yield return new WaitForSeconds(3f);
		NGUITools.SetActive(sp_win,false);
		NGUITools.SetActive(winPanel,true);
		NGUITools.SetActive(playingUI,false);
		Managers.Player.addMoney(moneyCount);
		Managers.Player.SaveGameState ();
		ShowRatePanel();
		ShowAd();
	}


	/// <summary>
	/// These tweens are created on first use and replayed from the beginning after that.
	/// </summary>
	TweenPosition tp_coin;
	TweenAlpha ta_coin;
	
	TweenScale ts_shootHead;
	TweenAlpha ta_shootHead;
	
	/// <summary>
	/// Seconds since the last enemy hit; Update hides the enemy bar once it passes 2.
	/// </summary>
	float hpShowTime = 0;
	bool isEnemyHpShow = false;
	
	public void addMoney(int coin){
		moneyCount += coin;
		lbl_money.text = moneyCount.ToString ();
		//加金动效^.^~~
		AddMoneyEffect (coin);
	}
	TweenAlpha ta_msg;
	TweenPosition tp_msg;
	Coroutine co_msg;
	/// <summary>
	/// The label rises to (0,253,0) over 0.5 s and fades out over 0.5 s after a 0.5 s delay; Begin
	/// creates and starts each tween on first use, later calls restart the same ones.
	/// </summary>
	public void AddMoneyEffect(int coin){
		NGUITools.SetActive(lbl_addCoin.gameObject,true);
		lbl_addCoin.text = "+"+coin+" Coins";


		if(tp_coin == null){
			tp_coin = TweenPosition.Begin(lbl_addCoin.gameObject,0.5f,new Vector3(0,253,0));
		}else{
			tp_coin.ResetToBeginning();
			tp_coin.PlayForward();
		}

		if(ta_coin == null){
			ta_coin = TweenAlpha.Begin(lbl_addCoin.gameObject,0.5f,0);
			ta_coin.delay = 0.5f;
		}else{
			ta_coin.ResetToBeginning();
			ta_coin.PlayForward();
		}
	}

	/// <summary>
	/// Same pattern as the coin effect: fade to 0 over 0.5 s after a 0.5 s delay.
	/// </summary>
	public void HeadShootEffect(){
		NGUITools.SetActive(sp_headShoot,true);
		if(ta_shootHead == null){
			ta_shootHead = TweenAlpha.Begin(sp_headShoot,0.5f,0);
			ta_shootHead.delay = 0.5f;

		}else{
			ta_shootHead.ResetToBeginning();
			ta_shootHead.PlayForward();
		}
	}
	
	/// <summary>
	/// Each hit resets hpShowTime, so the bar stays while hits come less than 2 s apart.
	/// </summary>
	public void EnemyHpEffect(float hpPer){
		isEnemyHpShow = true;
		hpShowTime = 0;
		NGUITools.SetActive(enemyHpBar.gameObject,true);
		enemyHpBar.value = hpPer;
	}
	
	public void SetKillCount(int count,bool isSurvival = false){

		killCount = count;
		lbl_killNum.text = killCount+"/"+needKill;

	}

	public void SetBombCount(int count)
	{
		lbl_bomb.text = count + "/" + needBomb;
	}

	public void ReturnToMenu() {
		Managers.Mission.ReturnToMenu ();
	}

	public void Restart() {
		Managers.Mission.RestartCurrent ();
	}

	public void GotoNext() {
		Managers.Mission.GoToNext ();
	}

	/// <summary>
	/// Pressing it while the panel is open leaves to the menu; opening pauses the game with
	/// timeScale 0.
	/// </summary>
	public void OpenSetting() {
		if (settingPanel.activeSelf) {
			ExitFromSetting();
			return;
		}
		NGUITools.SetActive(settingPanel,true);
		Time.timeScale = 0;

	}
	public void CloseSetting()
	{
		NGUITools.SetActive(settingPanel,false);
		Time.timeScale = 1;

	}
	public void ExitFromSetting() {
		// timeScale is restored first since OpenSetting left the game paused.
		Time.timeScale = 1;
		Managers.Mission.ReturnToMenu ();
	}

	public void SetWeapon(int index){
		// Indexes 4 and 7 get the zoom button and lose the crosshair and auto-fire button; all
		// others get the reverse.
		if (index == 4 || index == 7) {
			NGUITools.SetActive(btn_zoom,true);
			NGUITools.SetActive(crosshair,false);
			NGUITools.SetActive(btn_autoFire,false);
		} else {
			NGUITools.SetActive(btn_zoom,false);
			NGUITools.SetActive(crosshair,true);
			NGUITools.SetActive(btn_autoFire,true);
		}
	}
	public void SetSniperAim(bool v){

		NGUITools.SetActive(sniper_crosshair,v);
	}

	public void UpdatePlayerHp(){

		// The label shows health as a percentage of maxHealth; the slider takes the fraction.
		lbl_hp.text = "HP " + _player.health * 100 / _player.maxHealth;
		hpProgress.value = _player.health /(float) _player.maxHealth;
	}

	void Update () {
		if (isEnemyHpShow) {
			hpShowTime += Time.deltaTime;
			if(hpShowTime >2){
				NGUITools.SetActive(enemyHpBar.gameObject,false);
				isEnemyHpShow = false;
			}
		}
		if(onDisposal){
			// Progress is elapsed time over disposalTime, capped at 1; the label shows it in seconds.
			progress_disposal.value = Math.Min((Time.time - nowTime)/disposalTime,1);
			// E.g. value 0.5 with disposalTime 3 shows "1.50s".
			progress_disposal.gameObject.GetComponentInChildren<UILabel>().text = (progress_disposal.value*disposalTime).ToString("F")+"s";
			if(progress_disposal.value >=1){
				DisposalComplete();
			}
		}
	}

	/// <summary>
	/// Fades the message in over 0.2 s; after 1 s SysMsgFade fades it out and slides it to
	/// (0,100,0); a new message resets the position and restarts this.
	/// </summary>
	private void ShowSysMsg(string msg){
		lbl_msg.text = msg;
		NGUITools.SetActive(lbl_msg.gameObject,true);
		if(ta_msg == null){
			ta_msg = TweenAlpha.Begin(lbl_msg.gameObject,0.2f,1);
			ta_msg.from = 0;
			ta_msg.to = 1;
		}else{
			ta_msg.ResetToBeginning();
			ta_msg.PlayForward();
		}
		if(tp_msg){
			tp_msg.ResetToBeginning();
		}
		// Cancels only the pending fade of an earlier message, so a pending result panel still shows.
		if(co_msg != null) StopCoroutine(co_msg);
		co_msg = StartCoroutine (SysMsgFade ());
	}
	private IEnumerator SysMsgFade(){
		yield return new WaitForSeconds(1);
		ta_msg.PlayReverse();
		if(tp_msg == null){
			tp_msg = TweenPosition.Begin(lbl_msg.gameObject,0.2f,new Vector3(0,100,0));
		}else{
			tp_msg.PlayForward();
		}
	}


	public void ShowBombButton()
	{
		NGUITools.SetActive(btn_disposal,true);
	}
	public void hideBombButton(){
		NGUITools.SetActive(btn_disposal,false);
		DisposalCancel();
	}
	/// <summary>
	/// Pressing starts the timer and releasing cancels it, so disposal needs a continuous 3 s
	/// press.
	/// </summary>
	public void OnDisposalPress(){
		DisposalStart();
	}
	
	public void OnDisposalRelease(){
		DisposalCancel();
	}

	private bool onDisposal;
	private float nowTime;
	private float disposalTime = 3f;

	private void DisposalStart(){
		// Repeated presses while running are ignored, so the start time is not reset.
		if(onDisposal)return;
		onDisposal = true;
		nowTime = Time.time;
		progress_disposal.value = 0;
		NGUITools.SetActive(progress_disposal.gameObject,true);
		player.playDisposalSound();
	}
	public void DisposalCancel(){
		if(onDisposal){
			onDisposal = false;
			NGUITools.SetActive(progress_disposal.gameObject,false);
		}
	}
	

	public void OnPlayerDie(){
		// IsOver makes the loss show and count only once, shared with the mode controller.
		if(!mController.IsOver) {
			mController.IsOver = true;
			ShowLossEffect ();
			Managers.Player.SetWinOrLossCount(false);
		}
	}
	
	public void OnPlayerDamage(int currHp){
		Managers.Player.updateHealth (currHp);
		UpdatePlayerHp ();
		// Taking damage interrupts any bomb disposal in progress.
		DisposalCancel();
	}
	private void DisposalComplete(){
		// Cancelled first so Update stops calling this; if currBomb is already null nothing else
		// happens.
		DisposalCancel ();
		Debug.Log ("DisposalComplete");
		if (BombController.currBomb != null) {
			Destroy(BombController.currBomb);
			BombController.currBomb = null;
			hideBombButton();
			MissionController.Instance.OnBombDisposal();
		}
	}
	
	public void OnRate(){
		Application.OpenURL("market://details?id=" + Application.identifier);
	}

	public void OnPanelRate(){
		// Marks the player as having rated so ShowRatePanel stays hidden afterwards.
		Managers.Player.hasRate = true;
		Managers.Player.chgSetting = true;
		OnRate();
	}

	public void ShowRatePanel(){
		if(Managers.Player.hasRate)return;
		NGUITools.SetActive(ratePanel,true);
	}
	public void closeRatePanel(){
		NGUITools.SetActive(ratePanel,false);
	}
}
