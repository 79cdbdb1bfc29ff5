using UnityEngine;

/// <summary>
/// While not paused, brings a random bonus every period ± spread seconds to a random point of the
/// playable area; with FarestPoint, to the one farthest from the marker of several such points.
/// </summary>
public class BonusBringer : MonoBehaviour {

	public ObjectsManager manager;
	public bool FarestPoint = true;
	public bool paused;
	public int candidates = 10;

	float period;
	float spread;
	float time;
	Vector2 min;
	Vector2 max;

	/// <summary>
	/// Points are drawn from the box around the field meshes, so it runs after the fields are built.
	/// </summary>
	public void init(float inPeriod, float inSpread) {
		period = inPeriod;
		spread = inSpread;
		time = period + Random.Range(-spread, spread);
		min.Set(float.MaxValue, float.MaxValue);
		max.Set(float.MinValue, float.MinValue);
		foreach (FieldController fc in manager.fillers.GetComponentsInChildren<FieldController>()) {
			foreach (Vector3 v in fc.gameObject.GetComponent<MeshFilter>().mesh.vertices) {
				min = Vector2.Min(min, v);
				max = Vector2.Max(max, v);
			}
		}
	}

	void FixedUpdate () {
		if (paused) {
			return;
		}
		time -= Time.fixedDeltaTime;
		if (time > 0) {
			return;
		}
		time = period + Random.Range(-spread, spread);

		// Up to 100 draws; an area too small to be hit in them gets no bonus this time.
		Vector2 marker = manager.player.transform.position;
		Vector2 best = Vector2.zero;
		float bestDistance = -1;
		int found = 0;
		for (int i = 0; i < 100 && found < (FarestPoint ? candidates : 1); ++i) {
			Vector2 p = new Vector2(Random.Range(min.x, max.x), Random.Range(min.y, max.y));
			if (!ClipperController.theOne.isInside(p)) {
				continue;
			}
			++found;
			float distance = (p - marker).sqrMagnitude;
			if (distance > bestDistance) {
				best = p;
				bestDistance = distance;
			}
		}
		if (found > 0) {
			// Type 0 is the lesson's own life bonus, so the draw starts at PlusLife.
			manager.PlaceBonus(best, (BonusController.BonusType)Random.Range(1, 5));
		}
	}
}
