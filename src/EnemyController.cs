using UnityEngine;

/// <summary>
/// A ball that bounces about the field. Touching the cut line, or the marker while it is cutting,
/// costs the player a life.
/// </summary>
public class EnemyController : MonoBehaviour {

	public Vector2 initialSpeed;
	ObjectsManager man;
	Vector2 pausedSpeed;

	/// <summary>
	/// The enemy already hangs under the manager's enemies object.
	/// </summary>
	public void init () {
		man = transform.parent.parent.GetComponent<ObjectsManager>();
		rigidbody2D.velocity = Vector2.zero;
	}

	public void launch () {
		rigidbody2D.velocity = initialSpeed;
	}

	public void pause () {
		pausedSpeed = rigidbody2D.velocity;
		rigidbody2D.velocity = Vector2.zero;
	}

	public void resume () {
		rigidbody2D.velocity = pausedSpeed;
	}

	public void MulSpeedMagnitude (float coeff) {
		rigidbody2D.velocity *= coeff;
	}

	public void blow () {
		man.explode(transform.position.x, transform.position.y);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// The cut line is on layer 15; the marker's perimeter, a child of the marker, is there only while
	/// it is attackable.
	/// </summary>
	void OnTriggerEnter2D (Collider2D other) {
		PlayerController player = man.player;
		if (player.dizzy || man.state != ObjectsManager.State.Playing) {
			return;
		}
		if (other.gameObject.layer == 15 || player.attackable && other.transform.parent == player.transform) {
			player.explode();
			player.decreaseLives(1);
		}
	}
}
