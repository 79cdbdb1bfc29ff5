/*
 * Builds the PlayLevel scene in code. It first sets which physics layers meet, then creates the
 * pools, the effect folders, the prefabs under an inactive Prefabs object, the marker, the HUD,
 * the pause button and the message board. Each of these is given to the ObjectsManager on the
 * Level object. The layer constants are used both in the collision rules and when objects are
 * made, so a changed number changes both. Path builds the small node paths used for the cut and
 * the borders, and the other private methods make the prefab and effect objects.
 */
using UnityEngine;
using static Scenes;

// The PlayLevel scene: the manager with its containers, pools and prefabs, the marker, the HUD, the pause
// button and the message board. The level itself comes from the map the manager loads.
static class PlayLevelScene {
	// The game's layers: its own numbers (8 acid, 10 walls, 12/13 borders, 15 cut, 18 bonus, 19 acid
	// border, 21 portal) and the host's choice for the rest.
	public const int UI = 5, Acid = 8, Marker = 9, Wall = 10, Enemy = 11, Solid = 12, Border = 13, Cut = 15, Perimeter = 17, Bonus = 18, AcidBorder = 19, Portal = 21;

	public static void Build () {
		// The marker slides along the borders and never meets the enemies' bodies; its perimeter meets only them; buttons meet nothing.
		foreach (int l in new[] { Enemy, Solid, AcidBorder }) {
			Physics2D.IgnoreLayerCollision(Marker, l);
		}
		// For Perimeter the third argument is true for every layer except Enemy, so the perimeter
		// meets only enemies. UI ignores all 32 layers, including itself at 5.
		for (int l = 0; l < 32; l++) {
			Physics2D.IgnoreLayerCollision(Perimeter, l, l != Enemy);
			Physics2D.IgnoreLayerCollision(UI, l);
		}

		Camera cam = MakeCamera();
		Transform prefabs = Make("Prefabs", null, 0, 0).transform;
		prefabs.gameObject.SetActive(false);

		// The bonus pool keeps its objects under itself. It starts with 6 and is told to add 2 at
		// a time, from a prefab held under the inactive Prefabs object.
		ObjectsPool pool = Make("BonusPool", null, 0, 0).AddComponent<ObjectsPool>();
		pool.prefix = "Bonus";
		pool.objectFolder = pool.transform;
		pool.objectPrefab = BonusPrefab(prefabs);
		pool.initCapacity = 6;
		pool.addCapacity = 2;
		TouchGesturesReceiver gestures = Make("Gestures", null, 0, 0).AddComponent<TouchGesturesReceiver>();
		FieldTimer timer = Make("Timer", null, 0, 0).AddComponent<FieldTimer>();
		BonusBringer bringer = Make("BonusBringer", null, 0, 0).AddComponent<BonusBringer>();
		LightningController lightning = Make("Lightning", null, 0, 0).AddComponent<LightningController>();
		Paint<MeshRenderer>(lightning.gameObject, Color.white);
		// The Clipper is made but not stored anywhere.
		Make("Clipper", null, 0, 0).AddComponent<ClipperController>();

		GameObject level = Make("Level", null, 0, 0);
		ObjectsManager m = level.AddComponent<ObjectsManager>();
		// The shaker is on the Level object and is given the scene's camera.
		level.AddComponent<CameraShaker>()._Camera = cam;
		m.enemies = Make("Spheres", level.transform, 0, 0);
		m.bonuses = Make("Bonuses", level.transform, 0, 0);
		m.fillers = Make("Fillers", level.transform, 0, 0);
		m.holes = Make("Holes", level.transform, 0, 0);
		m.acids = Make("Acids", level.transform, 0, 0);
		m.crystals = Make("Crystals", level.transform, 0, 0);
		m.walls = Make("Walls", level.transform, 0, 0);
		m.fillerPaths = Make("FillerPaths", level.transform, 0, 0);
		m.holePaths = Make("HolePaths", level.transform, 0, 0);
		m.acidPaths = Make("AcidPaths", level.transform, 0, 0);
		// The cut path is open, with ring false, on the Cut layer.
		m.cutPath = Path("CutPath", level.transform, Cut, false);
		// The effect folders hold 4 explosions, 8 bubbles and 3 dust blows, all made hidden.
		m.explosions = Pool<ExplosionController>("Explosions", level.transform, 4, Color.yellow);
		m.bubbles = Pool<BubbleController>("Bubbles", level.transform, 8, Color.green);
		m.dustblows = Pool<DustBlowController>("DustBlows", level.transform, 3, Color.gray);
		m.popups = Make("Popups", level.transform, 0, 0);
		// There are four hidden popups. Each uses its own TextMesh as its line, lives 1 and rises
		// at 0.5.
		for (int i = 0; i < 4; i++) {
			PopupMsgController p = Text("Popup " + i, m.popups.transform, 0, 0, "").gameObject.AddComponent<PopupMsgController>();
			p.line = p.GetComponent<TextMesh>();
			p.timeToLive = 1;
			p.upSpeed = 0.5f;
			p.gameObject.SetActive(false);
		}
		m.bonusPool = pool;
		m.bringer = bringer;
		m.timer = timer;
		m.commandsReceiver = gestures;
		// The manager and the bonus bringer refer to each other.
		bringer.manager = m;

		// Enemy prefabs differ only in size and colour: 0.2 for the simple and snake enemies, 0.25
		// for the square one, and 0.3 for both bombers.
		m.SimpleEnemyPrefab = EnemyPrefab("SimpleEnemy", prefabs, 0.2f, Color.red);
		m.SimpleSquareEnemyPrefab = EnemyPrefab("SimpleSquareEnemy", prefabs, 0.25f, new Color(1, 0, 1));
		m.BomberEnemyPrefab = EnemyPrefab("BomberEnemy", prefabs, 0.3f, Color.black);
		m.RoundBomberEnemyPrefab = EnemyPrefab("RoundBomberEnemy", prefabs, 0.3f, Color.gray);
		Transform snake = EnemyPrefab("SnakeEnemy", prefabs, 0.2f, Color.green);
		snake.gameObject.AddComponent<SnakeController>();
		// The snake gets four 0.15 trigger parts on the Enemy layer. PrintWatch prints the
		// positions of the snake's children as its body.
		for (int i = 0; i < 4; i++) {
			Trigger(Make("Part" + i, snake, 0, 0, 0.15f, 0.15f, Enemy));
			Paint<MeshRenderer>(snake.GetChild(i).gameObject, Color.green);
		}
		m.SnakeEnemyPrefab = snake;
		m.FieldBodyPrefab = BodyPrefab("FieldBody", prefabs, new Color(0, 0, 1)).transform;
		m.FieldPathPrefab = Path("FieldPath", prefabs, Border, true).transform;
		m.HoleBodyPrefab = BodyPrefab("HoleBody", prefabs, Color.black).transform;
		m.HolePathPrefab = Path("HolePath", prefabs, Border, true).transform;
		// Acid differs from the other bodies in its Acid layer, its trigger box collider and its
		// AcidController. Its path is a ring on the Acid layer.
		GameObject acid = BodyPrefab("AcidBody", prefabs, Color.green);
		acid.layer = Acid;
		acid.AddComponent<BoxCollider2D>().isTrigger = true;
		acid.AddComponent<AcidController>();
		m.AcidBodyPrefab = acid.transform;
		m.AcidPathPrefab = Path("AcidPath", prefabs, Acid, true).transform;
		GameObject wall = Make("Wall", prefabs, 0, 0, 1, 1, Wall);
		Paint<MeshRenderer>(wall, Color.white);
		m.WallPrefab = wall.transform;
		// The hole and crystal colours are handed over as materials for the manager to apply.
		m.initialHoleMaterial = Mat(Color.black);
		m.BlueCrystal = Mat(new Color(0, 0, 1));
		m.RedCrystal = Mat(Color.red);
		m.GreenCrystal = Mat(Color.green);
		// The crystal is a 0.3 trigger on the Portal layer. It has an Upper child 0.1 above it and
		// a Sparks particle system.
		GameObject crystal = Make("Crystal", prefabs, 0, 0, 0.3f, 0.3f, Portal);
		Trigger(crystal);
		Paint<MeshRenderer>(crystal, Color.white);
		CrystalController cc = crystal.AddComponent<CrystalController>();
		cc.upper = Make("Upper", crystal.transform, 0, 0.1f);
		Paint<MeshRenderer>(cc.upper, Color.white);
		cc.psys = Make("Sparks", crystal.transform, 0, 0).AddComponent<ParticleSystem>();
		m.CrystalPrefab = crystal.transform;
		m.infoControllerPrefab = InfoPrefab(prefabs);

		// The marker is 0.08 across on the Marker layer and has a Rigidbody2D. By the rules above,
		// it does not meet the Enemy, Solid or AcidBorder layers.
		GameObject marker = Make("Player", null, 0, 0, 0.08f, 0.08f, Marker);
		Paint<MeshRenderer>(marker, Color.green);
		marker.AddComponent<Rigidbody2D>();
		PlayerController player = marker.AddComponent<PlayerController>();
		player.manager = m;
		player.lightningController = lightning;
		marker.AddComponent<CutController>().filledMaterial = Mat(new Color(0, 1, 1));
		CommandsController commands = marker.AddComponent<CommandsController>();
		// The marker reads commands from the same gesture receiver the manager gets as
		// commandsReceiver.
		commands.source = CommandsController.CommandSourceType.Gestures;
		commands.commandsReceiver = gestures;
		// The 0.3 perimeter trigger is on the Perimeter layer, so it meets only enemies.
		Trigger(Make("PerimeterCollider", marker.transform, 0, 0, 0.3f, 0.3f, Perimeter));
		Make("PerimeterAnimation", marker.transform, 0, 0).AddComponent<Animator>();
		m.player = player;
		timer.player = player;

		// The HUD text sits near the top-left, and the clock is its child 2.6 to the right.
		BMGUIController gui = Text("GUI", null, -1.8f, 4.6f, "").gameObject.AddComponent<BMGUIController>();
		gui.manager = m;
		gui.timer = timer;
		gui.playerController = player;
		// The clock's colour is the one BMGUIController restores after the alert; the score label reads 0 until the first capture.
		Text("Clock", gui.transform, 2.6f, 0, "").color = new Color(1, 209f / 255f, 1);
		Text("Score", null, -1.8f, -4.6f, "SCORE:0").gameObject.AddComponent<BMGUIScore>().manager = m;

		// The pause button is on the UI layer, which ignores every layer. Its side controller
		// keeps it at the top-right with 0.5 margins.
		GameObject pause = Make("PauseButton", null, 0, 0, 0.8f, 0.8f, UI);
		Paint<MeshRenderer>(pause, Color.white);
		SimpleTouchableButton pb = pause.AddComponent<SimpleTouchableButton>();
		pb.mainCamera = cam;
		GUISideButtonController side = pause.AddComponent<GUISideButtonController>();
		side.mainCamera = cam;
		side.horizontalStickTo = GUISideButtonController.HorizontalStickTo.Right;
		side.verticalStickTo = GUISideButtonController.VerticalStickTo.Top;
		side.horizontalMargin = side.verticalMargin = 0.5f;
		m.pauseButton = pb;

		// The board wakes when the manager first shows it.
		GameObject board = Make("MessageBoard", null, 0, 0);
		Paint<MeshRenderer>(board, Color.gray);
		Text("Title", board.transform, 0, 2, "");
		// Start, Resume and Next share one spot at y 0.8, while Restart sits at -0.4 and Levels at
		// -1.6.
		Button("StartButton", board.transform, 0, 0.8f);
		Button("ResumeButton", board.transform, 0, 0.8f);
		Button("NextButton", board.transform, 0, 0.8f);
		Button("RestartButton", board.transform, 0, -0.4f);
		Button("LevelsButton", board.transform, 0, -1.6f);
		m.messageBoard = board.AddComponent<MessageBoardController>();
		m.messageBoard.manager = m;
		board.SetActive(false);
	}

	public static GameObject Button (string name, Transform parent, float x, float y) {
		// A white 2 by 0.8 button on the UI layer with a PushableButton. It is also used for the
		// info prefab's skip button.
		GameObject b = Make(name, parent, x, y, 2, 0.8f, UI);
		Paint<MeshRenderer>(b, Color.white);
		b.AddComponent<PushableButton>();
		return b;
	}

	// A path of two nodes whose first owns the colliders: open for the cut, or a ring of two for the borders.
	static PathOfNodes Path (string name, Transform parent, int triggerLayer, bool ring) {
		// An open path is marked under construction. Its ends are CN0 and CN1, its length is 2,
		// and only CN0 gets colliders, built as open. A ring also links CN1 back to CN0 and gives
		// CN1 ring colliders. It sets no end.
		PathOfNodes path = Make(name, parent, 0, 0).AddComponent<PathOfNodes>();
		path.isUnderConstruct = !ring;
		PathNode a = Make("CN0", path.transform, 0, 0).AddComponent<PathNode>();
		PathNode b = Make("CN1", path.transform, 1, 0).AddComponent<PathNode>();
		a.path = b.path = path;
		b.index = 1;
		a.setNextNode(b);
		b.previousNode = a;
		a.AddColliders(ring, triggerLayer);
		path.begin = a;
		path.length = 2;
		if (ring) {
			b.setNextNode(a);
			b.AddColliders(true, triggerLayer);
			a.previousNode = b;
		} else {
			path.end = b;
		}
		return path;
	}

	static GameObject BodyPrefab (string name, Transform prefabs, Color color) {
		// The body gets a MeshFilter with no mesh assigned here, a colour and a FieldController.
		GameObject body = Make(name, prefabs, 0, 0);
		body.AddComponent<MeshFilter>();
		Paint<MeshRenderer>(body, color);
		body.AddComponent<FieldController>();
		return body;
	}

	static Transform EnemyPrefab (string name, Transform prefabs, float size, Color color) {
		// Each enemy is a square of the given size on the Enemy layer, with a Rigidbody2D and an
		// EnemyController.
		GameObject e = Make(name, prefabs, 0, 0, size, size, Enemy);
		Paint<MeshRenderer>(e, color);
		e.AddComponent<Rigidbody2D>();
		e.AddComponent<EnemyController>();
		return e.transform;
	}

	static GameObject BonusPrefab (Transform prefabs) {
		// The bonus is a 0.3 trigger on the Bonus layer. Its four sprites differ only in name.
		GameObject b = Make("Bonus", prefabs, 0, 0, 0.3f, 0.3f, Bonus);
		Trigger(b);
		b.AddComponent<SpriteRenderer>();
		BonusController bc = b.AddComponent<BonusController>();
		bc.plusLife = new Sprite { name = "PlusLife" };
		bc.plusTime = new Sprite { name = "PlusTime" };
		bc.playerSpeed = new Sprite { name = "Speed" };
		bc.enemySlow = new Sprite { name = "EnemySlow" };
		return b;
	}

	// Effects shown from a pool: count hidden children of one kind.
	static GameObject Pool<T> (string name, Transform parent, int count, Color color) where T : MonoBehaviour {
		// Children are named after the folder and their index, for example "Explosions 0" to
		// "Explosions 3". The folder itself stays active.
		GameObject folder = Make(name, parent, 0, 0);
		for (int i = 0; i < count; i++) {
			GameObject e = Make(name + " " + i, folder.transform, 0, 0);
			Paint<MeshRenderer>(e, color);
			e.AddComponent<T>();
			e.SetActive(false);
		}
		return folder;
	}

	// The lesson's hand, message, its background and the skip button.
	static InformationController InfoPrefab (Transform prefabs) {
		GameObject info = Make("InformationController", prefabs, 0, 0);
		InformationController ic = info.AddComponent<InformationController>();
		Paint<MeshRenderer>(Make("Hand", info.transform, 0, 0), Color.white).gameObject.AddComponent<HandController>();
		// The background is black with alpha 0.7.
		Paint<MeshRenderer>(Make("InfoBackgroundPrefab", info.transform, 0, 0), new Color(0, 0, 0, 0.7f));
		GameObject message = Make("Message", info.transform, 0, 0);
		message.AddComponent<MessageController>();
		Text("Line1", message.transform, 0, 0.2f, "");
		Text("Line2", message.transform, 0, -0.2f, "");
		GameObject skip = Button("SkipButton", info.transform, 2, -4.4f);
		skip.AddComponent<SkipButtonController>();
		skip.SetActive(false);
		// The skip button is hidden before its controller is stored. GetComponent still finds
		// components on an inactive object.
		ic.skipButton = skip.GetComponent<SkipButtonController>();
		return ic;
	}
}
