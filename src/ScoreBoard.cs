/*
 * Shows the top-score list as a column of line objects that the player drags vertically.
 * initialize, called by RemoteController, creates one PlayerScoreInfo and one prefab line per
 * RemoteData.data_length entry, spaced lineDeltaY apart going down, and copies the scores in. Once
 * available is set, FixedUpdate turns mouse drags that began in the scroll area into vertical
 * moves clamped between minY and maxY. After each move it tells every line how much of it to hide.
 */
using UnityEngine;

public class ScoreBoard : MonoBehaviour 
{
    public enum TouchState
    {
        None,
        Began,
        Moving,
        Ended
    }
    public RemoteController parent;
    public bool available = false;
	public Transform linePrefab;
	public PlayerScoreInfo[] infoLines = null;
	public ScoreLineController[] lineControllers = null;

    public Camera mainCamera;

    private float startY;
    private int hideIndex = 0;
    private float hideFraction = 0f;
	private float minY;
    private float maxY;
	private Font font = null;
	
	public Vector3 convertedPosition;

    public TouchState touchState = TouchState.None;
    private Vector2 touchPosition = Vector2.zero;
    private Vector2 touchPrevPosition = Vector2.zero;
    private bool scroll = false;

    private float lineDeltaY = 1.5f; 
	
	public Font getFont()
	{
		return font;
	}
	
	void Start()
	{ 
	}

    public void initialize(RemoteController remCtrl)
	{ 
        this.parent = remCtrl;
		minY = this.transform.localPosition.y;
        // The scroll range is data_length minus five line spacings: with 20 lines and a spacing of
        // 1.5, maxY is 22.5 above minY.
        maxY = this.transform.localPosition.y + lineDeltaY * RemoteData.data_length - lineDeltaY * 5f;
        startY = this.transform.localPosition.y;
		font = null;
		infoLines = new PlayerScoreInfo[RemoteData.data_length];
		lineControllers = new ScoreLineController[RemoteData.data_length];
		for(int i = 0; i < RemoteData.data_length; i++)
		{ 
			infoLines[i] = new PlayerScoreInfo();
		}

        // The copy needs infoLines allocated, and it has to come before the line objects are
        // created, because instantiatelineObjects pushes each entry to its controller.
        parent.TransferInfoLines();

		instantiatelineObjects();
	}
	
	void FixedUpdate()
	{
        if (!available)
        {
            return;
        }
        if (MouseTouched())
        {
            if (scroll)
            {
                // Moves the board by the world-space drag distance since the last step, so the
                // content follows the pointer one to one.
                float deltaY = (touchPosition.y - touchPrevPosition.y);
                if (deltaY != 0)
                {
                    Vector3 newPos = this.transform.localPosition;
                    float newPosY = newPos.y + deltaY;
                    if (newPosY > maxY)
                    {
                        newPosY = maxY;
                    }
                    if (newPosY < minY)
                    {
                        newPosY = minY;
                    }
                    newPos.Set(newPos.x, newPosY, newPos.z);
                    this.transform.localPosition = newPos;
                    hideLinesIsNeeded();
                }
            }
            // Updated even when not scrolling, so each step measures from the latest position.
            touchPrevPosition.Set(touchPosition.x, touchPosition.y);
        }
	}

    private void hideLinesIsNeeded()
    {
        hideIndex = Mathf.RoundToInt( (this.transform.localPosition.y - (startY + lineDeltaY * 0.5f)) / lineDeltaY );
        hideFraction = ( (this.transform.localPosition.y - hideIndex * lineDeltaY) - startY) / lineDeltaY;
        if (hideIndex < 0)
        {
            for (int i = 0; i < RemoteData.data_length; i++)
            {
                hideLine(i, 0f);
            }
        }
        else if(hideIndex >= RemoteData.data_length)
        {
            for (int i = 0; i < RemoteData.data_length; i++)
            {
                hideLine(i, 1f);
            }
        }
        else
        {
            for (int i = 0; i < hideIndex; i++)
            {
                hideLine(i, 1f);
            }
            hideLine(hideIndex, hideFraction);
            for (int i = hideIndex + 1; i < RemoteData.data_length; i++)
            {
                hideLine(i, 0f);
            }
        }
    }

    /// <summary>
    /// Goes through infoLines rather than lineControllers; both hold the same controllers.
    /// </summary>
    private void hideLine(int hideIndex, float hideFraction)
    {
        ScoreLineController cont = infoLines[hideIndex].controller;
        cont.setHideFraction(hideFraction);
    }

	/// <summary>
	/// Tracks the left mouse button as a small touch state machine. It returns true while the
	/// button is held and for one more call after release, so FixedUpdate records the release
	/// position; the call after that resets the state to None and returns false.
	/// </summary>
	private bool MouseTouched()
	{
		bool res = Input.GetMouseButton(0);
		convertedPosition = mainCamera.ScreenToWorldPoint(Input.mousePosition);
        if (res)
        {
            if (touchState == TouchState.None || touchState == TouchState.Ended)
            {
                touchState = TouchState.Began;
                touchPosition.Set(convertedPosition.x, convertedPosition.y);
                touchPrevPosition.Set(convertedPosition.x, convertedPosition.y);
                // Scrolling is armed only when the press starts inside the area; a drag that
                // starts outside never moves the board.
                if (isInScrollArea(convertedPosition))
                {
                    scroll = true;
                }
            }
            else
            {
                touchState = TouchState.Moving;
                touchPosition.Set(convertedPosition.x, convertedPosition.y);
            }
        }
        else
        {
            if (touchState == TouchState.Began || touchState == TouchState.Moving)
            {
                touchState = TouchState.Ended;
                touchPosition.Set(convertedPosition.x, convertedPosition.y);
                res = true;
                scroll = false;
            }
            else if (touchState == TouchState.Ended)
            {
                touchState = TouchState.None;
                res = false;
                scroll = false;
                touchPosition.Set(0f, 0f);
                touchPrevPosition.Set(0f, 0f);
            }
        }
        return res;
	}

    private bool isInScrollArea(Vector2 pos)
    {
        // World-space bounds with x limited on both sides and y only from above.
        return (pos.x > ((-1.5f) - 0f)) && (pos.x < (7.5f) + 0f) && pos.y < 3.50f + 0f;
    }

	private void instantiatelineObjects()
	{ 
		for(int i = 0; i < RemoteData.data_length; i++)
		{
			Transform infoLine = Instantiate(linePrefab) as Transform;
			infoLine.name = "Line " + (i + 1);
			infoLine.parent = this.transform;
			PlayerScoreInfo current = infoLines[i];
			current.controller = infoLine.GetComponent<ScoreLineController>();
			current.updateController();
			// The font of the first line's controller is kept for getFont.
			if(font == null)
			{ 
				font = current.controller.getFont();
			}
			lineControllers[i] = current.controller;
			Vector3 newPos = infoLine.localPosition;
			newPos.Set(0, -1 * lineDeltaY * i, 0);
			infoLine.localPosition = newPos;
		}
	}
	
	/// <summary>
	/// Pushes each entry's current values to its line controller; RemoteController calls this after
	/// TransferInfoLines.
	/// </summary>
	public void updatelines()
	{ 
		for(int i = 0; i < RemoteData.data_length; i++)
		{ 
			PlayerScoreInfo line = infoLines[i];
			line.updateController();
		}
	}
}
