using UnityEngine;

/// <summary>
/// Pooled bubble that is placed and shown by Bulb and hidden by EndAnimation.
/// </summary>
public class BubbleController : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}

	public void Bulb(float x, float y)
	{
		Vector3 pos = transform.position;
		// The z position is forced to 0.
		pos.Set(x, y, 0);
		transform.position = pos;

		gameObject.SetActive(true);
	}

	public void EndAnimation()
	{
		gameObject.SetActive(false);
	}
}
