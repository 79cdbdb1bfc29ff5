using UnityEngine;

// The scenes the game loads by name, and the small makers their builders share.
static class Scenes {
	public static void Register () {
		Host.RegisterScene("PlayLevel", PlayLevelScene.Build);
		Host.RegisterScene("Menu", MenuScene.Build);
		Host.RegisterScene("Levels", Program.BuildLevelsScene);
		Host.RegisterScene("TopPlayers", Program.BuildTopPlayers);
		Host.RegisterScene("EditRemoteInfo", Program.BuildEditRemoteInfo);
	}

	// The one DataHolder (it keeps itself through scene loads) with its audio player: music on itself, eight effect sources on its SFX child.
	public static void MakeDataHolder () {
		GameObject go = new GameObject("DataHolder");
		BG_AudioPlayer player = go.AddComponent<BG_AudioPlayer>();
		player.musicSource = go.AddComponent<AudioSource>();
		player.audioClips = Clips("Music", 3);
		player.SFXes = Clips("SFX", 12);
		GameObject sfx = Make("SFX", go.transform, 0, 0);
		for (int i = 0; i < 8; i++) {
			sfx.AddComponent<AudioSource>();
		}
		DataHolder dh = go.AddComponent<DataHolder>();
		dh.audioPlayer = player;
	}

	static AudioClip[] Clips (string name, int count) {
		AudioClip[] clips = new AudioClip[count];
		for (int i = 0; i < count; i++) {
			clips[i] = new AudioClip(name + i);
		}
		return clips;
	}

	public static Camera MakeCamera () {
		GameObject go = Make("Main Camera", null, 0, 0);
		go.transform.position = new Vector3(0, 0, -10);
		return go.AddComponent<Camera>();
	}

	// An object under parent at local (x, y) on the layer, with a w x h box when w > 0.
	public static GameObject Make (string name, Transform parent, float x, float y, float w = 0, float h = 0, int layer = 0) {
		GameObject go = new GameObject(name);
		go.layer = layer;
		if (parent != null) {
			go.transform.parent = parent;
		}
		go.transform.localPosition = new Vector3(x, y, 0);
		if (w > 0) {
			go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
		}
		return go;
	}

	public static BoxCollider2D Trigger (GameObject go) {
		BoxCollider2D box = go.GetComponent<BoxCollider2D>();
		box.isTrigger = true;
		return box;
	}

	public static TextMesh Text (string name, Transform parent, float x, float y, string text) {
		TextMesh t = Make(name, parent, x, y).AddComponent<TextMesh>();
		t.text = text;
		return t;
	}

	public static Material Mat (Color color) {
		Material m = new Material();
		m.color = color;
		return m;
	}

	// A renderer with its own material of the color.
	public static T Paint<T> (GameObject go, Color color) where T : Renderer {
		T r = go.AddComponent<T>();
		r.material = Mat(color);
		return r;
	}
}
