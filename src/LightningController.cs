using UnityEngine;

/// <summary>
/// Flashes its renderer: the opacity jumps to 0.3 per strength point and fades out over flashTime.
/// </summary>
public class LightningController : MonoBehaviour {

	public float flashTime = 0.4f;
	float time;
	float peak;

	void Start () {
		SetOpacity(0);
	}

	void Update () {
		if (time <= 0) {
			return;
		}
		time -= Time.deltaTime;
		SetOpacity(time > 0 ? TweenFunctions.linear(flashTime - time, peak, -peak, flashTime) : 0);
	}

	public void startLightning(int strength) {
		peak = Mathf.Min(0.3f * strength, 1f);
		time = flashTime;
		SetOpacity(peak);
	}

	void SetOpacity(float opacity) {
		Color color = renderer.material.color;
		color.a = opacity;
		renderer.material.color = color;
	}
}
