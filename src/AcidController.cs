/*
 * Spawns bubble effects around an acid spot on timers and, when the spot is killed, hides the
 * spot, its path and any live bubbles and awards points by type. init must run before FixedUpdate
 * spawns anything, because it stores the manager whose bubble call places each bubble; Start only
 * randomizes the first delay. Mines never spawn. Small spots run one bubble stream; the other
 * types run two independent timers, one offsetting below or left of initialPosition and one above
 * or right.
 */
using UnityEngine;

public class AcidController : MonoBehaviour {

	public AcidInfo.AcidType type;

	public Vector2 initialPosition;
	public PathOfNodes relatedPath;

	/// <summary>
	/// Countdown in seconds to the first stream's next spawn; Start seeds it to 0.2–2 s so spots do
	/// not bubble in step.
	/// </summary>
	private float time;
	/// <summary>
	/// Countdown for the second stream; it starts at zero, so a Horizontal, Vertical or Large spot
	/// spawns its second bubble on the first fixed step.
	/// </summary>
	private float time2;
	public ObjectsManager man;

	private BubbleController currentBulb;
	private BubbleController currentBulb2;
	
	void Start () {
		time = Random.Range(0.2f, 2f);
	}

	public void init(ObjectsManager inMan)
	{
		man = inMan;
		FieldController field = GetComponent<FieldController>();
		relatedPath = field.initialPath;
	}

	void FixedUpdate ()
	{
		if (type != AcidInfo.AcidType.Mine)
		{
			// First bubble
			if (time>0)
			{
				time -= Time.fixedDeltaTime;
			}
			else
			{
				switch (type)
				{
					case AcidInfo.AcidType.Small: 
						currentBulb = man.bulb(initialPosition.x, initialPosition.y);
						break;

					case AcidInfo.AcidType.Horizontal: 
						currentBulb = man.bulb(initialPosition.x  + Random.Range(-0.4f, -0.2f),  initialPosition.y);
						break;

					case AcidInfo.AcidType.Vertical: 
						currentBulb = man.bulb(initialPosition.x,  
						                       initialPosition.y  + Random.Range(-0.4f, -0.2f));
						break;

					case AcidInfo.AcidType.Large: 
						currentBulb = man.bulb(initialPosition.x  + Random.Range(-0.4f, 0.4f), 
						                       initialPosition.y  + Random.Range(-0.4f, -0.2f));
						break;
				}
				// The next spawn is 2.5–8 s later.
				time = Random.Range(2.5f, 8f);
			}

			if (type != AcidInfo.AcidType.Small)
			{
				// Second bubble
				if (time2>0)
				{
					time2 -= Time.fixedDeltaTime;
				}
				else
				{
					switch (type)
					{
						case AcidInfo.AcidType.Horizontal: 
							currentBulb2 = man.bulb(initialPosition.x  + Random.Range(0.2f, 0.4f),  initialPosition.y);
							break;
							                       
						case AcidInfo.AcidType.Vertical: 
							currentBulb2 = man.bulb(initialPosition.x,  
							                       initialPosition.y  + Random.Range(0.2f, 0.4f));
							break;
							                       
						case AcidInfo.AcidType.Large: 
							currentBulb2 = man.bulb(initialPosition.x  + Random.Range(-0.4f, 0.4f), 
							                       initialPosition.y  + Random.Range(0.2f, 0.4f));
							break;
					}
					time2 = Random.Range(3f, 7.5f);
				}

			}
		}
	}

	public void kill()
	{
		// A bubble may already have hidden itself after its lifetime, so only active ones are
		// ended.
		if ((currentBulb != null)&&(currentBulb.gameObject.activeSelf))
		{
			currentBulb.EndAnimation();
		}

		if ((currentBulb2 != null)&&(currentBulb2.gameObject.activeSelf))
		{
			currentBulb2.EndAnimation();
		}
	
		gameObject.SetActive(false);
		relatedPath.gameObject.SetActive(false);
		// Types outside the switch keep the default of 1 point; for example, a Large spot adds 20
		// and pops "+20" at its position.
		int score = 1;
		switch (type)
		{
		case AcidInfo.AcidType.Small: score = 5; break;
		case AcidInfo.AcidType.Horizontal: score = 10; break;
		case AcidInfo.AcidType.Vertical: score = 10; break;
		case AcidInfo.AcidType.Large: score = 20; break;
		}
		man.addScore(score);
		man.popup("+"+score, initialPosition.x, initialPosition.y);
	}

}
