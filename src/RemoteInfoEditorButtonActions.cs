/*
 * Gives each button on the editing screen its action, chosen by the type field. The name button
 * opens the on-screen keyboard, and Update mirrors the keyboard's text into nameTxt every frame
 * until it closes. checkChanged then compares the name and country with the values captured at
 * Start, stores the name in the editor's myNewInfo, and shows the update and cancel buttons only
 * when something differs. The update button hands off to the editor's connector.
 */
using UnityEngine;

public class RemoteInfoEditorButtonActions : MonoBehaviour 
{
    public enum ActionType
    {
        UpdateData,
        Cancel,
        EditUserName,
        EditUserCountry
    }

    public RemoteInfoEditor editor;
	
	public PushableButton update = null;
	public PushableButton cancel = null;
    
    public ActionType type;

    public bool changed = false;

    public TextMesh nameTxt;
    public GameObject editBG;

    public TextMesh countryTxt;
    public GameObject countryEditBG;

    /// <summary>
    /// Non-null while the keyboard is open; EditName ignores presses until Update clears it.
    /// </summary>
    private TouchScreenKeyboard keyboard = null;
    private string previousName = null;
    private string previousCountry = null;
    private string previousStr = null;
	
	void Start () 
	{
        PushableButton button = this.gameObject.GetComponent<PushableButton>();
        button.doer = new PushableButton.Do(doAction);
        // Only instances that have text fields assigned record the starting name and country and
        // run the first comparison.
        if (nameTxt != null)
        {
            previousName = nameTxt.text;
            previousCountry = countryTxt.text;
            checkChanged();
        }
	}

    public void doAction()
    {
        switch (type)
        {
            case ActionType.EditUserName: EditName();
                break;
            case ActionType.EditUserCountry: EditCountry();
                break;
            case ActionType.Cancel: CancelUpdate();
                break;
            case ActionType.UpdateData: SendUpdate();
                break;
        }
    }

    /// <summary>
    /// Hides the name field and both buttons and shows a busy message before the request starts, so
    /// they cannot be pressed again while it runs.
    /// </summary>
    private void SendUpdate()
    {
        editor.tempMsg.gameObject.SetActive(true);
        editor.tempMsg.setText("UPDATING...", string.Empty, true);
        editor.tempMsg.setButtonEnabled(false);
        editor.nameGO.SetActive(false);
        update.gameObject.SetActive(false);
        cancel.gameObject.SetActive(false);
        editor.connector.UpdateUser();
    }

    private void CancelUpdate()
    {
        Application.LoadLevel("TopPlayers");
    }

    public void EditName()
    {
        if (keyboard != null)
        {
            return;// keyboard still busy, wait for finish editing
        }
        editBG.SetActive(true);
        nameTxt.color = Color.black;
        previousStr = nameTxt.text;
        // Opens the keyboard prefilled with the current name; both buttons stay disabled until it
        // closes.
        keyboard = TouchScreenKeyboard.Open(nameTxt.text, TouchScreenKeyboardType.Default, false, false, false, true);
        cancel.enabledButton = false;
        update.enabledButton = false;
    }

    public void EditCountry()
    {
    }

    void Update()
    {
        if (keyboard != null)
        {
            if (!keyboard.done)
            {
                // Caps the name at 24 characters while typing and writes the trimmed text back to
                // the keyboard as well.
                if (keyboard.text.Length > 24)
                {
                    keyboard.text = keyboard.text.Substring(0, 24);
                }
                nameTxt.text = keyboard.text;
            }
            else//Finish Editing
            {
                editBG.SetActive(false);
                nameTxt.color = Color.white;
                int resultLength = keyboard.text.Length;
                keyboard = null;
                cancel.enabledButton = true;
                update.enabledButton = true;
                // An empty result restores the name that was shown before editing began.
                if (resultLength < 1)
                {
                    nameTxt.text = previousStr;
                }
                // Runs after the restore, so an emptied name counts as unchanged when the old text
                // was the starting value.
                checkChanged();
                previousStr = string.Empty;
            }
        }
    }

    /// <summary>
    /// A change in either text marks the form as changed. The current name is copied into myNewInfo
    /// each time, changed or not, and that copy is the value UpdateUser sends.
    /// </summary>
    private void checkChanged()
    {
        if (nameTxt.text != previousName || countryTxt.text != previousCountry)
        {
            changed = true;
        }
        else
        {
            changed = false;
        }
        editor.data.myNewInfo.name = nameTxt.text;
        update.gameObject.SetActive(changed);
        cancel.gameObject.SetActive(changed);
    }
}
