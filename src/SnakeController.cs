using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A snake: its head is the enemy on this object, and the children are the body parts that follow
/// the head's trail, spacing apart.
/// </summary>
public class SnakeController : MonoBehaviour {

	public float spacing = 0.15f;
	Transform[] body;
	List<Vector3> trail;

	public void initialize (EnemyInfo info) {
		body = new Transform[transform.childCount];
		for (int i = 0; i < body.Length; ++i) {
			body[i] = transform.GetChild(i);
		}
		trail = new List<Vector3>();
		trail.Add(new Vector3(info.initialPosition.x, info.initialPosition.y, -0.1f));
	}

	/// <summary>
	/// The trail runs from the head (first) back; a part short of trail waits at its end.
	/// </summary>
	void Update () {
		if (transform.position != trail[0]) {
			trail.Insert(0, transform.position);
		}
		int k = 0;
		float walked = 0;
		for (int i = 0; i < body.Length; ++i) {
			float at = spacing * (i + 1);
			while (k + 1 < trail.Count && walked + (trail[k + 1] - trail[k]).magnitude < at) {
				walked += (trail[k + 1] - trail[k]).magnitude;
				++k;
			}
			Vector3 p = trail[k];
			if (k + 1 < trail.Count) {
				p += (trail[k + 1] - trail[k]).normalized * (at - walked);
			}
			body[i].position = p;
		}
		if (trail.Count > k + 2) {
			trail.RemoveRange(k + 2, trail.Count - k - 2);
		}
	}
}
