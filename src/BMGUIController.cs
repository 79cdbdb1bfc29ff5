/*
 * Shows lives, fill percentage and the level clock as text, and makes the clock more prominent as
 * the alert level rises. FixedUpdate polls the player, level info and timer and raises a dirty
 * flag only when a value changed; Update then rewrites the text meshes and clears the flag. The
 * clock's color, position and scale change only when the timer's alert level differs from the last
 * one applied.
 */
using UnityEngine;

public class BMGUIController : MonoBehaviour {

	public ObjectsManager manager;
	public FieldTimer timer;
	public PlayerController playerController;

	private bool needUpdate;
	private int lives;
	private float percentage;
	private string timeStr = string.Empty;

	private TextMesh txtMesh;
	private TextMesh clockMesh;
	private Transform clockTransform;

	private Vector3 ctInitialPosition;
	private Vector3 ctInitialScale;
	private Vector3 deltaPosition;
	private Vector3 deltaScale;
	private int prevAlertLevel;

	void Start () {
		txtMesh = GetComponent<TextMesh>();
		clockTransform = transform.FindChild("Clock");
		ctInitialPosition = clockTransform.position;
		ctInitialScale = clockTransform.localScale;
		deltaPosition = new Vector3(0f, 0.015f, 0f);
		deltaScale = new Vector3(0.06f, 0.06f, 0.06f);
		clockMesh = clockTransform.gameObject.GetComponent<TextMesh>();
	}
	
	void FixedUpdate () {
		if (playerController.lives != lives)
		{
			lives = playerController.lives;
			needUpdate = true;
		}
		if (manager.levelInfo.current_percentage != percentage)
		{
			percentage = manager.levelInfo.current_percentage;
			needUpdate = true;
		}

		string newTimeStr = timer.getThisTimeStr();
		if (newTimeStr!=timeStr)
		{
			timeStr = newTimeStr;
			needUpdate = true;
		}
	}

	private void Update()
	{
		if (needUpdate)
		{
			txtMesh.text = "| " 
						 + lives.ToString() 
						 + "   % " + percentage.ToString("00.0");
			clockMesh.text = "_ " + timeStr;
			// The alert level is only rechecked when some shown value changed, such as the time
			// string.
			int alertLevel = timer.getAlertLevel();
			if (alertLevel>0)
			{
				if (prevAlertLevel!=alertLevel)
				{
					// Levels 1, 5 and 9 call lightning with 1, 2 and 3; other levels change only
					// the clock's look.
					if (alertLevel == 1) 
						playerController.lightning(1);
					else
					if (alertLevel == 5) 
						playerController.lightning(2);
					else
					if (alertLevel == 9) 
						playerController.lightning(3);

					// Green fades linearly from 209/255 at level 0 toward 0 at level 10, so level
					// 5 gives about 0.41; the clock also rises 0.015 and grows 0.06 per level from
					// its start values.
					float greenScale = Mathf.Lerp(209f/255f, 0f, 1f * alertLevel / 10f );
					Color tempColor = clockMesh.color;
					tempColor.g = greenScale;
					clockMesh.color = tempColor;
					clockTransform.position = ctInitialPosition + deltaPosition * alertLevel;
					clockTransform.localScale = ctInitialScale + deltaScale * alertLevel;
					prevAlertLevel = alertLevel;
				}
			}
			else
			{
				// When the alert clears, the clock is reset once to its start color, position and
				// scale.
				if (prevAlertLevel>0)
				{
					Color tempColor = clockMesh.color;
					tempColor.g = 209f/255f;
					clockMesh.color = tempColor;
					clockTransform.position = ctInitialPosition;
					clockTransform.localScale = ctInitialScale;
					prevAlertLevel = 0;
				}
			}
			needUpdate = false;
		}
	}

}
