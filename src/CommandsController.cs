/*
 * Reads one movement command per frame from the keyboard or a gesture receiver and holds it until
 * a consumer takes it with getMovingCommand, which clears it. With source None, nothing is read.
 */
using UnityEngine;

public class CommandsController : MonoBehaviour {

	public enum CommandSourceType
	{
		None,
		Keyboard,
		Gestures
	}

	public PlayerController.MovingCommand lastCommand;
	public TouchGesturesReceiver commandsReceiver;

	public CommandSourceType source;

	void Start () {
	
	}
	
	void Update () {
		// Получаем команду, подходящую под ввод

		PlayerController.MovingCommand thisCommand = PlayerController.MovingCommand.None;
		if (source == CommandSourceType.Keyboard)
		{
			thisCommand = refreshMovingCommand();
		}
		else
		if (source == CommandSourceType.Gestures)
		{
			thisCommand = refreshGestureMovingCommand();
		}
		
		// A pending command is kept until it is consumed, and a new non-None command replaces it,
		// so only the newest input between reads survives.
		if ((lastCommand == PlayerController.MovingCommand.None)||
			(thisCommand != PlayerController.MovingCommand.None))
		{
			lastCommand = thisCommand;
		}

	}

	public PlayerController.MovingCommand getMovingCommand()
	{
		PlayerController.MovingCommand returnCommand = lastCommand;
		// Reading consumes the command, so each input is acted on once.
		lastCommand = PlayerController.MovingCommand.None;
		return returnCommand;
	}
	
	private PlayerController.MovingCommand refreshGestureMovingCommand()
	{
		PlayerController.MovingCommand command = commandsReceiver.lastCommand;
		// Clearing the receiver's field stops the same gesture from being read again next frame.
		commandsReceiver.lastCommand = PlayerController.MovingCommand.None;
		return command;
	}
	
	private PlayerController.MovingCommand refreshMovingCommand()
	{
		// Keys are checked in this order and only the first one pressed this frame counts; for
		// example, Space together with Left gives Stop.
		if (Input.GetKeyDown(KeyCode.Space)) 
		{
			return PlayerController.MovingCommand.Stop;
		}
		else
		if (Input.GetKeyDown(KeyCode.LeftArrow)) 
		{
			return PlayerController.MovingCommand.Left;
		}
		else
		if (Input.GetKeyDown(KeyCode.RightArrow)) 
		{
			return PlayerController.MovingCommand.Right;
		}
		else
		if (Input.GetKeyDown(KeyCode.UpArrow)) 
		{
			return PlayerController.MovingCommand.Up;
		}
		else
		if (Input.GetKeyDown(KeyCode.DownArrow)) 
		{
			return PlayerController.MovingCommand.Down;
		}
		return PlayerController.MovingCommand.None;
	}	
}
