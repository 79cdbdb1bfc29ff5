/*
 * Makes a sprite behave as a press-and-release button that opens a warning. Start picks the mouse
 * or touch handler once from inputSource. Each frame that handler grows the button while it is
 * held over its collider and restores the scale when the pointer leaves or the press ends. A
 * release over the button calls warning.show. While blocked is set, no input is processed.
 */
using UnityEngine;

public class DropButtonController : MonoBehaviour  {
	public enum InputSource { FromMouse, FromTouch }
	public InputSource inputSource = InputSource.FromTouch;
	private delegate void UpdateDelegate();
	private UpdateDelegate generalUpdate;
	
	bool large = false;
	BoxCollider2D thisCollider;
	Vector3 convertedPosition;
	Camera mainCamera;
	Vector3 initialScale;
	
	public bool blocked;
	
	public WarningController warning;

	// Use this for initialization
	void Start ()
	{
		mainCamera = GameObject.Find("Main Camera").camera;
		thisCollider = this.GetComponent<BoxCollider2D>();
		large = false;
		if(inputSource == InputSource.FromMouse) {
			generalUpdate = mouseUpdate;
		}else{
			generalUpdate = touchUpdate;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(blocked) {
			return;
		}
		
		generalUpdate();
	}
	
	void mouseUpdate() {
		convertedPosition = mainCamera.ScreenToWorldPoint(Input.mousePosition);
		if(thisCollider.OverlapPoint(convertedPosition)) {
			if(Input.GetMouseButton(0)) {
				enlarge();
			}
			
			if(Input.GetMouseButtonUp(0)) {
				shrink();
				doJob();
			}
		}else{
			shrink();
		}
	}
	
	void doJob() {
		warning.show();
	}
	
	void touchUpdate() {
		if(Input.touchCount > 0) {
			Touch touch = Input.GetTouch(0);
			
			convertedPosition = mainCamera.ScreenToWorldPoint(touch.position);
			if(thisCollider.OverlapPoint(convertedPosition)) {
					// Only the first touch is checked. Any live phase over the button enlarges it
					// and Ended over it fires. Canceled, no touch or a touch elsewhere fall
					// through to shrink.
					if(touch.phase != TouchPhase.Canceled && touch.phase != TouchPhase.Ended) {
						enlarge();
						return;
					}
					
					if(touch.phase == TouchPhase.Ended) {
						shrink();
						doJob();
						return;
					}
			}
		}
		
		shrink();
	}
	
	void enlarge() {
		// The large flag keeps repeated calls from compounding the 10% growth and lets shrink
		// restore the scale saved here.
		if(large) {
			return;
		}
		
		initialScale = this.transform.localScale;
		Vector3 scale = this.transform.localScale;
		scale = scale * 1.1f;
		this.transform.localScale = scale;
		
		large = true;
	}
		
		
	void shrink() {
		if(!large) {
			return;
		}
		
		this.transform.localScale = initialScale;
		
		large = false;
	}

}
