/*
 * Animates a currency counter from a start value to an end value against a maximum, and tints the
 * icon toward a given color.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CurrencyAnimation : MonoBehaviour {

	public const float DURATION = 0.5f;
	[SerializeField]
	Image currencyImage;

	[SerializeField]
	CurrencyCounter currencyCounter;

	public void Animate(int startValue, int endValue, int maxValue, Color color) {
		StartCoroutine(AnimateCor(startValue, endValue, maxValue, color));
	}

	/// <summary>
	/// The icon starts at a 25% tint and the counter at the start value. The full tint fades in
	/// over 0.15 s from 0.85 s, and the end value appears at 1.15 s.
	/// </summary>
	IEnumerator AnimateCor(int startValue, int endValue, int maxValue, Color color) {
		currencyImage.color = Color.Lerp(Color.white, color, 0.25f);
		currencyCounter.SetColor(color);
		currencyCounter.SetValue(startValue, maxValue);
		yield return new WaitForSeconds(0.85f);
		currencyImage.CrossFadeColor(color, 0.15f, false, false);
		yield return new WaitForSeconds(0.3f);
		currencyCounter.SetValue(endValue, maxValue);
	}
}
