using UnityEngine;

/// <summary>
/// Pooled explosion: Explode shows it at the point, and it hides itself after timeToLive.
/// </summary>
public class ExplosionController : MonoBehaviour {

	public float timeToLive = 0.5f;
	float time;

	void Update () {
		time += Time.deltaTime;
		if (time >= timeToLive) {
			gameObject.SetActive(false);
		}
	}

	public void Explode(float x, float y) {
		Vector3 pos = transform.position;
		pos.Set(x, y, transform.position.z);
		transform.position = pos;
		time = 0;
		gameObject.SetActive(true);
	}
}
