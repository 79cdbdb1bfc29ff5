/*
 * Turns presses of the primary mouse button into at most one movement command per release: a
 * short, nearly still press gives Stop, and a longer, quick swipe gives the direction of its
 * dominant axis. MouseTouched advances the press state each frame, and Update judges the gesture
 * only on the frame the state becomes Ended. commandReceived is true for that frame alone, while
 * lastCommand keeps its value. An optional filter, set from strings, lets only two commands
 * through.
 */
using UnityEngine;

/// <summary>
/// Class that recognizes simple finger gestures per frame:
/// TAP(Single TAP to screen), FLICK(finger moves long distance for small time)
/// </summary>
public class TouchGesturesReceiver : MonoBehaviour {
	
	public enum TouchState {None, Began, Moving, Ended};
	
	
	float maxTapTime = 0.15f;
	float maxFlickTime = 0.5f;
	
	//maxDeltaSqrMouse is tested on S3 DPI so it should be changed in what corresponds desired DPI
	float mult_mouse = 34.0f;
	float maxDeltaSqr_mouse = 10.0f;
	float dpi_current;
	float dpi_initial = 240.0f;
	
	
	Vector2 touchStartPosition = Vector2.zero;
	Vector2 touchPosition = Vector2.zero;
	Vector2 touchDeltaPosition = Vector2.zero;
	float maxDeltaSqr;
	
	public bool filtered = false;
	public PlayerController.MovingCommand allowed1;
	public PlayerController.MovingCommand allowed2;
	public bool commandReceived;
	public PlayerController.MovingCommand lastCommand;
	float touchDeltaTime;

	public TouchState touchState = TouchState.None;
	
	// Use this for initialization
	void Start () 
	{
		//On Android, Screen.dpi returns 0 as we have to recieve the info through Java part
		//So, we do it
		if (Application.platform == RuntimePlatform.Android)
		{
			dpi_current = DisplayMetricsAndroid.DensityDPI;
		}
		else
		{
			dpi_current = Screen.dpi;
			// A zero dpi report falls back to the 240 dpi reference, leaving the threshold at 340.
			if (dpi_current == 0)
			{
				dpi_current = dpi_initial;
			}
		}
		
		commandReceived = false;
		lastCommand = PlayerController.MovingCommand.None;
		
		// The squared-distance limit is 34 * 10 = 340 square pixels at 240 dpi and scales linearly
		// with dpi, e.g. 680 (about 26 px) at 480 dpi.
		maxDeltaSqr = mult_mouse * maxDeltaSqr_mouse;
		maxDeltaSqr = maxDeltaSqr * (dpi_current / dpi_initial);
	}
	
	void Update ()
	{
		commandReceived = false;
		if (MouseTouched())
		{
			if (touchState == TouchState.Ended)
			{
				// A release that moved less than the threshold counts as a tap only if held at
				// most 0.15 s, and a longer move counts as a flick only within 0.5 s; anything
				// else yields no command.
				if (touchDeltaPosition.sqrMagnitude < maxDeltaSqr)
				{
					if (touchDeltaTime <= maxTapTime)
					{
						commandReceived = true;
						lastCommand = PlayerController.MovingCommand.Stop;
					}
				}
				else 
				{
					if (touchDeltaTime <= maxFlickTime)
					{
						commandReceived = true;
						recognize(touchDeltaPosition);
					}
				}
				// A command outside the filter is discarded here, after it has been recognised.
				if (commandReceived & filtered)
				{
					checkFilter();
				}
			}
		}
	}
	
	/// <summary>
	/// Sets the filter. Only the two given commands are accepted while it is set.
	/// </summary>
	/// <param name='command1'>
	/// Command1.
	/// </param>
	/// <param name='command2'>
	/// Command2.
	/// </param>
	public void setFilter (string command1, string command2)
	{
		filtered = true;
		setFromString(ref allowed1, command1);
		setFromString(ref allowed2, command2);
	}
	
	void setFromString(ref PlayerController.MovingCommand toSet, string input)
	{
		if ( input.Equals( "UP"))
		{
			toSet = PlayerController.MovingCommand.Up;
		} else if (input.Equals("DOWN"))
		{
			toSet = PlayerController.MovingCommand.Down;
		} else if (input.Equals("LEFT"))
		{
			toSet = PlayerController.MovingCommand.Left;
		} else if (input.Equals("RIGHT"))
		{
			toSet = PlayerController.MovingCommand.Right;
		} else if (input.Equals("STOP"))
		{
			toSet = PlayerController.MovingCommand.Stop;
		} else
		{
			// Matching is exact and case-sensitive; any other string, the empty one included, maps
			// to None.
			toSet = PlayerController.MovingCommand.None;
		}
	}
	
	public void dismissFilter()
	{
		filtered = false;
	}
	
	void checkFilter()
	{
		if (lastCommand != allowed1 && lastCommand != allowed2)
		{
			// Rejection also clears lastCommand, so a reader sees None rather than the blocked
			// command.
			commandReceived = false;
			lastCommand = PlayerController.MovingCommand.None;
		}
	}
	
	bool recognize (Vector2 flickNormalized)
	{
        float XVectorLength = Mathf.Abs(flickNormalized.x);
        float YVectorLength = Mathf.Abs(flickNormalized.y);

        // Ties between the axes go vertical; screen y grows upward, so a positive y is Up.
        if (YVectorLength >= XVectorLength)
        {
            if (flickNormalized.y > 0.0f)
            {
				lastCommand = PlayerController.MovingCommand.Up; 
            }
            else
            {
				lastCommand = PlayerController.MovingCommand.Down;
            }
        }
        else
        {
            if (flickNormalized.x > 0)
            {
				lastCommand = PlayerController.MovingCommand.Right;
            }
            else
            {
				lastCommand = PlayerController.MovingCommand.Left;
            }
        }
		return true;
	}
	
	bool MouseTouched()
	{
		bool toRet = Input.GetMouseButton(0);
		if (toRet)
		{
			// A press after None or Ended starts a new gesture, and the starting frame's deltaTime
			// is not counted.
			if (touchState == TouchState.None ||  touchState == TouchState.Ended)
			{
				touchState = TouchState.Began;
				touchStartPosition.Set(Input.mousePosition.x, Input.mousePosition.y);
				touchDeltaTime = 0;
			}
			else
			{
				touchState = TouchState.Moving;
				touchPosition.Set(Input.mousePosition.x, Input.mousePosition.y);
				touchDeltaPosition = touchPosition - touchStartPosition;
				touchDeltaTime += Time.deltaTime;
			}
		}

		else if (touchState == TouchState.Began || touchState == TouchState.Moving)
		{
			// The first frame without the button still returns true, with state Ended, so Update
			// can judge the gesture; the next such frame resets everything to None.
			touchState = TouchState.Ended;
			touchPosition.Set(Input.mousePosition.x, Input.mousePosition.y);
			touchDeltaPosition = touchPosition - touchStartPosition;
			toRet = true;
			touchDeltaTime += Time.deltaTime;
		}
		
		else if (touchState == TouchState.Ended)
		{
			touchState = TouchState.None;
			toRet = false;
			touchStartPosition.Set(0, 0);
			touchPosition.Set(0, 0);
			touchDeltaPosition.Set(0, 0);
			touchDeltaTime = 0;
		}
		return toRet;
	}
	
	bool Touched()
	{
		bool toRet = Input.touchCount > 0;
		if (toRet)
		{
			// Follows only the first touch, taking the state straight from its phase; no press
			// time is measured here.
			Touch t = Input.GetTouch(0);
			if (t.phase == TouchPhase.Began)
			{
				touchState = TouchState.Began;
				touchStartPosition.Set(t.position.x, t.position.y);
			}
			else if (t.phase == TouchPhase.Moved ||  t.phase == TouchPhase.Stationary)
			{
				touchState = TouchState.Moving;
				touchPosition.Set(t.position.x, t.position.y);
				touchDeltaPosition = touchPosition - touchStartPosition;
			}
			else if (t.phase == TouchPhase.Ended ||  t.phase == TouchPhase.Canceled)
			{
				touchState = TouchState.Ended;
				touchPosition.Set(Input.mousePosition.x, Input.mousePosition.y);
				touchDeltaPosition = touchPosition - touchStartPosition;
			}
		}
		else
		{
			touchState = TouchState.None;
			touchStartPosition.Set(0, 0);
			touchPosition.Set(0, 0);
			touchDeltaPosition.Set(0, 0);
		}
		return toRet;
	}
}
