/*
 * Shows a pooled bubble: Bulb places it, restarts its clock and activates it, and Update hides it
 * once timeToLive seconds have passed.
 */
using UnityEngine;

public class BubbleController : MonoBehaviour {

	void Start () {
	
	}

	// Stands for the bubble's animation, whose end hid it.
	public float timeToLive = 2f;
	float time;

	void Update () {
		time += Time.deltaTime;
		if (time >= timeToLive) {
			EndAnimation();
		}
	}

	public void Bulb(float x, float y)
	{
		Vector3 pos = transform.position;
		pos.Set(x, y, 0);
		transform.position = pos;
		time = 0;
		gameObject.SetActive(true);
	}

	public void EndAnimation()
	{
		gameObject.SetActive(false);
	}
}
