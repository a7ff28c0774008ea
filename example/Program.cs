using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

/// <summary>
/// The start. Plays the engine's part: builds the scenes in code, loads "Preload", then reads a
/// player's actions from standard input, one a line, and prints what changed on the screen.
/// An optional argument is the folder of the player's save; by default a new one each run.
/// </summary>
public class Program
{
	// The panels hang from the UI root, the groups from their panel, every other widget from the HUD.
	const string Panels = "playingUI winPanel lossPanel sp_win sp_loss settingPanel ratePanel touchLook";
	const string Layout = "winPanel:lbl_kill_num,lbl_headshot_num,lbl_time,stars settingPanel:sensitivity,volume"
		+ " default_top:lbl_cd survival_top:lbl_survival_cd,lbl_survival_wave,survival_progress";
	const string Hidden = "winPanel lossPanel sp_win sp_loss settingPanel ratePanel sp_headShoot lbl_addCoin"
		+ " enemyHpBar btn_disposal progress_disposal btn_zoom sniper_crosshair lbl_msg btnBuyBullet";

	static Dictionary<string, string> screen = new Dictionary<string, string> ();

	public static void Main (string[] args)
	{
		Application.persistentDataPath = args.Length > 0 ? args [0] : Directory.CreateTempSubdirectory ().FullName;
		Register ();
		SceneManager.LoadScene ("Preload");
		SceneManager.Frame (0);
		Show ();
		string line;
		while ((line = Console.ReadLine ()) != null)
			Run (line);
	}

	/// <summary>
	/// The scenes by name, a match scene for each mission, and each monster's prefab.
	/// </summary>
	public static void Register ()
	{
		Scene ("Preload", BuildPreload);
		Scene ("MainUI", BuildMainUI);
		foreach (MissionVo vo in DataManager.Load<List<MissionVo>> ("missions"))
			Scene (vo.scene_name, BuildMatch);
		foreach (MonsterVo vo in DataManager.Load<List<MonsterVo>> ("monsters")) {
			GameObject prefab = new GameObject (vo.name);
			prefab.tag = "Enemy";
			prefab.AddComponent<EnemyController> ();
			Resources.AddPrefab (vo.prefab_name, prefab);
		}
	}

	static void Scene (string name, Action build)
	{
		SceneManager.scenes [name] = delegate {
			Console.WriteLine ("== scene " + name);
			build ();
		};
	}

	static GameObject Child (GameObject parent, string name)
	{
		GameObject go = new GameObject (name);
		go.transform.parent = parent.transform;
		return go;
	}

	static T Add<T> (GameObject parent, string name) where T : Component
	{
		return Child (parent, name).AddComponent<T> ();
	}

	static void BuildPreload ()
	{
		GameObject managers = new GameObject ("Managers");
		managers.AddComponent<Managers> ();
		managers.AddComponent<AdService> ();
		new GameObject ("PreLoad").AddComponent<PreLoad> ();
	}

	static void BuildMainUI ()
	{
		RankUIController rank = new GameObject ("MainUI").AddComponent<RankUIController> ();
		Wire (rank);
		rank.renderer.transform.parent = rank.grid.transform;
		Wire (rank.renderer.AddComponent<RankRender> ());
	}

	static void BuildMatch ()
	{
		GameObject manager = new GameObject ("SceneManager");
		if (Managers.Mission.currMode == MissionManager.GameMode.Bomb)
			manager.AddComponent<MissionController> ();
		else
			manager.AddComponent<SurvivalController> ();

		GameObject root = new GameObject ("UI Root ngui Playing");
		PlayingUI ui = root.AddComponent<PlayingUI> ();
		Dictionary<string, GameObject> parts = Wire (ui);
		foreach (string name in Hidden.Split (' '))
			parts [name].SetActive (false);
		foreach (GameObject go in parts.Values)
			if (Array.IndexOf (Panels.Split (' '), go.name) < 0)
				go.transform.parent = parts ["playingUI"].transform;
		foreach (string group in Layout.Split (' ')) {
			string[] pair = group.Split (':');
			foreach (string name in pair [1].Split (','))
				parts [name].transform.parent = parts [pair [0]].transform;
		}
		Add<UILabel> (parts ["progress_disposal"], "lbl_disposal");

		GameObject player = new GameObject ("Player");
		player.tag = "Player";
		player.AddComponent<PlayerController> ();
		player.AddComponent<Collider> ();
		player.AddComponent<AudioSource> ();
		for (int i = 0; i < 2; i++) {
			GameObject spawn = new GameObject ("Enemy Spawn");
			spawn.tag = "Enemy Spawn";
			spawn.transform.position = new Vector3 (i * 10, 0, 20);
		}
		for (int i = 0; i < Managers.Mission.currLevel.bomb_num; i++) {
			GameObject bomb = new GameObject ("Bomb");
			bomb.tag = "Bomb";
			bomb.AddComponent<BombController> ();
			bomb.AddComponent<Collider> ();
		}
	}

	/// <summary>
	/// A child object for each widget or object field that a script declares (three sprites for an
	/// array), set into the field, as a scene's references would be.
	/// </summary>
	public static Dictionary<string, GameObject> Wire (MonoBehaviour owner)
	{
		Dictionary<string, GameObject> parts = new Dictionary<string, GameObject> ();
		foreach (FieldInfo f in owner.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
			if (f.IsDefined (typeof(HideInInspector), false) || !typeof(UnityEngine.Object).IsAssignableFrom (f.FieldType) && !f.FieldType.IsArray)
				continue;
			GameObject go = Child (owner.gameObject, f.Name);
			parts [f.Name] = go;
			if (f.FieldType == typeof(GameObject)) {
				go.AddComponent<UIWidget> ();
				f.SetValue (owner, go);
			} else if (f.FieldType.IsArray) {
				UISprite[] sprites = new UISprite[3];
				for (int i = 0; i < 3; i++)
					sprites [i] = Add<UISprite> (go, f.Name + (i + 1));
				f.SetValue (owner, sprites);
			} else {
				f.SetValue (owner, go.AddComponent (f.FieldType));
			}
		}
		return parts;
	}

	/// <summary>
	/// One action of the player, then what changed on the screen.
	/// </summary>
	public static void Run (string line)
	{
		string[] word = line.Split (new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (word.Length == 0)
			return;
		Console.WriteLine ("> " + line);
		switch (word [0]) {
		case "wait":
			for (int i = (int)(float.Parse (word [1], CultureInfo.InvariantCulture) * 8); i > 0; i--)
				SceneManager.Frame (0.125f);
			break;
		case "select":
			RankUIController rank = GameObject.Find ("MainUI").GetComponent<RankUIController> ();
			rank.OnListSelect (rank.grid.transform.children [int.Parse (word [1]) - 1].GetComponent<RankRender> ());
			break;
		case "play":
			MissionManager mission = Managers.Mission;
			mission.currMission = Managers.Data.missions.Find (m => m.id == uint.Parse (word [1]));
			mission.currLevel = Managers.Data.levels.Find (l => l.id == uint.Parse (word [2]));
			mission.currMode = (MissionManager.GameMode)mission.currLevel.mode_id;
			SceneManager.LoadScene (mission.currMission.scene_name);
			break;
		case "click":
			MethodInfo method = typeof(PlayingUI).GetMethod (word [1]);
			object[] args = null;
			if (word.Length > 2)
				args = new object[] { Convert.ChangeType (word [2], method.GetParameters () [0].ParameterType, CultureInfo.InvariantCulture) };
			method.Invoke (GameObject.Find ("UI Root ngui Playing").GetComponent<PlayingUI> (), args);
			break;
		case "shoot":
			GameObject enemy = GameObject.FindGameObjectWithTag ("Enemy");
			if (enemy)
				enemy.GetComponent<EnemyController> ().Hit (float.Parse (word [1], CultureInfo.InvariantCulture), word.Length > 2);
			break;
		case "hit":
			GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerController> ().Damage (float.Parse (word [1], CultureInfo.InvariantCulture));
			break;
		case "enter":
		case "leave":
			Collider playerCollider = GameObject.FindGameObjectWithTag ("Player").GetComponent<Collider> ();
			GameObject.FindGameObjectWithTag ("Bomb").SendMessage (word [0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", playerCollider);
			break;
		}
		if (word [0] != "wait")
			SceneManager.Frame (0);
		Show ();
	}

	/// <summary>
	/// Prints the labels and sliders on show, and the objects shown or hidden, since the last call.
	/// </summary>
	static void Show ()
	{
		Dictionary<string, string> now = new Dictionary<string, string> ();
		string appeared = "";
		foreach (GameObject go in GameObject.world) {
			string key = go.name;
			for (int n = 2; now.ContainsKey (key); n++)
				key = go.name + "#" + n;
			bool shown = go.activeInHierarchy;
			now [key] = go.activeSelf ? "shown" : "hidden";
			if (shown && !screen.ContainsKey (key))
				appeared += " " + key;
			UILabel label = go.GetComponent<UILabel> ();
			UISlider slider = go.GetComponent<UISlider> ();
			if (shown && label != null && label.text != null)
				now [key + ":"] = "\"" + label.text + "\"";
			if (shown && slider != null)
				now [key + " ="] = slider.value.ToString ("0.##", CultureInfo.InvariantCulture);
		}
		now ["money"] = Managers.Player.money.ToString ();
		now ["timeScale"] = Time.timeScale.ToString (CultureInfo.InvariantCulture);
		foreach (KeyValuePair<string, string> entry in now) {
			string old;
			bool had = screen.TryGetValue (entry.Key, out old);
			if (had ? old != entry.Value : entry.Value != "shown" && entry.Value != "hidden")
				Console.WriteLine ("  " + entry.Key + " " + entry.Value);
		}
		if (appeared != "")
			Console.WriteLine ("  on screen:" + appeared);
		screen = now;
	}
}
