/*
 * Shake jitters the local position on x and y with Perlin noise for duration seconds, then
 * restores it; calling Shake while shaking first stops the running coroutine and restores the
 * position.
 */
using System.Collections;
using UnityEngine;

public class TransformShake : MonoBehaviour
{
	[SerializeField]
	private float duration = 0.05f;
	[SerializeField]
	private float frequency = 8f;
	[SerializeField]
	private float amplitude = 0.15f;

	private Transform mTransform;
	private Vector3 startPosition;
	private bool isShaking = false;

	private void Awake()
	{
		this.mTransform = GetComponent<Transform>();
	}

	public void Shake()
	{
		Reset();
		StartCoroutine(ShakeCor());
	}

	IEnumerator ShakeCor()
	{
		float startTime = Time.time;
		startPosition = mTransform.localPosition;
		isShaking = true;

		while (Time.time - startTime < this.duration)
		{
			float time = this.frequency * Time.time;
			// With amplitude 0.15 this is 0.3, so noise centred near zero gives offsets of roughly
			// ±0.15.
			Vector3 magnitude = 2 * this.amplitude * new Vector3(1, 1, 0);

			float perlinX = Mathf.PerlinNoise(time, time) - 0.5f;
			// The 0.5 shift samples a different noise point so x and y move independently.
			float perlinY = Mathf.PerlinNoise(time + 0.5f, time + 0.5f) - 0.5f;

			this.mTransform.localPosition = this.startPosition + Vector3.Scale(new Vector3(perlinX, perlinY, 0f), magnitude);
			yield return 0;
		}
		mTransform.localPosition = startPosition;
		isShaking = false;
	}

	void Reset()
	{
		if (isShaking)
		{
			StopAllCoroutines();
			mTransform.localPosition = startPosition;

		}
	}
}
