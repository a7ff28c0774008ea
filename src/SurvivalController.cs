/*
 * Runs timed rounds of monster waves. At scene load it parses the level's survival_param,
 * precomputes each wave's start time and size, and gives the total to PlayingUI as the kill
 * target. Update counts down in whole seconds, starts each wave's spawn coroutine when its time
 * arrives, and calls OnPlayerDie when time runs out. Killing allNum monsters wins; IsOver stops
 * the clock and kill handling after either result.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SurvivalController: MonoBehaviour,IController
{
	private LevelVo _currLevel;
	private uint _currMonsterIndex = 0;
	/// <summary>
	/// Monsters spawned so far; it rotates both the level's monster types and the spawn nodes.
	/// </summary>
	private int monsterCount;

	private GameObject[] enemySpawnNodes;

	private int killCount;

	[HideInInspector]
	public PlayingUI playingUI;

	private int headShot;

	public static SurvivalController Instance;

	[HideInInspector]
	public PlayerController player;

	private float addtime;

	private int allwave;
	private int allTime;

	private int[] numPerWave;

	private List<int> timelist;

	private List<int> spawnNumList;

	private int currWave;

	/// <summary>
	/// Seconds left, replaced by the level's total time when a level is set.
	/// </summary>
	private int countDown = 60;

	/// <summary>
	/// The first wave comes 5 s in; later waves are spaced to fit before the last 20 s.
	/// </summary>
	private int startTime = 5;
	private int endTime = 20;

	/// <summary>
	/// Total monsters across all waves; winning needs this many kills.
	/// </summary>
	public int allNum;

	void Awake ()
	{	
		Instance = this;
		// Runs in Awake so the kill target reaches PlayingUI before its InitUI shows it.
		iStart();
	}
	private bool isOver;
	public bool IsOver {
		get {
			return isOver;
		}
		set { isOver = value; }
	}
	private void iStart(){
		
		enemySpawnNodes = GameObject.FindGameObjectsWithTag ("Enemy Spawn");
		playingUI = GameObject.Find("UI Root ngui Playing").GetComponent<PlayingUI>();
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
		monsterCount = 0;
		killCount = 0;
		headShot = 0;

		if(Managers.Mission != null && Managers.Mission.currLevel != null){
			_currLevel = Managers.Mission.currLevel;
			// survival_param is wave count, total seconds, then min and max per wave. E.g.
			// "3,65,4,7": gap (65-5-20)/2 = 20, waves at 5, 25 and 45 s, each of 4 to 6 monsters
			// since Random.Range excludes its int max.
			string[] param = _currLevel.survival_param.Split(new char[]{','});
			allwave = Convert.ToInt32(param[0]);
			allTime = countDown = Convert.ToInt32(param[1]);
			numPerWave = new int[]{
				Convert.ToInt32(param[2]),Convert.ToInt32(param[3])
			};
			//计算什么时候生成怪 和 生成怪的数量（按波数计算）
			timelist = new List<int>();
			spawnNumList = new List<int>();
			int waveGap = (countDown-startTime-endTime)/(allwave -1);
			timelist.Add(startTime);
			spawnNumList.Add(UnityEngine.Random.Range(numPerWave[0],numPerWave[1]));
			int st= startTime,i;
			currWave = 0;
			for(i=0;i<(allwave-1);i++)
			{
				st += waveGap;
				timelist.Add(st);
				spawnNumList.Add(UnityEngine.Random.Range(numPerWave[0],numPerWave[1]));
			}
			//计算怪物总数量
			foreach(int num in spawnNumList)
			{
				allNum += num;
			}
			playingUI.setAllNumBySC(allNum);
		}
		playingUI.ShowWave(0,allwave,false);

		playingUI.showSurvivalCountDown(countDown,allTime);
	}

	private IEnumerator spawnWave () {
		if(Managers.Mission == null || Managers.Mission.currLevel == null){
			yield return new WaitForSeconds(0.1f);
			StartCoroutine(spawnWave());
			yield break;
		}
		// StartCoroutine runs up to the first yield at once, so currWave is read here before Update
		// increments it. Monsters then spawn one every 0.5 s.
		int spawnNum = spawnNumList[currWave];
		for ( int i = 0; i < spawnNum; i++) {
			spawnMonster();
			yield return new WaitForSeconds (0.5f);
		}
		yield return null;
	}

	void OnDestroy ()
	{
		Instance = null;
	}

	/// <summary>
	/// Zombie mode picks ids 6, 7 or 8 at random; other modes cycle monster_type in order.
	/// monsterCount rises even when the prefab fails to load, so the rotation keeps going.
	/// </summary>
	private void spawnMonster ()
	{
		uint id;
		if(Managers.Mission.currMode == MissionManager.GameMode.Zombie){
			uint[] ids = new uint[]{6,7,8};
			id = ids[UnityEngine.Random.Range(0,ids.Length)];
		}else{
			id = _currLevel.monster_type [monsterCount % _currLevel.monster_type.Count ];
		}
		
		MonsterVo vo = Managers.Data.monsters [id];
		
		Vector3 spawnPos = enemySpawnNodes [monsterCount % enemySpawnNodes.Length].transform.position;
		
		UnityEngine.Object monster = Resources.Load(vo.prefab_name) as GameObject;
		
		if( monster != null){
			GameObject obj = Instantiate(monster, spawnPos,  Quaternion.identity)as GameObject;
			obj.GetComponent<EnemyController>().Init(vo,this);
		}
		monsterCount ++;
	}

	/// <summary>
	/// Pays coins through PlayingUI and ends the round as a win once kills reach allNum; kills
	/// after IsOver are ignored.
	/// </summary>
	public void OnMonsterDie (MonsterVo vo, bool isShootHead)
	{
		if(!IsOver)
		{
			playingUI.addMoney(isShootHead ? vo.headshot_add_coin : vo.kill_add_coin);
			if(isShootHead){
				playingUI.HeadShootEffect();
				headShot ++;
			}
			killCount++;
			if(playingUI){
				playingUI.SetKillCount (killCount,true);
			}

			if(killCount >= allNum)
			{
				SurvivalWin();
			}
		}
	}
	/// <summary>
	/// Also reached when the countdown hits 0, so running out of time is a loss.
	/// </summary>
	public void OnPlayerDie(){

		if(!IsOver) {
			IsOver = true;
			player.DontShotMe();
			playingUI.ShowLossEffect ();
			Managers.Player.SetWinOrLossCount(false);
		}
	}

	public void OnEnemyDamage(float hpPer){
		playingUI.EnemyHpEffect (hpPer);
	}
	
	public void OnPlayerDamage(int currHp){
		Managers.Player.updateHealth (currHp);
		playingUI.UpdatePlayerHp ();
		playingUI.DisposalCancel();
	}
	private void SurvivalWin()
	{
		IsOver = true;
		// Seconds since the level loaded, which ShowWinEffect rates against the star times.
		float time = Time.timeSinceLevelLoad;
		
		playingUI.ShowWinEffect (_currLevel.id, killCount , headShot , time);

		player.DontShotMe ();
		Managers.Player.SetWinOrLossCount(true);
	}
	/// <summary>
	/// addtime keeps the fraction past each whole second, carrying a long frame's excess into later
	/// frames; elapsed is allTime minus countDown, and at most one wave starts per step.
	/// </summary>
	void Update()
	{
		if(!IsOver)
		{

			addtime += Time.deltaTime;
			if(addtime >= 1){
				countDown -- ;
				addtime -- ;
				playingUI.showSurvivalCountDown(countDown,allTime);
				if(currWave < timelist.Count && allTime - countDown >= timelist[currWave])
				{
				
					StartCoroutine(spawnWave());
					currWave ++ ;
					playingUI.ShowWave(currWave,allwave);
				}
				if(countDown <= 0)
					OnPlayerDie();
			}
		}
	}
}
