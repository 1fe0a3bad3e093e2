/*
 * A coroutine that shows this object, tweens it in, holds it, tweens it out and hides it again.
 */
using UnityEngine;
using System.Collections;

public class TweenInAndOut : MonoBehaviour
{
	public MyTweenConfig tweenConfig_in;
	public MyTweenConfig tweenConfig_out;
	
	public IEnumerator InAndOut(float stay)
	{
		gameObject.SetActive(true);
		yield return new WaitForSeconds(tweenConfig_in.delay);
		tweenConfig_in.GetTween(transform).restart();
		// Waits out the in tween, the stay and the out delay: 0.5 + 2 + 0 = 2.5 s.
		yield return new WaitForSeconds(tweenConfig_in.duration + stay + tweenConfig_out.delay);
		tweenConfig_out.GetTween(transform).restart();
		yield return new WaitForSeconds(tweenConfig_out.duration);
		gameObject.SetActive(false);
	}
}
