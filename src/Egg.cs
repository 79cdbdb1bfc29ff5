/*
 * Counts taps on a hidden sprite and, on every fiftieth, unlocks every level through DataHolder. A
 * tap is a mouse release over the collider or a first touch ending over it; the count lives only
 * in this component.
 */
using UnityEngine;

public class Egg : MonoBehaviour {
	public enum InputSource { FromMouse, FromTouch }
	public InputSource inputSource = InputSource.FromTouch;
	private delegate void UpdateDelegate();
	private UpdateDelegate generalUpdate;
	BoxCollider2D thisCollider;
	Vector3 convertedPosition;
	Camera mainCamera;
	
	private int tapCount;

	// Use this for initialization
	void Start ()
	{
		mainCamera = GameObject.Find("Main Camera").camera;
		thisCollider = this.GetComponent<BoxCollider2D>();
		if(inputSource == InputSource.FromMouse) {
			generalUpdate = mouseUpdate;
		}else{
			generalUpdate = touchUpdate;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		generalUpdate();
	}
	
	void mouseUpdate() {
		convertedPosition = mainCamera.ScreenToWorldPoint(Input.mousePosition);
		if(thisCollider.OverlapPoint(convertedPosition)) {
			if(Input.GetMouseButtonUp(0)) {
				doJob();
			}
		}
	}
	
	void doJob() {
		// Taps 1 to 49 raise the count to 49. The 50th resets it and clears the lock on levels 0
		// through maxLevelNumber inclusive.
		if(tapCount < 49) {
			tapCount++;
		} else {
			tapCount = 0;
			DataHolder dataHolder = DataHolder.getInstance();
			for(int i = 0; i <= dataHolder.maxLevelNumber; i++) {
				dataHolder.updateLock(i, false);
			}
		}
	}
	
	void touchUpdate() {
		if(Input.touchCount > 0) {
			Touch touch = Input.GetTouch(0);
			
			convertedPosition = mainCamera.ScreenToWorldPoint(touch.position);
			if(thisCollider.OverlapPoint(convertedPosition)) {
					if(touch.phase != TouchPhase.Canceled && touch.phase != TouchPhase.Ended) {
						return;
					}
					
					if(touch.phase == TouchPhase.Ended) {
						doJob();
					}
			}
		}
	}
}
