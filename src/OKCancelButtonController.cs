/*
 * Handles an OK or Cancel button on a warning panel, read by mouse or by the first touch as set in
 * inputSource. Start picks the matching update method once. Each frame that method tests the
 * pointer against the collider in world space and grows the button 10 % while it is pressed over
 * it. On release over the button it runs doJob, which for OK asks the totals to drop their data,
 * then dismisses the parent panel.
 */
using UnityEngine;

public class OKCancelButtonController : MonoBehaviour {

	public enum OKCancelType
	{
		OK,
		Cancel
	}

	public enum InputSource
	{
		FromMouse,
		FromTouch
	}

	public WarningController parent;
	public TotalsController totals;

	public OKCancelType type;
	public InputSource inputSource = InputSource.FromTouch;

	private bool large;

	private delegate void UpdateDelegate();
	private Vector3 initialScale;
	private BoxCollider2D thisCollider;
	private Vector3 convertedPosition;
	private Camera mainCamera;
	private UpdateDelegate generalUpdate;

	void Start () {
		// The parent is looked up from the transform's parent, replacing any value set in the
		// inspector.
		parent = transform.parent.gameObject.GetComponent<WarningController>();
		mainCamera = GameObject.Find("Main Camera").camera;
		thisCollider = GetComponent<BoxCollider2D>();
		large = false;
		if (inputSource == InputSource.FromMouse)
		{
			generalUpdate = mouseUpdate;
		}
		else
		{
			generalUpdate = touchUpdate;
		}
	}
	
	void Update () {
		generalUpdate();
	}

	private void mouseUpdate()
	{
		convertedPosition = mainCamera.ScreenToWorldPoint(Input.mousePosition);
		if (thisCollider.OverlapPoint(convertedPosition))
		{
			if (Input.GetMouseButton(0)) // button isn't up AND pressed
			{
				enlarge();
			}
			if (Input.GetMouseButtonUp(0)) // button is up AND pressed
			{
				shrink();
				doJob();
			}
		}
		else
		{
			// Moving off the button removes the pressed look without acting.
			shrink();
		}
	}

	private void doJob()
	{
		switch (type)
		{
		case OKCancelType.OK : totals.drop(); break;
		case OKCancelType.Cancel : break;
		}
		parent.dismiss();
	}

	private void touchUpdate()
	{

		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			convertedPosition = mainCamera.ScreenToWorldPoint(touch.position);
			if (thisCollider.OverlapPoint(convertedPosition)) {
				// Any touch phase other than Ended or Canceled counts as held; a Canceled touch
				// over the button only shrinks it.
				if ((touch.phase != TouchPhase.Ended)&&(touch.phase != TouchPhase.Canceled))
				{
					enlarge();
					return;
				}
				else
				{
					if (touch.phase == TouchPhase.Ended)
					{
						shrink();
						doJob();
						return;
					}
				}
			}
		}
		shrink();
	}

	private void enlarge()
	{
		// The large flag stops repeated presses from compounding the scale, and the pre-press
		// scale is kept for shrink.
		if (large) {return;}
		initialScale = transform.localScale;
		Vector3 tempScale = transform.localScale;
		tempScale *= 1.1f;
		transform.localScale = tempScale;
		large = true;
	}

	private void shrink()
	{
		if (!large) {return;}
		transform.localScale = initialScale;
		large = false;
	}
}
