/*
 * Lets the player drag a horizontal row of level pages and snaps it to a page on release. Update
 * reads the mouse through a small state machine and moves the blocks with the pointer once a drag
 * passes a threshold. On release it picks the target page, and FixedUpdate tweens there over 0.4
 * seconds. levelsTouchable, touchState and convertedPosition are public so level buttons can read
 * the same input and ignore taps during a swipe.
 */
using UnityEngine;

public class BlockSwiper : MonoBehaviour
{
	public enum TouchState { None, Began, Moving, Ended }
	public TouchState touchState;
	
	float scrollTime = 0f;
	bool scroll = false;
	Vector3 fromPosition;
	Vector3 targetPosition;
	Camera mainCamera;
	
	public Vector3 convertedPosition;
	float swipeStartTime = 0f;
	public GameObject blocks;
	public int currentBlock;
	public int blockCount = 6;
	/// <summary>
	/// World width of one page; page n sits at x = -n * 18.
	/// </summary>
	float blockWidth = 18f;
	float dpi;
	float minDeltaSqr;
	float prevXDelta;
	public float xDelta;
	Vector2 touchStartPosition = Vector2.zero;
	Vector2 touchPosition = Vector2.zero;
	Vector2 touchDeltaPosition = Vector2.zero;
	Vector2 touchMovingPosition = Vector2.zero;
	GameObject point;
	float startPointPosition;
	float deltaPointPosition;
	
	public bool levelsTouchable = true;
	// Use this for initialization
	void Start ()
	{
		scroll = false;
		
		mainCamera = GameObject.Find("Main Camera").camera;
		
		Vector3 origin = mainCamera.WorldToScreenPoint(Vector3.zero);
		Vector3 diag = mainCamera.WorldToScreenPoint(Vector3.right);
		// Screen pixels spanned by one world unit horizontally, used to turn pointer pixels into
		// world distances.
		dpi = Mathf.Abs(diag.x - origin.x);
		
		minDeltaSqr = 12f;
		
		// The indicator dot sits at the first marker's x plus, for each page, the spacing between
		// the first two markers.
		startPointPosition = this.transform.FindChild("BlockIndicator").FindChild("Background").FindChild("Block0").position.x;
		deltaPointPosition = this.transform.FindChild("BlockIndicator").FindChild("Background").FindChild("Block1").position.x - startPointPosition;
		point = this.transform.FindChild("BlockIndicator").FindChild("CurrentBlock").gameObject;
		
		setCurrentBlock(DataHolder.getInstance().loadCurrentBlock());
		
		DataHolder.getInstance().restartCount = 0;
	}
	
	/// <summary>
	/// Jumps to a page without a tween; Start uses it to restore the saved page.
	/// </summary>
	public void setCurrentBlock(int inBlockIndex) {
		currentBlock = inBlockIndex;
		
		Vector3 position = blocks.transform.position;
		position.x = -inBlockIndex * blockWidth;
		blocks.transform.position = position;
		
		setPointPosition(inBlockIndex);
	}
	
	void setPointPosition(int blockIndex) {
		Vector3 position = point.transform.position;
		position.x = startPointPosition + blockIndex * deltaPointPosition;
		point.transform.position = position;
	}
	
	/// <summary>
	/// Turns mouse button state into touch phases. A press gives Began and holding gives Moving. A
	/// release gives Ended and still returns true for that one frame, so Update can finish the
	/// swipe. The next released frame resets to None and clears the positions.
	/// </summary>
	bool MouseTouched() {
		bool tapping = Input.GetMouseButton(0);
		
		convertedPosition = mainCamera.ScreenToWorldPoint(Input.mousePosition);
		
		if(tapping) {
			if(touchState == TouchState.None || touchState == TouchState.Ended) {
				touchState = TouchState.Began;
				touchStartPosition.Set(Input.mousePosition.x, Input.mousePosition.y);
			}else{
				touchState = TouchState.Moving;
				touchPosition.Set(Input.mousePosition.x, Input.mousePosition.y);
				touchDeltaPosition = touchPosition - touchStartPosition;
			}
		}else{
			if(touchState == TouchState.Began || touchState == TouchState.Moving) {
				touchState = TouchState.Ended;
				touchPosition.Set(Input.mousePosition.x, Input.mousePosition.y);
				touchDeltaPosition = touchPosition - touchStartPosition;
				tapping = true;
			}else if(touchState == TouchState.Ended) {
				touchState = TouchState.None;
				tapping = false;
				touchStartPosition.Set(0, 0);
				touchPosition.Set(0, 0);
				touchDeltaPosition.Set(0, 0);
				touchMovingPosition.Set(0, 0);
			}
		}
		
		return tapping;
	}
	
	bool Touched() {
		bool tapping = Input.touchCount > 0;
		
		if(tapping) {
			Touch touch = Input.GetTouch(0);
			
			convertedPosition = mainCamera.ScreenToWorldPoint(touch.position);
			
			switch(touch.phase) {
					case TouchPhase.Began:
						touchState = TouchState.Began;
						touchStartPosition.Set(touch.position.x, touch.position.y);
					break;
					case TouchPhase.Moved:
					case TouchPhase.Stationary:
						touchState = TouchState.Moving;
						touchPosition.Set(touch.position.x, touch.position.y);
						touchDeltaPosition = touchPosition - touchStartPosition;
					break;
					case TouchPhase.Canceled:
					case TouchPhase.Ended:
						touchState = TouchState.Ended;
						touchPosition.Set(Input.mousePosition.x, Input.mousePosition.y);
						touchDeltaPosition = touchPosition - touchStartPosition;
					break;
					
			}
		}else{
			touchState = TouchState.None;
			touchStartPosition.Set(0, 0);
			touchPosition.Set(0, 0);
			touchDeltaPosition.Set(0, 0);
			touchMovingPosition.Set(0, 0);
			convertedPosition.Set(Mathf.Infinity, Mathf.Infinity, 0);
		}
		
		return tapping;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(MouseTouched()) {
			if(touchState == TouchState.Moving) {
				if(touchMovingPosition == Vector2.zero) {
					// The drag counts as a swipe once its squared pixel length reaches 12 * dpi;
					// with dpi 40 that is 480, about 22 pixels. Level taps are disabled from then
					// on.
					if(touchDeltaPosition.sqrMagnitude >= minDeltaSqr * dpi) {
						touchMovingPosition = touchPosition;
						SetLevelsTouchable(false);
						swipeStartTime = Time.time;
					}
				}else{
					// xDelta is the total world offset since the swipe started; translating by its
					// change since the last frame keeps the blocks under the pointer.
					xDelta = (touchPosition.x - touchMovingPosition.x) / dpi;
					blocks.transform.Translate(xDelta - prevXDelta, 0f, 0f);
					prevXDelta = xDelta;
				}
			}else if(touchState == TouchState.Ended) {
				defineBlocksPosition(xDelta);
				xDelta = 0f;
				prevXDelta = 0f;
			}
		}
	}
	
	void FixedUpdate() {
		if(scroll) {
			scrollTime += Time.fixedDeltaTime;
			Vector3 position = blocks.transform.position;
			position.x = TweenFunctions.linear(scrollTime, fromPosition.x, targetPosition.x - fromPosition.x, 0.4f);
			blocks.transform.position = position;
			
			// Level taps come back only after the snap finishes.
			if(scrollTime >= 0.4f) {
				SetLevelsTouchable(true);
				scroll = false;
			}
		}
	}
	
	/// <summary>
	/// Moves one page when the drag reaches 5% of a page width (0.9 units), or 2.5% (0.45) for
	/// swipes shorter than 0.05 s. Dragging right goes to the previous page, and the index is
	/// clamped to 0..blockCount-1. A plain tap passes 0 and snaps back to the current page.
	/// </summary>
	void defineBlocksPosition(float delta) {
		float swipeTime = Time.time-swipeStartTime;
		float krit = 0.05f;
		if(swipeTime < 0.05f) {
			krit = 0.025f;
		};
		if(Mathf.Abs(delta) >= blockWidth * krit) {
			int step = 0;
			if(delta > 0f) {
				step = -1;
			}else{
				step = 1;
			}
			
			currentBlock += step;
			
			if(currentBlock < 0) {
				currentBlock = 0;
			}
			if(currentBlock >= blockCount) {
				currentBlock = blockCount - 1;
			}
		}
		
		targetPosition.Set(-currentBlock * blockWidth, 0f, 0f);
		fromPosition.Set(blocks.transform.position.x, 0f, 0f);
		scrollTime = 0f;
		scroll = true;
		
		setPointPosition(currentBlock);
		
		swipeStartTime = 0f;
	}
	
	void onCompleteDefBlock() {
		SetLevelsTouchable(true);
	}
	
	void SetLevelsTouchable(bool touchable) {
		levelsTouchable = touchable;
	}
}
