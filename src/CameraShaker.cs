/*
 * Shakes a camera around the position it had at Start. The offset fades linearly to zero as shake
 * counts down by elapsed time.
 */
using UnityEngine;

public class CameraShaker : MonoBehaviour
{
	public Camera _Camera; 
	float shake, shakeAmount = 0.6f, decreaseFactor = 1, startShakeValue;
	Vector3 initialPosition, shakeX,shakeY;
	float shakePeriodX,shakePeriodY;

	void Start()
	{
		initialPosition = _Camera.transform.position;
	}

	void Update()
	{
		if (shake > 0)
		{
			_Camera.transform.position = initialPosition + shakeX*(shake/startShakeValue*shakeAmount*getShakeAmount(shakePeriodX, shake)) 
				+ shakeY*(shake/startShakeValue*shakeAmount*getShakeAmount(shakePeriodY,shake));
			shake -= Time.deltaTime * decreaseFactor;
		}
		else
		{
			shake = 0f;
			_Camera.transform.position = initialPosition;
		}
	}
	
	float getShakeAmount(float shakePeriod, float currentShake)
	{
		// Phase is elapsed shake time over the period; for example, a period of 0.1 with 0.05
		// elapsed gives sin(π)=0.
		return Mathf.Sin(2*Mathf.PI*(startShakeValue - currentShake)/shakePeriod);
	}
	
	public void startShake(float newShake)
	{
		shake = newShake;
		startShakeValue = shake;
		shakeX.Set(0f, 0.3f, 0f);
		shakePeriodX = 0.1f;
		shakeY.Set(-0.9f, 0f, 0f);
		shakePeriodY = 0.25f;
	}

}
