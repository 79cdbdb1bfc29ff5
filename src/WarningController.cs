/*
 * Slides a warning panel on and off screen and locks two other buttons while it is shown. Start
 * takes the current position as hidden and x=0, y=0 with the same z as shown. show and dismiss
 * start a tween and set the buttons' flags, and FixedUpdate advances whichever tween is active,
 * the show tween first.
 */
using UnityEngine;

public class WarningController : MonoBehaviour {

	public DropButtonController dropButton;
	public SimpleTouchableButton settingsButton;

	private Vector3 positionToShow;
	private Vector3 positionToHide;
	private bool showStepActive;
	private bool hideStepActive;
	public float tweenTime;

	void Start () {
		
		positionToShow = new Vector3(0f, 0f, transform.position.z);
		positionToHide = transform.position;
	}
	
	void FixedUpdate () {
		if (showStepActive) { showTweenStep(); }
		else
		if (hideStepActive) { hideTweenStep(); }
	}

	public void show()
	{
		startShowTween();
		dropButton.blocked = true;
		settingsButton.locked = true;
	}
	
	public void dismiss()
	{
		startHideTween();
		dropButton.blocked = false;
		settingsButton.locked = false;
	}

	private void startShowTween()
	{
		showStepActive = true;
		hideStepActive = false;
		gameObject.SetActive(true);
		Vector3 tempPosition = gameObject.transform.position;
		// Showing always restarts from the hidden position, so showing again during a hide jumps
		// back.
		tempPosition.Set(positionToHide.x, positionToHide.y, positionToHide.z);
		gameObject.transform.position = tempPosition;
		tweenTime = 0f;
	}

	private void startHideTween()
	{
		showStepActive = false;
		hideStepActive = true;
		Vector3 tempPosition = gameObject.transform.position;
		// Hiding starts from the shown y wherever the show tween had reached.
		tempPosition.y = positionToShow.y;
		gameObject.transform.position = tempPosition;
		tweenTime = 0f;
	}

	public void showTweenStep()
	{
		Vector3 tempPosition = gameObject.transform.position;
		tweenTime += Time.fixedDeltaTime;
		if (tweenTime<0.2f)
		{
			// Showing runs 0.2 s linearly from the hidden y to 2 units above the shown y, then 0.6
			// s elastic down those 2 units. Between 0.8 and 1.0 s nothing moves the panel, and at
			// 1.0 s it snaps to the shown y and stops.
			tempPosition.y = TweenFunctions.linear(tweenTime, positionToHide.y, positionToShow.y + 2f - positionToHide.y, 0.2f);
			gameObject.transform.position = tempPosition;
		}
		else
		if (tweenTime<0.8f)
		{
			tempPosition.y = TweenFunctions.elastic(tweenTime - 0.2f, positionToShow.y + 2f, -2f, 0.6f);
			gameObject.transform.position = tempPosition;
		}
		else
		if (tweenTime>=1.0f)
		{
			tempPosition.y = positionToShow.y;
			gameObject.transform.position = tempPosition;
			showStepActive = false;
		}
	}

	public void hideTweenStep()
	{
		Vector3 tempPosition = gameObject.transform.position;
		tweenTime += Time.fixedDeltaTime;
		if (tweenTime<0.3f)
		{
			// The panel moves back to the hidden y linearly over 0.3 s and is then deactivated.
			tempPosition.y = TweenFunctions.linear(tweenTime, positionToShow.y, positionToHide.y - positionToShow.y, 0.3f);
			gameObject.transform.position = tempPosition;
		}
		else
		{
			tempPosition.y = positionToHide.y;
			gameObject.transform.position = tempPosition;
			hideStepActive = false; 
			gameObject.SetActive(false);
		}
	}
}
