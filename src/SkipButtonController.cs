using UnityEngine;

/// <summary>
/// The lesson's skip button, a PushableButton beside it: pressing it starts level 1.
/// </summary>
public class SkipButtonController : MonoBehaviour
{
	void Start ()
	{
		GetComponent<PushableButton>().doer = skip;
	}

	// Called while the button may still be hidden, so the component is looked up each time.
	public void pause()
	{
		GetComponent<PushableButton>().enabledButton = false;
	}

	public void resume()
	{
		GetComponent<PushableButton>().enabledButton = true;
	}

	void skip()
	{
		DataHolder dataHolder = DataHolder.getInstance();
		dataHolder.levelToLoad = 1;
		dataHolder.showStartInfo = true;
		Application.LoadLevel("PlayLevel");
	}
}
