using UnityEngine;

/// <summary>
/// A switch: a release over its collider flips it, shows its child "On" or "Off" and hands the
/// new state to jobDelegate. The first state comes from startDelegate.
/// </summary>
public class OnOffButtonController : MonoBehaviour
{
	public delegate void doJob(bool on);
	public delegate bool startJob();

	public doJob jobDelegate;
	public startJob startDelegate;

	bool on;
	bool started;
	Camera mainCamera;
	BoxCollider2D thisCollider;

	void Start ()
	{
		mainCamera = GameObject.Find("Main Camera").camera;
		thisCollider = GetComponent<BoxCollider2D>();
	}

	void Update ()
	{
		// The delegates are set in another script's Start, so the first state is read here.
		if (!started)
		{
			started = true;
			setOn(startDelegate());
		}
		if (Input.GetMouseButtonUp(0) && thisCollider.OverlapPoint(mainCamera.ScreenToWorldPoint(Input.mousePosition)))
		{
			setOn(!on);
			jobDelegate(on);
		}
	}

	void setOn (bool value)
	{
		on = value;
		transform.FindChild("On").gameObject.SetActive(on);
		transform.FindChild("Off").gameObject.SetActive(!on);
	}
}
