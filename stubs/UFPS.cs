// Stand-in for the UFPS player kit, which can't be had here: the touch look, weapon switch, input and
// cursor members that the HUD calls. No camera, weapons or input of its own.
using UnityEngine;

public class vp_UITouchLook : MonoBehaviour {
	public Vector2 RotationSensitivity;
}

public class vp_NGUIManager : MonoBehaviour {
	public bool SimulateTouchWithMouse;
}

public static class vp_Utility {
	public static bool LockCursor;
}

public static class vp_LocalPlayer {
	public static void SetNextWeapon () {
		Debug.Log ("Player switches to the next weapon");
	}
}
