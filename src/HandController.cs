using UnityEngine;

/// <summary>
/// The lesson's hand: fades in at a point, slides by a swipe, presses for a tap, fades out.
/// </summary>
public class HandController : MonoBehaviour
{
	public float fadeTime = 0.3f;
	public float swipeTime = 0.6f;
	public float tapTime = 0.4f;

	Vector3 hiddenPosition;
	Vector3 initialScale;
	float opacity;
	float fadeFrom;
	float fadeTo;
	float fadeCounter = -1f;
	Vector3 swipeFrom;
	Vector3 swipeBy;
	float swipeCounter = -1f;
	float tapCounter = -1f;

	public void init()
	{
		hiddenPosition = transform.position;
		initialScale = transform.localScale;
		dismiss();
	}

	public void appear(Vector2 at)
	{
		dismiss();
		transform.position = new Vector3(at.x, at.y, hiddenPosition.z);
		fade(1);
	}

	/// <summary>
	/// The swipe is a move by the given vector from where the hand stands.
	/// </summary>
	public void swipe(Vector2 by)
	{
		swipeFrom = transform.position;
		swipeBy = new Vector3(by.x, by.y, 0);
		swipeCounter = 0;
	}

	public void tap()
	{
		tapCounter = 0;
	}

	public void disappear()
	{
		fade(0);
	}

	/// <summary>
	/// Hides the hand at once, stopping whatever it was doing.
	/// </summary>
	public void dismiss()
	{
		fadeCounter = swipeCounter = tapCounter = -1f;
		transform.position = hiddenPosition;
		transform.localScale = initialScale;
		setOpacity(0);
	}

	void fade(float to)
	{
		fadeFrom = opacity;
		fadeTo = to;
		fadeCounter = 0;
	}

	void Update ()
	{
		if (fadeCounter >= 0)
		{
			fadeCounter += Time.deltaTime;
			if (fadeCounter < fadeTime)
			{
				setOpacity(TweenFunctions.linear(fadeCounter, fadeFrom, fadeTo - fadeFrom, fadeTime));
			}
			else if (fadeTo == 0)
			{
				dismiss();
			}
			else
			{
				setOpacity(1);
				fadeCounter = -1f;
			}
		}
		if (swipeCounter >= 0)
		{
			swipeCounter = Mathf.Min(swipeCounter + Time.deltaTime, swipeTime);
			transform.position = swipeFrom + swipeBy * TweenFunctions.inOutQuintic(swipeCounter, 0, 1, swipeTime);
			if (swipeCounter >= swipeTime)
			{
				swipeCounter = -1f;
			}
		}
		if (tapCounter >= 0)
		{
			tapCounter = Mathf.Min(tapCounter + Time.deltaTime, tapTime);
			// Pressed down to 80% at half time, back to full size at the end.
			transform.localScale = initialScale * (0.8f + 0.2f * Mathf.Abs(2 * tapCounter / tapTime - 1));
			if (tapCounter >= tapTime)
			{
				tapCounter = -1f;
			}
		}
	}

	void setOpacity(float value)
	{
		opacity = value;
		Color color = renderer.material.color;
		color.a = value;
		renderer.material.color = color;
	}
}
