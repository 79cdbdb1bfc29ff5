using UnityEngine;

/// <summary>
/// The lesson's two-line message; its background fades along with it up to bgMaxOpacity.
/// </summary>
public class MessageController : MonoBehaviour
{
	public Transform background;
	public float bgMaxOpacity;
	public float fadeTime = 0.3f;

	TextMesh line1;
	TextMesh line2;
	Vector3 hiddenPosition;
	float opacity;
	float fadeFrom;
	float fadeTo;
	float fadeCounter = -1f;

	public void init()
	{
		line1 = transform.FindChild("Line1").GetComponent<TextMesh>();
		line2 = transform.FindChild("Line2").GetComponent<TextMesh>();
		hiddenPosition = transform.position;
		setOpacity(0);
	}

	public void showMessage(Vector2 at, string text1, string text2)
	{
		transform.position = new Vector3(at.x, at.y, hiddenPosition.z);
		line1.text = text1;
		line2.text = text2;
		fade(1);
	}

	public void dismissMessage()
	{
		fade(0);
	}

	void fade(float to)
	{
		fadeFrom = opacity;
		fadeTo = to;
		fadeCounter = 0;
	}

	void Update ()
	{
		if (fadeCounter < 0)
		{
			return;
		}
		fadeCounter += Time.deltaTime;
		if (fadeCounter < fadeTime)
		{
			setOpacity(TweenFunctions.linear(fadeCounter, fadeFrom, fadeTo - fadeFrom, fadeTime));
			return;
		}
		setOpacity(fadeTo);
		fadeCounter = -1f;
		if (fadeTo == 0)
		{
			transform.position = hiddenPosition;
		}
	}

	void setOpacity(float value)
	{
		opacity = value;
		setAlpha(line1.renderer, value);
		setAlpha(line2.renderer, value);
		setAlpha(background.renderer, value * bgMaxOpacity);
	}

	void setAlpha(Renderer rend, float alpha)
	{
		Color color = rend.material.color;
		color.a = alpha;
		rend.material.color = color;
	}
}
