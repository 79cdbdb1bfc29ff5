/*
 * Shows a floating bonus pickup whose sprite and tag are chosen by type. init must run before
 * setType, since it fetches the sprite renderer and starts the float clock; Update then bobs the
 * object around the y recorded by setInitial.
 */
using UnityEngine;

public class BonusController : MonoBehaviour {

	public enum BonusType
	{
		PlusLife_Teach = 0,
		PlusLife,
		PlusTime,
		Speed,
		EnemySlow
	}

	public Sprite plusLife;
	public Sprite plusTime;
	public Sprite playerSpeed;
	public Sprite enemySlow;

	public BonusType type;

	private SpriteRenderer spriteRend;
	private float floatingPeriod;
	private float time;
	private float deltaY = 0.1f;
	private float sign;
	private float startY;

	public Vector3 initialPosition;

	void Start () 
	{
		setInitial();
	}

	public void setInitial()
	{
		startY = transform.position.y;
		initialPosition = transform.position; 
	}

	public void init()
	{
		spriteRend = GetComponent<SpriteRenderer>();
		floatingPeriod = 1.1f;
		time = 0f;
		sign = 1;
	}

	void Update () 
	{
		// time ping-pongs between 0 and floatingPeriod by reflecting any overshoot; for example,
		// 1.05 plus a 0.1 step becomes 1.05 again and starts counting down.
		time += sign * Time.deltaTime;
		if (time >= floatingPeriod)
		{
			time = floatingPeriod - (time - floatingPeriod);
			sign = -1;
		}
		else
		if (time <= 0)
		{
			time = -time;
			sign = 1;
		}

		setPosition(TweenFunctions.inOutQuintic(time, startY, deltaY, floatingPeriod));

	}

	private void setPosition(float yPos)
	{
		Vector3 tempPosition = transform.position;
		tempPosition.y = yPos;
		transform.position = tempPosition;
	}

	public void setType(BonusType newType)
	{
		type = newType;
		switch (type)
		{
			case BonusType.PlusLife_Teach: 
				// The teaching variant is stored as plain PlusLife but keeps its own tag, so only
				// the tag tells the two apart.
				type = BonusType.PlusLife;
				spriteRend.sprite = plusLife;
				tag = "B_HEALTH_TEACH";
				break;
			case BonusType.PlusLife: 
				spriteRend.sprite = plusLife; 
				tag = "B_HEALTH";
				break;
			case BonusType.PlusTime: 
				spriteRend.sprite = plusTime; 
				tag = "B_TIME";
				break;
			case BonusType.Speed: 
				spriteRend.sprite = playerSpeed; 
				tag = "B_SPEED";
				break;
			case BonusType.EnemySlow: 
				spriteRend.sprite = enemySlow; 
				tag = "B_SLOWENEMY";
				break;
		}
	}
}
