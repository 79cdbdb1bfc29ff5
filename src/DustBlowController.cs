using UnityEngine;

/// <summary>
/// Pooled dust cloud: Blow shows it at the point, it drifts on with a part of the given velocity
/// and hides itself after timeToLive.
/// </summary>
public class DustBlowController : MonoBehaviour {

	public float timeToLive = 0.6f;
	public float drift = 0.3f;
	float time;
	Vector3 velocity;

	void Update () {
		time += Time.deltaTime;
		if (time >= timeToLive) {
			gameObject.SetActive(false);
		} else {
			transform.position += velocity * Time.deltaTime;
		}
	}

	public void Blow(float x, float y, Vector2 inVelocity) {
		Vector3 pos = transform.position;
		pos.Set(x, y, transform.position.z);
		transform.position = pos;
		velocity = inVelocity * drift;
		time = 0;
		gameObject.SetActive(true);
	}
}
