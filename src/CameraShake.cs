using UnityEngine;

/// <summary>
/// Shakes its object while enabled and shake is above 0; shake counts down in seconds. Once it
/// runs out, or the component is disabled, the object rests at the position it had when enabled.
/// </summary>
public class CameraShake : MonoBehaviour
{
	public float shake = 0f;
	public float shakeAmount = 0.7f;
	public float decreaseFactor = 1.0f;

	private Vector3 originalPos;

	void OnEnable()
	{
		originalPos = transform.localPosition;
	}

	void OnDisable()
	{
		shake = 0f;
		transform.localPosition = originalPos;
	}

	void Update()
	{
		if (shake > 0)
		{
			transform.localPosition = originalPos + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0) * shakeAmount;

			shake -= Time.deltaTime * decreaseFactor;
		}
		else
		{
			shake = 0f;
			transform.localPosition = originalPos;
		}
	}
}
