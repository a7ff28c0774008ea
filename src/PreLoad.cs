/*
 * Waits for the MANAGERS_STARTED message, then loads the MainUI scene; the listener is removed on
 * destroy.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PreLoad : MonoBehaviour
{
	void Awake ()
	{
		Messenger.AddListener ("MANAGERS_STARTED", OnManagerInit);
	}

	void OnDestroy ()
	{
		Messenger.RemoveListener ("MANAGERS_STARTED", OnManagerInit);
	}

	void OnManagerInit ()
	{
	 	SceneManager.LoadScene ("MainUI");
	}
}
