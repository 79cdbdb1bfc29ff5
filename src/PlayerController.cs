/*
 * Moves the player on a 0.1-unit grid, decides when it leaves or re-enters its own area, and
 * drives a CutController to start, continue, turn and finish a cut. Update counts down dizziness
 * and polls the CommandsController; an accepted command waits in CommandReceived until FixedUpdate
 * computes the next grid target, checks the area, continues any cut and sets the rigidbody
 * velocity. Positions snap to the grid whenever the player turns, stops, teleports or lands back
 * on the path. Trigger contacts cost lives or grant bonuses, and losing the last life hands the
 * lost state to the ObjectsManager.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {
	
	public enum MovingCommand { None, Stop, Left, Right, Up, Down };
	
	public enum MovingDirection { None, Left, Right, Up, Down};
	

	public float pathSpeed = 1.0f;
	public int lives = 5;
	public ObjectsManager manager;
	Vector3 startPosition;
	public Vector2 previousTurnPosition;
	public bool isInAreaOfPlayer = true;
	public MovingCommand movingCommand;
	public MovingDirection movingDirection;
	public static float playerWidth = 0.1f;
	private CutController cutController;
	private CommandsController comController;
	private bool CommandReceived = false;
	public Vector2 nearestTargetPosition;
	public bool dizzy = false;
	public float dizzyTime = 0;
	/// <summary>
	/// Only the last 0.8 seconds of dizziness flicker; before that the player is fully invisible.
	/// </summary>
	private float dizzyVisibleTime = 0.8f;
	private bool paused = false;
	public bool attackable = false;
	Vector2 currentSpeed;
	private GameObject perimeter;
	private GameObject perimeterAnimation;
	private Animator perimeterAnimator;
	public Vector2 forward;
	public LightningController lightningController;
	
	/// <summary>
	/// Preallocated result buffers for the NonAlloc physics queries, so area checks allocate
	/// nothing per step; at most four results are kept.
	/// </summary>
	RaycastHit2D[] raycastRes = new RaycastHit2D[4]; 
	Collider2D[] pointOverRes = new Collider2D[4];
	Vector2 previousPosition;
	Vector2 currentPosition;
	
	/// <summary>
	/// Where the player left the path, snapped one grid step backward, or the grid point where it
	/// landed on re-entry.
	/// </summary>
	public Vector3 positionOnPath = new Vector3();
	
	// Use this for initialization
	void Start () 
	{
		previousPosition = new Vector2();
		currentPosition = new Vector2();
		currentPosition.Set(transform.position.x, transform.position.y);
		previousTurnPosition = new Vector2();
		previousTurnPosition.Set(transform.position.x, transform.position.y);
		this.nearestTargetPosition = new Vector2();
		nearestTargetPosition.Set(transform.position.x, transform.position.y);
		startPosition = transform.position;
		movingDirection = MovingDirection.None;
		movingCommand = MovingCommand.None;
		cutController = this.gameObject.GetComponent<CutController>();
		comController = this.gameObject.GetComponent<CommandsController>();
		perimeter = transform.FindChild("PerimeterCollider").gameObject;
		perimeterAnimation = transform.FindChild("PerimeterAnimation").gameObject;
		perimeterAnimator = perimeterAnimation.GetComponent<Animator>();
		setAttackable(false);
	}	
	
	void Update () 
	{
		// While dizzy nothing else runs; when the countdown reaches zero, dizziness ends and the
		// same frame goes on to poll input.
		if (dizzy)
		{
			dizzyTime -= Time.deltaTime;
			blink();
			if (dizzyTime <= 0) 
			{
				setDizzy(false, 0);
			}
			else
			{
				return;
			}
		}
		if (paused) {
			return;
		}
		// No new command is polled until FixedUpdate has consumed the pending one.
		if (!CommandReceived)
		{
			getMovingCommand();
		}
	}
	void FixedUpdate () 
	{
		if (dizzy || paused)
		{
			return;
		}
		// Order matters: the target for the new command is computed before the area check, which
		// reads nearestTargetPosition through IsOnPath, and the cut is continued before the turn
		// is applied.
		currentPosition.Set(transform.position.x, transform.position.y);
		bool isCorrect = false;
		if (CommandReceived)
		{
			isCorrect = isCorrectCommand(movingCommand);
		}
		if (isCorrect)
		{
			computeNearestTarget();
		}
		bool was = isInAreaOfPlayer;
		defineIsInAreaOfPlayer();
		
		if (cutController.Cutting) 
		{
			cutController.continueCut();
		}
		if (CommandReceived)
		{
			if (isCorrect)
			{
				processMovingCommand();
				if (cutController.Cutting)
				{	
					bool outer = false;
					// A turn counts as outer only when this very step took the player out of its
					// area.
					if (was && !isInAreaOfPlayer) { outer = true; }
					cutController.processCutTurn(outer);
				}
			}
			// Cleared even when the command was rejected here, so Update can poll again.
			CommandReceived = false;
		}

		previousPosition.Set(transform.position.x, transform.position.y);
	}
	
	public void pause()
	{
		paused = true;
		// The velocity is saved so that resume can restore the motion.
		currentSpeed = rigidbody2D.velocity;
		rigidbody2D.velocity = Vector2.zero;
	}
	public void resume()
	{
		paused = false;
		rigidbody2D.velocity = currentSpeed;
		currentSpeed = Vector2.zero;
	}
	void getMovingCommand()
	{
		MovingCommand command = comController.getMovingCommand();
		if (command == MovingCommand.None)
		{
			return;
		}
		// A command for the direction already being moved in is dropped.
		if (getDirectionFromCommand(command) == movingDirection)
		{
			return;
		}
		if (isCorrectCommand(command))
		{
			movingCommand = command;
			CommandReceived = true;
		}
	}
	
	MovingDirection getDirectionFromCommand(MovingCommand command)
	{	
		MovingDirection retval = MovingDirection.None;
		switch (command)
		{
			case MovingCommand.Up:
				retval = MovingDirection.Up;
				break;
			case MovingCommand.Down:
				retval = MovingDirection.Down;
				break;
			case MovingCommand.Left:
				retval = MovingDirection.Left;
				break;
			case MovingCommand.Right:
				retval = MovingDirection.Right;
				break;
			case MovingCommand.Stop:
				retval = MovingDirection.None;
				break;
		}
		return retval;
	}
	
	bool isCorrectCommand(MovingCommand command)
	{
		//NOT IN AREA - QUEUED COMMAND TREATMENT
		
		
		MovingDirection dir = getDirectionFromCommand(command);
		
		// Outside its own area the player may neither stop nor reverse; turning or going straight
		// on is allowed, and inside the area every command is accepted.
		if (!isInAreaOfPlayer && command == MovingCommand.Stop)
		{
			return false;
		}
		if (!isInAreaOfPlayer)
		{
			if (dir == MovingDirection.Left && movingDirection == MovingDirection.Right ||
			    dir == MovingDirection.Right && movingDirection == MovingDirection.Left ||
			    dir == MovingDirection.Up && movingDirection == MovingDirection.Down ||
			    dir == MovingDirection.Down && movingDirection == MovingDirection.Up)
			{
				return false;
			}
		}
		return true;
	}
	void computeNearestTarget()
	{ 
		float mul = 10.0f;
		bool perpendicular = false;
		if (movingCommand == MovingCommand.Down || movingCommand == MovingCommand.Up)
		{
			if (movingDirection == MovingDirection.Right || movingDirection == MovingDirection.Left)
			{
				perpendicular = true;
			}
		}
		else if (movingCommand == MovingCommand.Right || movingCommand == MovingCommand.Left)
		{
			if (movingDirection == MovingDirection.Up || movingDirection == MovingDirection.Down)
			{
				perpendicular = true;
			}
		}
		// For a perpendicular turn or a stop, the target is the next grid line ahead in the
		// current direction, e.g. moving Right at x = 1.23 gives ceil(12.3)/10 = 1.3.
		if (perpendicular || movingCommand == MovingCommand.Stop)
		{
			switch (movingDirection)
			{
				case MovingDirection.Right:
					nearestTargetPosition.Set(Mathf.Ceil( mul * transform.position.x) / mul, transform.position.y);
					break;
				case MovingDirection.Left:
					nearestTargetPosition.Set(Mathf.Floor( mul * transform.position.x) / mul, transform.position.y);
					break;
				case MovingDirection.Up:
					nearestTargetPosition.Set(transform.position.x, Mathf.Ceil(mul * transform.position.y) / mul );
					break;
				case MovingDirection.Down:
					nearestTargetPosition.Set(transform.position.x, Mathf.Floor( mul * transform.position.y) / mul );
					break;
			}
		}
		else
		{
			//если направление не изменилось, микрорассчет чтобы не залипал на ловитушках
			float microCorrection = 0.0f;
			// When standing still, the 0.01 nudge puts the target one line past a position already
			// on the grid, e.g. x = 1.3 with Right gives ceil(13.1)/10 = 1.4 instead of 1.3.
			if (movingDirection == MovingDirection.None)
			{
				microCorrection = 0.01f;
			}
			switch (movingCommand)
			{
				case MovingCommand.Right:
					nearestTargetPosition.Set(Mathf.Ceil( mul * (transform.position.x+microCorrection)) / mul, transform.position.y);
					break;
				case MovingCommand.Left:
					nearestTargetPosition.Set(Mathf.Floor( mul * (transform.position.x - microCorrection)) / mul, transform.position.y);
					break;
				case MovingCommand.Up:
					nearestTargetPosition.Set(transform.position.x, Mathf.Ceil(mul * (transform.position.y +microCorrection)) / mul );
					break;
				case MovingCommand.Down:
					nearestTargetPosition.Set(transform.position.x, Mathf.Floor( mul * (transform.position.y - microCorrection) )/ mul );
					break;
			}
		}
	}
	
	void processMovingCommand()
	{
		Vector2 speed = Vector2.zero;
		Vector2 spd = rigidbody2D.velocity;
		Vector3 nearestTargetPosition3 = transform.position; 
		// Snapping uses the old direction, so the position jumps to the next grid line ahead
		// before the new velocity is set.
		justifyPosition(ref nearestTargetPosition3, true, 1.0f);
		transform.position = nearestTargetPosition3;
		
		
		switch ( movingCommand )
		{
			case MovingCommand.Stop:
				// stopMoving already snaps, zeroes the velocity and records the turn point; the
				// shared code below then sets zero velocity again.
				stopMoving(true);
				speed = Vector2.zero;
				break;
			case MovingCommand.Up:
				movingDirection = MovingDirection.Up;
				speed = Vector2.up;
				break;
			case MovingCommand.Down:
				movingDirection = MovingDirection.Down;
				speed = -Vector2.up;
				break;
			case MovingCommand.Left:
				movingDirection = MovingDirection.Left;
				speed = -Vector2.right;
				break;
			case MovingCommand.Right:
				movingDirection = MovingDirection.Right;
				speed = Vector2.right;
				break;
			default:
				break;
		}
		
		spd.Set(speed.x * pathSpeed, speed.y * pathSpeed);
		// previousTurnPosition changes only when the direction vector changes;
		// defineIsInAreaOfPlayer linecasts back to it to find where the path was left.
		if (speed != forward)
		{
			previousTurnPosition.Set(nearestTargetPosition3.x, nearestTargetPosition3.y);
		}
		forward = speed;
		rigidbody2D.velocity = spd;
	}

	public void increaseLives ( int increaseDelta )
	{
		lives += increaseDelta;

	}
	
	public void decreaseLives ( int decreaseDelta )
	{
		setAttackable(false);
		lives -= decreaseDelta;
		if (lives > 0)
		{
			// With lives left, the player is dizzy for 1.6 seconds and returned to the start, and
			// the level timer restarts at its initial time.
			setDizzy(true, 1.6f);
			manager.shakeAll();
			moveToStartPosition();
			manager.timer.startTimer(manager.timer.initialTime);
		}
		else
		{
			setDizzy(false, 0.0f);
			gameOver();
		}
		
	}
	
	void moveToStartPosition()
	{
		movingCommand = MovingCommand.None;
		movingDirection = MovingDirection.None; 
		rigidbody2D.velocity = Vector2.zero;
		// Any cut in progress is discarded before the jump back; moveToStartComplete then resets
		// the area flag, the turn and target points and all pending commands.
		if (cutController.Cutting)
		{
			cutController.removeCutPath();
		}
		isInAreaOfPlayer = false;
		Vector3 position = transform.position;
		position.Set(startPosition.x, startPosition.y, startPosition.z);
		transform.position = position; 
		
		moveToStartComplete();
	}
	void moveToStartComplete()
	{
		setAttackable(false);
		currentPosition.Set(transform.position.x, transform.position.y);
		isInAreaOfPlayer = true;
		previousTurnPosition.Set(transform.position.x, transform.position.y);
		nearestTargetPosition.Set(transform.position.x, transform.position.y);
		CommandReceived = false;
		movingCommand = MovingCommand.None;
		movingDirection = MovingDirection.None;
	}
	
	public void setDizzy(bool inDizzy, float inDizzyTime)
	{
		dizzy = inDizzy;
		if (dizzy)
		{
			dizzyTime = inDizzyTime;
			movingDirection = MovingDirection.None;
			movingCommand = MovingCommand.None;
			// Entering dizziness clears motion and sets the manager's command filter with two
			// empty names; leaving it restores the colour and dismisses the filter.
			manager.setCommandsFilter(string.Empty, string.Empty);
		}
		else
		{
			dizzyTime = 0;
			stopBlinking();
			manager.dismissCommandsFilter();
		}
	}
	public void blink()
	{
		if (dizzyTime > dizzyVisibleTime)
		{
			gameObject.renderer.material.color = Color.clear;
		}
		else
		{
			// RoundToInt(dizzyTime * 9) changes parity about every 1/9 second, e.g. 0.6 gives 5
			// (clear) and 0.7 gives 6 (green).
			int t = Mathf.RoundToInt( dizzyTime * 9 ) % 2;
			switch (t)
			{
			case 0:
				gameObject.renderer.material.color = Color.green;
				break;
			case 1:
				gameObject.renderer.material.color = Color.clear;
				break;
			}
		}
	}
	
	public void stopBlinking()
	{
		gameObject.renderer.material.color = Color.green;
	}
	
	public void setAttackable(bool inAttackable)
	{
		attackable = inAttackable;
		// The perimeter collider is active only while attackable, and the animator's Cutting flag
		// follows it.
		perimeter.SetActive(attackable);
		perimeterAnimator.SetBool("Cutting", attackable);
	}
	
	private void gameOver()
	{
		renderer.material.color = Color.clear;
		explode();
		manager.shakeAll();
		if (cutController.Cutting)
		{
			cutController.removeCutPath();
		}
		if (manager != null)
		{
			manager.state = ObjectsManager.State.Lost;
			manager.stopAll();
			manager.updateWinLoss(0, 1);
			manager.showBoard(MessageBoardController.BoardType.GameOver);
		}
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		if (collision.gameObject.layer == 10) 
		{
			// A layer-10 collision stops the player at the nearest grid point rather than the one
			// ahead.
			stopMoving(false);
		}
	}
	
	void OnTriggerExit2D(Collider2D other)
	{
	}
	void OnTriggerEnter2D(Collider2D other)
	{
		// Triggers are ignored while dizzy, so no life is lost and no bonus is taken during that
		// time.
		if (dizzy)
		{
			return;
		}
		if (other.gameObject.layer == 8 && other.gameObject.tag == "Acid")
		{
			explode();
			decreaseLives(1);
			return;
		}
		// Any layer-15 object except one tagged EdgeCutLine costs a life, just as acid does.
		if (other.gameObject.layer == 15 && other.gameObject.tag != "EdgeCutLine")
		{
			explode();
			decreaseLives(1);
			return;
		}
		if (other.gameObject.layer == 21)//Portal
		{
			manager.teleportPlayer(other.name);
			
			// After manager.teleportPlayer, the position is rounded to the nearest grid point and
			// becomes the new turn point, and the target is recomputed from there.
			Vector3 position = transform.position;
			justifyPosition(ref position, false, 0);
			transform.position = position;
			previousTurnPosition.Set(position.x, position.y);
			computeNearestTarget();
			return;
		}
		string symbol = string.Empty;
		if (other.gameObject.layer == 18)//Bonus
		{
			if (other.tag.Equals("B_HEALTH"))
			{
				increaseLives(1);
				symbol = "+|";
			}
			else if (other.tag.Equals("B_TIME"))
			{
				manager.timer.addTime(15.0f);
				symbol = "+_";
			}
			else if (other.tag.Equals("B_SPEED"))
			{
				manager.PlayerSpeedMultiplier(2.0f, 8.0f);
				symbol = "+speed";
			}
			else if (other.tag.Equals("B_SLOWENEMY"))
			{
				manager.EnemySpeedMultiplier(0.4f, 9.0f);
				symbol = "+slow";
			}
			else if (other.tag.Equals("B_HEALTH_TEACH"))
			{
				increaseLives(1);
				symbol = "+|";
				manager.switchNextScenarioPart();
			}
			// An unrecognised bonus tag still reaches TakeBonus, with an empty symbol.
			manager.TakeBonus(other.transform, symbol);
		}
	}
	
	public void MulSpeedMagnitude(float coeff)
	{
		Vector2 speed = rigidbody2D.velocity;
		speed *= coeff;
		rigidbody2D.velocity = speed;
		// pathSpeed is scaled as well, so velocities set by later commands keep the multiplier;
		// e.g. 2.0 doubles both.
		pathSpeed *= coeff;
	}
	
	bool defineIsInAreaOfPlayer()
	{
		int count;
		if (!isInAreaOfPlayer)
		{
			//put out
			if (IsOnPath())
			{
				// Back on the path: the player is placed on the target grid point at z = -0.1 and
				// stopped, and the cut is finished.
				positionOnPath.Set(nearestTargetPosition.x,nearestTargetPosition.y, 0);
				Vector3 position = transform.position;
				position.Set(positionOnPath.x, positionOnPath.y, -0.1f);
				transform.position = position;
				isInAreaOfPlayer = true;
				stopMoving(true);
				cutController.finishCut();
			}
		}
		else
		//put inside
		{
			if ( !IsOnPath() )
			{
				// Leaving the path: the segment from the current position back to the last turn
				// point is cast against layers 13 and 16 (65536 + 8192). The hit in slot 0,
				// snapped one grid step backward with sign -1, becomes the exit point, and the cut
				// starts.
				count = Physics2D.LinecastNonAlloc(currentPosition, previousTurnPosition, raycastRes, 65536+8192);
				if (count > 0)
				{
					positionOnPath.Set(raycastRes[0].point.x, raycastRes[0].point.y, 0);
					justifyPosition(ref positionOnPath, true, -1);
					isInAreaOfPlayer = false;
					cutController.startCut();
				}
			}
		}
		
		return isInAreaOfPlayer;
	}
	
	public Vector3 getPositionOnPath(bool forward)
	{
		return positionOnPath; 
	}
	
	//called in arrived each frame
	public bool IsOnPath()
	{
		// The target is recomputed only when no command is pending, since FixedUpdate has already
		// computed it for that command; the point test covers layers 10, 13 and 16.
		if (!CommandReceived) 
		{
			computeNearestTarget();
		}
		int count = Physics2D.OverlapPointNonAlloc(nearestTargetPosition, pointOverRes, 65536+8192+1024); 
		
		if (count > 0) {
			return true;
		} else {
			return false;
		}
	}
	
	public void stopMoving(bool justifyForward)
	{
		Vector3 position = transform.position;
		// With justifyForward true the player snaps to the grid line ahead in the current
		// direction, otherwise to the nearest one.
		justifyPosition(ref position, justifyForward, 1);
		transform.position = position;
		previousTurnPosition.Set(position.x, position.y);
		movingDirection = MovingDirection.None;
		movingCommand = MovingCommand.Stop;
		rigidbody2D.velocity = Vector2.zero;
	}
	
	private void justifyPosition(ref Vector3 position, bool forward, float sign)
	{
		// A sign above 0 rounds ahead along the movement direction, otherwise behind; e.g. moving
		// Down at y = 2.37 gives 2.3 with sign 1 and 2.4 with sign -1. Without forward, or with no
		// direction, x, y and z all round to the nearest 0.1.
		if (forward && movingDirection != MovingDirection.None)
		{
			switch (movingDirection)
			{
				case MovingDirection.Up:
					position.Set(position.x, ( (sign > 0) ? Mathf.Ceil(10.0f*position.y) : Mathf.Floor(10.0f*position.y) ) / 10.0f, position.z);
					break;
				case MovingDirection.Down:
					position.Set(position.x, ( (sign > 0) ? Mathf.Floor(10.0f*position.y) : Mathf.Ceil(10.0f*position.y) ) / 10.0f, position.z);
					break;
				case MovingDirection.Left:
					position.Set(( (sign > 0) ? Mathf.Floor(10.0f*position.x) : Mathf.Ceil(10.0f*position.x) ) / 10.0f, position.y,position.z);
					break;
				case MovingDirection.Right:
					position.Set(( (sign > 0) ? Mathf.Ceil(10.0f*position.x) : Mathf.Floor(10.0f*position.x) ) / 10.0f, position.y, position.z);
					break;
			}
		}
		else
		{
			position.Set( Mathf.Round(10.0f*position.x) / 10.0f, Mathf.Round(10.0f*position.y) / 10.0f, Mathf.Round(10.0f*position.z) / 10.0f );
		}
	}
	
	public void explode ()
	{
		manager.explode(transform.position.x, transform.position.y);
	}
	
	public void lightning(int i)
	{
		lightningController.startLightning(i);
	}
}
