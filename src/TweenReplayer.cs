/*
 * When the object is enabled, restarts from the beginning each tween on it that is not active and
 * enabled.
 */
using UnityEngine;


public class TweenReplayer : MonoBehaviour
{

	void OnEnable()
	{
		UITweener[] tweens = gameObject.GetComponents<UITweener>();
		foreach( var tween in tweens){
			if(!tween.isActiveAndEnabled){
				tween.ResetToBeginning();
				tween.PlayForward();
			}
		}
	}
}
