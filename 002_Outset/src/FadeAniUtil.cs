/*
 * Fades a CanvasGroup in or out one frame at a time. Each step adds or subtracts Time.deltaTime
 * divided by the fade time, so the default 0.4 s changes alpha by about 2.5 per second.
 */
using UnityEngine;
using System.Collections;

public class FadeAniUtil : MonoBehaviour
{

	public float _fadeInTime = 0.4f;
	public float _fadeOutTime = 0.4f;
	public CanvasGroup _canvasGroup;

	public void FadeIn()
	{
		// Stops a running fade so the two loops never fight over the alpha.
		StopAllCoroutines ();
		_canvasGroup.alpha = 0.0f;
		StartCoroutine (FadeInAni ());
	}

	public void FadeOut()
	{
		// Unlike FadeIn, this starts from whatever alpha is current.
		StopAllCoroutines ();
		StartCoroutine (FadeOutAni ());
	}

	IEnumerator FadeInAni()
	{
		while (_canvasGroup.alpha < 1.0f)
		{
			_canvasGroup.alpha += Time.deltaTime / _fadeInTime;
			yield return null;
		}
	}

	IEnumerator FadeOutAni()
	{
		while (_canvasGroup.alpha > 0.0f)
		{
			_canvasGroup.alpha -= Time.deltaTime / _fadeOutTime;
			yield return null;
		}
	}
}
