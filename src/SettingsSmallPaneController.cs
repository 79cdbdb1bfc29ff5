/*
 * Slides a pane down under its parent button and back up, with the button toggling between the
 * two. Start hands show to the button. Each start method swaps the button's action for the
 * opposite one, sets the matching flag and resets the timer, and FixedUpdate advances the active
 * slide until 0.3 seconds have passed. The shown position is 2 units below the button and the
 * hidden one 4 units above it; hiding deactivates the pane at the end.
 */
using UnityEngine;

public class SettingsSmallPaneController : MonoBehaviour {

    public SimpleTouchableButton parentButton;
    public SimpleTouchableButton.ActionDelegate action;

    Vector3 positionToShow;
    Vector3 positionToHide;

    bool showStepActive;
    bool hideStepActive;

    /// <summary>
    /// Seconds elapsed in the current slide, reset to zero by each start method.
    /// </summary>
    public float tweenTime;

	// Use this for initialization
	void Start() {
        action = show;
        parentButton.action = action;

        positionToShow = new Vector3(parentButton.transform.position.x, parentButton.transform.position.y - 2.0f, transform.position.z);
        positionToHide = new Vector3(parentButton.transform.position.x, parentButton.transform.position.y + 4.0f, transform.position.z);
    }
	
	void FixedUpdate() {
        if (showStepActive)
        {
            showTweenStep();
        } else if (hideStepActive)
        {
            hideTweenStep();
        }
    }

    public void show()
    {
        startShowTween();
    }

    public void dismiss()
    {
        startHideTween();
    }

    void startShowTween()
    {
        showStepActive = true;
        hideStepActive = false;
        gameObject.SetActive(true);

        // The pane jumps to the hidden spot first, so the slide always starts from the same place
        // even if a hide was still running.
        Vector3 position = transform.position;
        position.x = positionToHide.x;
        position.y = positionToHide.y;
        transform.position = position;

        tweenTime = 0.0f;

        action = dismiss;
        parentButton.action = action;
    }

    void startHideTween()
    {
        showStepActive = false;
        hideStepActive = true;
        Vector3 position = transform.position;
        position.x = positionToShow.x;
        position.y = positionToShow.y;
        transform.position = position;
        tweenTime = 0.0f;

        action = show;
        parentButton.action = action;
    }

    public void showTweenStep()
    {
        Vector3 position = transform.position;
        tweenTime += Time.fixedDeltaTime;
        if (tweenTime < 0.3f)
        {
            // Moves linearly from the hidden y to the shown y over 0.3 s; at 0.15 s the pane is
            // halfway.
            position.y = TweenFunctions.linear(tweenTime, positionToHide.y, positionToShow.y - positionToHide.y, 0.3f);
            transform.position = position;
        }
        else
        {
            // Snapping to the exact end keeps the pane from stopping a fraction short.
            position.y = positionToShow.y;
            transform.position = position;

            showStepActive = false;
        }
    }

    public void hideTweenStep()
    {
        Vector3 position = transform.position;

        tweenTime += Time.fixedDeltaTime;
        if (tweenTime < 0.3f)
        {
            position.y = TweenFunctions.linear(tweenTime, positionToShow.y, positionToHide.y - positionToShow.y, 0.3f);
            transform.position = position;
        }
        else
        {
            position.y = positionToHide.y;
            transform.position = position;

            hideStepActive = false;

            // Deactivating the object also stops FixedUpdate; startShowTween reactivates it.
            gameObject.SetActive(false);
        }
    }

}
