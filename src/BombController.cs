using UnityEngine;

/// <summary>
/// On each bomb. While the player stands in its trigger it is the bomb to defuse and the disposal
/// button shows.
/// </summary>
public class BombController : MonoBehaviour
{
	public static GameObject currBomb;

	void OnTriggerEnter (Collider other)
	{
		if (other.tag == "Player") {
			currBomb = gameObject;
			GameObject.Find ("UI Root ngui Playing").GetComponent<PlayingUI> ().ShowBombButton ();
		}
	}

	void OnTriggerExit (Collider other)
	{
		if (other.tag == "Player") {
			GameObject.Find ("UI Root ngui Playing").GetComponent<PlayingUI> ().hideBombButton ();
			currBomb = null;
		}
	}
}
