/*
 * Hooks doAction to this object's PushableButton, so a press either loads the EditRemoteInfo scene
 * or shows remote data, depending on type.
 */
using UnityEngine;

public class TopScoreButtonActions : MonoBehaviour 
{
	public enum ActionType {ShowData, EditUserInfo };
	public ActionType type;
	public RemoteController remoteContr;
	
	void Start () {
		PushableButton pb = gameObject.GetComponent<PushableButton>();
		pb.doer = doAction;
	}
	
	public void doAction() {				
		switch (type) {
			case ActionType.EditUserInfo:
				Application.LoadLevel("EditRemoteInfo");
				break;
			case ActionType.ShowData:
				remoteContr.ShowRemoteData();
				break;
		}
	}
}
