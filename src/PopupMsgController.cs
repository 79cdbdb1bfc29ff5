/*
 * Floating text popup: Show places it, sets the message at full opacity and activates it. Each
 * frame it then rises at upSpeed, and after timeToLive it deactivates itself.
 */
using UnityEngine;

public class PopupMsgController : MonoBehaviour {

	// Use this for initialization
	float time;
	public float timeToLive;
	public float upSpeed;
	public TextMesh line;
	
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		time += Time.deltaTime;
		if (time >= timeToLive)
		{
			EndPopup();
		}
		else
		{
			// Fading starts halfway through the lifetime, e.g. after 1 s for a timeToLive of 2.
			if (time >= timeToLive * 0.5f)
			{
				SetOpacity(TweenFunctions.linear(time - (timeToLive * 0.5f),1, -1, timeToLive * 0.5f ));
			}
			Vector3 point = transform.position;
			point.y += upSpeed * Time.deltaTime;
			transform.position = point;
		}	
	}
	
	void SetOpacity(float opacity)
	{
		Color lineColor = line.renderer.material.color;
		lineColor.a = opacity;
		line.renderer.material.color = lineColor;
	}
	
	public void Show ( string message, float x, float y)
	{
		Vector3 point = transform.position;
		point.Set(x, y, transform.position.z);
		transform.position = point;
		line.text = message;
		// time restarts so that a reused popup gets its full lifetime.
		time = 0;
		SetOpacity(1);
		gameObject.SetActive(true);
	}
	public void EndPopup ( )
	{
		time = 0;
		gameObject.SetActive(false);
	}
}
