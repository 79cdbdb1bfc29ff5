/*
 * Teleports the player between paired crystals, then puts both on cooldown. startCharge and
 * endCharge each call the twin, and the charging flag checked on entry stops the pair from calling
 * each other endlessly. While charging, the crystal is greyed, its upper part is cleared and its
 * particles stop, and FixedUpdate restores it after chargeTime seconds.
 */
using UnityEngine;

public class CrystalController : MonoBehaviour {

	private float time;
	private static float chargeTime = 3.0f;
	public bool charging;

	public TeleportInfo.TeleportColor teleColor;
	public CrystalController twin;
	private Color tempColor;
	private Color tempColorUpper;
	public ParticleSystem psys;
	public GameObject upper;
	public ObjectsManager man;

	void FixedUpdate()
	{
		if (charging)
		{
			time -= Time.fixedDeltaTime;
			if (time <= 0)
			{
				endCharge();
			}
		}
	}

	public void teleport(PlayerController player)
	{
		if (charging) {return;}
		Vector3 newPos = player.transform.position;
		// Dust is blown at the old position before the player moves; only x and y are taken from
		// the twin, and z is kept.
		man.dustBlow(newPos, player.rigidbody2D.velocity);
		newPos.x = twin.transform.position.x;
		newPos.y = twin.transform.position.y;
		player.transform.position = newPos;
		startCharge();
	}

	public void startCharge()
	{
		if (charging) {return;}
		charging = true;
		time = chargeTime;
		psys.enableEmission = false;
		// The colors are saved so endCharge can restore them.
		tempColor = gameObject.renderer.material.GetColor("_Color");
		tempColorUpper = upper.renderer.material.GetColor("_Color");
		gameObject.renderer.material.SetColor("_Color", Color.gray);
		upper.renderer.material.SetColor("_Color", Color.clear);
		twin.startCharge();
	}

	public void endCharge()
	{
		if (!charging) {return;}
		charging = false;
		psys.enableEmission = true;
		gameObject.renderer.material.SetColor("_Color", tempColor);
		upper.renderer.material.SetColor("_Color", tempColorUpper);
		twin.endCharge();
	}
}
