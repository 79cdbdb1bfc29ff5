/*
 * Shows the level score: FixedUpdate notes a changed score, and Update rewrites the text only
 * then, for example "SCORE:120".
 */
using UnityEngine;

public class BMGUIScore : MonoBehaviour {

	public ObjectsManager manager;

	private bool needUpdate;
	private int score;
	
	private TextMesh txtMesh;
	
	void Start () {
		txtMesh = GetComponent<TextMesh>();
	}
	
	void FixedUpdate () {
		if (manager.levelInfo.current_score != score)
		{
			score = manager.levelInfo.current_score;
			needUpdate = true;
		}

	}
	
	private void Update()
	{
		if (needUpdate)
		{
			txtMesh.text = "SCORE:" + score.ToString();
			needUpdate = false;
		}
	}
	
}
