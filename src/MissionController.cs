using UnityEngine;

/// <summary>
/// Runs a Bomb match: the countdown loses at zero, and defusing every bomb of the level wins.
/// </summary>
public class MissionController : MonoBehaviour, IController
{
	public static MissionController Instance;

	private PlayingUI playingUI;
	private PlayerController player;
	private int countDown;
	private float addtime;
	private int bombCount;

	private bool isOver;
	public bool IsOver {
		get { return isOver; }
		set { isOver = value; }
	}

	void Awake ()
	{
		Instance = this;
		playingUI = GameObject.Find ("UI Root ngui Playing").GetComponent<PlayingUI> ();
		player = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerController> ();
		countDown = Managers.Mission.currLevel.count_down;
		playingUI.showcountDown (countDown);
	}

	void OnDestroy ()
	{
		Instance = null;
	}

	public void OnBombDisposal ()
	{
		bombCount++;
		playingUI.SetBombCount (bombCount);
		if (!IsOver && bombCount >= Managers.Mission.currLevel.bomb_num) {
			IsOver = true;
			playingUI.ShowWinEffect (Managers.Mission.currLevel.id, 0, 0, Time.timeSinceLevelLoad);
			player.DontShotMe ();
			Managers.Player.SetWinOrLossCount (true);
		}
	}

	void Update ()
	{
		if (IsOver)
			return;
		// Ticks once per whole second, as SurvivalController does; the last ten seconds blink.
		addtime += Time.deltaTime;
		if (addtime >= 1) {
			countDown--;
			addtime--;
			playingUI.showcountDown (countDown);
			if (countDown <= 10)
				playingUI.cdRedAlert ();
			if (countDown <= 0)
				playingUI.OnPlayerDie ();
		}
	}
}
