/*
 * Spawns amoebas from two pools at random intervals: the first fixed step emits four at once, and
 * after that one every 0.1 to 1.9 seconds. Each emission picks a pool, start edge, depth level and
 * size, then calls AmoebaController.init.
 */
using UnityEngine;

public class AmoebasController : MonoBehaviour {
	
	public ObjectsPool amoebasPool1;
	public ObjectsPool amoebasPool2;
	
	
	float time;
	int emitCount;
	
	// Use this for initialization
	void Start () {
		time = 0;
		emitCount = 4;
	}
	
	void FixedUpdate () {
		time -= Time.fixedDeltaTime;
		if(time <= 0) {
			time = Random.Range(.1f, 1.9f);
			
			for(int i = 0; i < emitCount; i++) {
				emitAmoeba();
			}
			
			emitCount = 1;
		}
	}
	
	void emitAmoeba() {
		// The integer overload returns 1 to 7. Values 5 to 7 start at the top, and 2, 4 and 6
		// choose amoebasPool1.
		float rand = Random.Range(1, 8);
		
		bool top = rand > 4f ? true : false;
		bool pool1 = rand == 2f || rand == 4f || rand == 6f || rand == 8f ? true : false;
		int level = Random.Range(1, 200);
		
		GameObject amoebaGO = null;
		AmoebaController amoebaController;
		float scal = Random.Range(.5f, 2f);
		Vector3 scale = Vector3.one;
		
		if(pool1) {
			// Emits only while the pool reports at least two available items; otherwise this
			// emission is skipped.
			if(amoebasPool1.avaialble <= 1) {
				return;
			}
			amoebaGO = amoebasPool1.GetItem();
			
			amoebaGO.transform.parent = this.transform;
			amoebaGO.SetActive(true);
			
			
			scale *= scal;
			amoebaGO.transform.localScale = scale;
			amoebaController = amoebaGO.GetComponent<AmoebaController>();
			
			amoebaController.init(top, amoebasPool1, level, scal);
		}else{
			if(amoebasPool2.avaialble <= 1) {
				return;
			}
			amoebaGO = amoebasPool2.GetItem();
			
			amoebaGO.transform.parent = this.transform;
			amoebaGO.SetActive(true);
			
			scale *= scal;
			amoebaGO.transform.localScale = scale;
			amoebaController = amoebaGO.GetComponent<AmoebaController>();
			
			amoebaController.init(top, amoebasPool2, level, scal);
		}
	}
}
