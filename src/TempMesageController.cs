/*
 * Shows a message with optional secondary text; in progress mode that text becomes a counter that
 * slides back and forth each second. setText picks the layout and starts progress, while Update
 * advances the animTime that updateProgress consumes.
 */
using UnityEngine;

public class TempMesageController : MonoBehaviour 
{
	public GameObject button;
	public TextMesh mainText;
	public TextMesh secondaryText;
	public bool animate;
	public bool progress;
	private float animTime;
	private bool forward = false;
	private string progStr = "_ ";
		
	void Start () 
	{
	}
	
	void Update () 
	{
		if (!animate && !progress)
			return;
		animTime += Time.deltaTime;
		
		if (progress)
			updateProgress();
	}
	
	private void updateProgress()
	{
		if(animTime >= 1) {
			animTime -= 1;
			forward = !forward;
			// Reads the number after the two-character prefix, so "_ 3" becomes "_ 4"; any other
			// text form makes int.Parse throw.
			secondaryText.text = progStr + (int.Parse(secondaryText.text.Substring(2)) + 1);
		}
		Vector3 pos = secondaryText.transform.position;
		
		if(forward)
			pos.x = TweenFunctions.inOutQuintic(animTime, -.5f, 1f, 1f);
		else
			pos.x = TweenFunctions.inOutQuintic(animTime, .5f, -1f, 1f);
	
		secondaryText.transform.position = pos;
	}
	
	public void setButtonEnabled(bool inEnabled) {
		button.SetActive(inEnabled);
	}
	
	public void setText(string inMain, string inSecondary, bool inProgress) {
		mainText.text = inMain;
		secondaryText.text = inSecondary;
				
		// Main text moves up to make room whenever secondary text is present or progress is on.
		if(inSecondary != null && inSecondary != string.Empty || inProgress) {
			Vector3 pos = mainText.transform.position;
			pos.y = 0.7f;
			mainText.transform.position = pos;			
			secondaryText.gameObject.SetActive(true);
		} else {
			Vector3 pos = mainText.transform.position;
			pos.y = 0.35f;
			mainText.transform.position = pos;			
			secondaryText.gameObject.SetActive(false);
		}
		
		progress = inProgress;
		if(progress) {
			forward = false;
			secondaryText.text = progStr + 0;
		}
	}
}
