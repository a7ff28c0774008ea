// Stand-in for NGUI, which can't be had here: the widgets, grid, tweens and helpers that the game's
// screens call, keeping their values; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
	public float alpha = 1;
}

public class UILabel : UIWidget {
	public string text;
}

public class UISprite : UIWidget {
	public string spriteName;
}

public class UISlider : MonoBehaviour {
	public float value;
}

public class UIGrid : MonoBehaviour {
	public float cellHeight = 100;

	// One column of the active children, top to bottom.
	public void Reposition () {
		int row = 0;
		foreach (Transform t in transform.children)
			if (t.gameObject.activeSelf) t.localPosition = new Vector3 (0, -cellHeight * row++, 0);
	}
}

public static class NGUITools {
	public static void SetActive (GameObject go, bool state) {
		go.SetActive (state);
	}

	public static GameObject AddChild (GameObject parent, GameObject prefab) {
		return GameObject.Clone (prefab, parent.transform);
	}
}

// Plays in Update from 0 to 1 (or back) over duration after delay, then disables itself.
public class UITweener : MonoBehaviour {
	public float delay;
	public float duration = 1;
	private float factor;
	private bool forward = true;
	private bool running;
	private float startTime;

	public static T Begin<T> (GameObject go, float duration) where T : UITweener {
		T tween = go.GetComponent<T> ();
		if (tween == null) tween = go.AddComponent<T> ();
		tween.duration = duration;
		tween.delay = 0;
		tween.forward = true;
		tween.running = false;
		tween.factor = 0;
		tween.enabled = true;
		return tween;
	}

	public void ResetToBeginning () {
		running = false;
		factor = forward ? 0 : 1;
		OnUpdate (factor);
	}

	public void PlayForward () {
		forward = true;
		enabled = true;
	}

	public void PlayReverse () {
		forward = false;
		enabled = true;
	}

	void Update () {
		if (!running) {
			running = true;
			startTime = Time.time + delay;
		}
		if (Time.time < startTime) return;
		factor += (forward ? Time.deltaTime : -Time.deltaTime) / duration;
		if (factor >= 1 || factor <= 0) {
			factor = forward ? 1 : 0;
			enabled = false;
		}
		OnUpdate (factor);
	}

	protected virtual void OnUpdate (float factor) {}
}

public class TweenPosition : UITweener {
	public Vector3 from, to;

	public static TweenPosition Begin (GameObject go, float duration, Vector3 pos) {
		TweenPosition tween = Begin<TweenPosition> (go, duration);
		tween.from = go.transform.localPosition;
		tween.to = pos;
		return tween;
	}

	protected override void OnUpdate (float f) {
		transform.localPosition = new Vector3 (from.x + (to.x - from.x) * f, from.y + (to.y - from.y) * f, from.z + (to.z - from.z) * f);
	}
}

public class TweenAlpha : UITweener {
	public float from = 1, to = 1;

	public static TweenAlpha Begin (GameObject go, float duration, float alpha) {
		TweenAlpha tween = Begin<TweenAlpha> (go, duration);
		tween.from = go.GetComponent<UIWidget> ().alpha;
		tween.to = alpha;
		return tween;
	}

	protected override void OnUpdate (float f) {
		GetComponent<UIWidget> ().alpha = from + (to - from) * f;
	}
}

public class TweenScale : UITweener {}
