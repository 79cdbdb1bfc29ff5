/*
 * Animates one pooled amoeba that drifts vertically across the screen with waving tails and a
 * glancing eye. A spawner calls init after taking it from a pool. FixedUpdate then loops a phase
 * timer that drives all tail chunks and steps the eye on its own random timer. Once the amoeba
 * leaves the ±7 vertical band, FixedUpdate resets its scale and returns it to parentPool.
 */
using UnityEngine;

public class AmoebaController : MonoBehaviour {
	public ObjectsPool parentPool;
	
	public Rigidbody2D rigidBody;
	
	public Transform eye;
	
	public Transform tail1Chunk1;
	public Transform tail1Chunk2;
	public Transform tail1Chunk3;
	
	public Transform tail2Chunk1;
	public Transform tail2Chunk2;
	public Transform tail2Chunk3;
	
	public Transform tail3Chunk1;
	public Transform tail3Chunk2;
	public Transform tail3Chunk3;
	
	float time;
	
	float eyeTime;
	float eyeMoveTime;
	float eyeTargetPosition;
	
	/// <summary>
	/// Seconds per tail wave. init scales it, and FixedUpdate restores 0.5 on despawn so a reused
	/// object does not compound earlier scales.
	/// </summary>
	float cycleTime = 0.5f;
	
	float limitYAbs = 7f;
	
	public void init(bool top, ObjectsPool amoebasPool, int level, float scal) {
		cycleTime = cycleTime * scal;
		
		parentPool = amoebasPool;
		
		Vector3 position = this.transform.position;
		Vector2 velocity = Vector3.zero;
		// For example, scal 0.5 gives speeds of 0.4 to 2.4, and scal 2 gives 0.25 to 1.8.
		float min = Mathf.Min(0.5f / scal, 0.4f);
		float max = Mathf.Max(1.2f / scal, 1.8f);
		
		if(top) {
			position.y = limitYAbs - 0.5f;
			velocity.y = Random.Range(-1f * max, -1f * min);	
		}else{
			position.y = 0.5f - limitYAbs;
			velocity.y = Random.Range(min, max);
		}
		
		position.x = Random.Range(-9f, 9f);
		
		if(Mathf.Abs(position.x) > 7) {
			velocity.x = (position.x < 0f ? 1 : -1) * Random.Range(0.1f, 2.5f);
		}else{
			velocity.x = Random.Range(-1f, 1f);
		}
		
		// Depth follows the level, with 2 added above level 100: level 150 gives 1.01 + 2 + 1.5 =
		// 4.51.
		position.z = 1.01f + (level > 100 ? 2f : 0f) + level * .01f;
		
		
		this.transform.position = position;
		
		this.rigidbody2D.velocity = velocity;
		
		this.rigidbody2D.transform.up = this.rigidbody2D.velocity;
	}
	
	// Use this for initialization
	void Start () {
		time = Random.Range(0f, 0.5f);
	}
	
	void FixedUpdate () 
	{
		if(Mathf.Abs(this.transform.position.y) > limitYAbs) {
			this.transform.localScale = Vector3.one;
			
			cycleTime = 0.5f;
			parentPool.ReturnItem(this.gameObject);
		}
		
		time += Time.fixedDeltaTime;
		if(time >= cycleTime) {
			time -= cycleTime;
		}
		
		updateTail();
		updateEye();
	}
	
	void updateTail() {
		float currentTime = time;
		// Each further chunk lags a quarter cycle behind the previous one, so the wave travels
		// down the tail.
		float dTime = -.25f;
		
		updateTailChunk(currentTime / cycleTime, tail1Chunk1, 0.2f);
		updateTailChunk(currentTime / cycleTime + dTime, tail1Chunk2, 0.22f);
		updateTailChunk(currentTime / cycleTime + dTime * 2f, tail1Chunk3, 0.26f);
		
		updateTailChunk(currentTime / cycleTime, tail2Chunk1, 0.2f);
		updateTailChunk(currentTime / cycleTime + dTime, tail2Chunk2, 0.22f);
		updateTailChunk(currentTime / cycleTime + dTime * 2f, tail2Chunk3, 0.26f);
		
		updateTailChunk(currentTime / cycleTime, tail3Chunk1, 0.2f);
		updateTailChunk(currentTime / cycleTime + dTime, tail3Chunk2, 0.22f);
		updateTailChunk(currentTime / cycleTime + dTime * 2f, tail3Chunk3, 0.26f);
	}
	
	void updateTailChunk(float currentTime, Transform tailChunk, float multiplier) {
		float xValue = 0f;
		
		// Wraps the phase back into 0..1. For example, phase 0.1 minus the third chunk's 0.5 gives
		// -0.4, which becomes 0.6.
		if(currentTime > 1) {
			currentTime--;
		}
		if(currentTime < 0) {
			currentTime++;
		}
		
		if(currentTime > .5f) {
			xValue = TweenFunctions.inOutQuintic(currentTime - 0.5f, -0.25f, .5f, .5f);
		}else{
			xValue = TweenFunctions.inOutQuintic(currentTime, 0.25f, -.5f, .5f);
		}
		Vector3 tailPos = tailChunk.localPosition;
		tailPos.x = xValue * multiplier;
		tailChunk.localPosition = tailPos;
	}
	
	void updateEye() {
		// The eye moves only in the first 0.3 s of each 1 to 3 s period, stepping 0.02 per fixed
		// step toward a multiple of 0.02.
		if(eyeTime <= 0f) {
			eyeTime = Random.Range(1f, 3f);
			eyeMoveTime = eyeTime - .3f;
			eyeTargetPosition = Mathf.Round(Random.Range(-0.3f, 0.3f) * 50f) / 50f;
		}else{
			eyeTime -= Time.fixedDeltaTime;
			if(eyeTime >= eyeMoveTime) {
				Vector3 eyePos = eye.localPosition;
				if(Mathf.Abs(eyePos.x - eyeTargetPosition) > 0.02f) {
					if(eyePos.x > eyeTargetPosition) {
						eyePos.x -= .02f;
					} else {
						eyePos.x += .02f;
					}
				}
				eye.localPosition = eyePos;
			}
		}
	}
}
