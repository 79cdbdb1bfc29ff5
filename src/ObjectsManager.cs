/*
 * Builds and runs one level scene from a saved LevelMap. It turns the map into field, hole, acid,
 * crystal-pair, enemy and bonus objects, and seeds the clipper with field meshes as subject
 * polygons and hole meshes as clip polygons. During play it tracks the filled percentage and
 * score, decides the win, and saves results. FixedUpdate drives the timed speed multipliers, the
 * post-win life-bonus countdown and the staggered enemy blow-ups. Start must set state to Paused
 * before it calls restoreFromMap, because that method does nothing while Playing. Explosions,
 * bubbles, popups and dust effects come from child objects that are reused whenever they are
 * inactive.
 */
using System;
using System.Collections.Generic;
using ClipperLib;
using UnityEngine;

public class ObjectsManager : MonoBehaviour {
	public enum State {
		Paused, Playing, Won, Lost
	}
	
	/// <summary>
	/// Starts as Playing but Start switches it to Paused before loading, and only pauseAll,
	/// resumeAll and checkWin change it later.
	/// </summary>
	public State state = State.Playing;
	
	[SerializeField]
	public LevelInfo levelInfo = new LevelInfo();
	
	/// <summary>
	/// Total area to fill: the sum of field squares minus hole squares minus hole-path squares,
	/// computed once in Start.
	/// </summary>
	public float fullSquare;
	public float filledSquare;

	public PathOfNodes cutPath;

	public GameObject enemies;
	public GameObject bonuses;
	public GameObject fillers;
	public GameObject holes;
	public GameObject acids;
	public GameObject crystals;
	/// <summary>
	/// Keyed by each crystal's GameObject name (e.g. "Crystal 0 FIRST"), so teleportPlayer can find
	/// a gate from the name it is given.
	/// </summary>
	Dictionary<string, CrystalController> crystalDict;
	public GameObject walls;
	public GameObject fillerPaths;
	public GameObject holePaths;
	public GameObject acidPaths;
	
	/// <summary>
	/// One random trigger time per entry of enemyList, sized in Start after the enemies are
	/// restored; blowEnemies fills it and FixedUpdate reads it.
	/// </summary>
	float[] blowTimes;
	float blowDuration;
	float blowTime;
	bool enemyBlow = false;
	public GameObject explosions;
	private List<ExplosionController> explosionList;
	public GameObject bubbles;
	private List<BubbleController> bubblesList;
	public GameObject popups;
	private List<PopupMsgController> popupsList;
	public GameObject dustblows;
	private List<DustBlowController> dustBlowsList;
	
	private ClipperController clipperConroller;
	
	public FieldTimer  timer;
	public PlayerController player;
	public MessageBoardController messageBoard;
	private EnemyController[] balls;
	private CameraShaker shaker;
	
	public SimpleTouchableButton pauseButton;
	public TouchGesturesReceiver commandsReceiver;
	
	public  Transform SimpleEnemyPrefab;
	public  Transform SimpleSquareEnemyPrefab;
	public  Transform BomberEnemyPrefab;
	public  Transform RoundBomberEnemyPrefab;
	public  Transform SnakeEnemyPrefab;
	public  Transform HoleBodyPrefab;
	public  Transform HolePathPrefab;
	public  Transform FieldBodyPrefab;
	public  Transform FieldPathPrefab;	
	public  Transform WallPrefab;
	public  Transform AcidBodyPrefab;
	public  Transform AcidPathPrefab;
	public  Material initialHoleMaterial;
	public  Transform CrystalPrefab;
	public  Material BlueCrystal;
	public  Material RedCrystal;
	public  Material GreenCrystal;
	
	/// <summary>
	/// Tag put on the path colliders and hole bodies that a map load creates.
	/// </summary>
	private static string initTag = "I";
	
	public InformationController infoControllerPrefab;
	public InformationController infoController;

	/// <summary>
	/// Current speed factors of the active multipliers; at expiry FixedUpdate divides by them to
	/// undo the boost.
	/// </summary>
	private float enemiesCoeff = 1;
	private float playerCoeff = 1;
	private float playerMultiplierTime;
	private float enemiesMultiplierTime;
	private bool playerTimer;
	private bool enemiesTimer;
	
	private List<EnemyController> enemyList;
	
	public ObjectsPool bonusPool;
	public BonusBringer bringer;
	
	/// <summary>
	/// Points paid per remaining life after a win; getLifeBonus and the FixedUpdate countdown both
	/// use it.
	/// </summary>
	private int lifeBonusVal = 50;
	private bool lifeBonus;
	/// <summary>
	/// Set together with lifeBonus so that, once the countdown ends, FixedUpdate waits a little
	/// longer before it shows the Win board.
	/// </summary>
	private bool additionalPause;
	private float lifeBonusTime;

	void Start() {
		playerTimer = false;
		enemiesTimer = false;

		enemyList = new List<EnemyController> ();
		
		pauseButton.action = pauseAll;
		
		crystalDict = new Dictionary<string, CrystalController>();
		
		// Must come before restoreFromMap below; otherwise the default Playing state would make it
		// return without loading the map.
		state = State.Paused;
		
		shaker = gameObject.GetComponent<CameraShaker>();

		explosionList = new List<ExplosionController>();
		// Caches the effect controllers under each container once, so the effect methods can pick
		// an inactive one without searching again.
		for (int i = 0; i < explosions.transform.childCount; ++i) {
			GameObject expl = explosions.transform.GetChild(i).gameObject;
			explosionList.Add(expl.GetComponent<ExplosionController>());
		}
		
		bubblesList = new List<BubbleController>();
		for (int i = 0; i < bubbles.transform.childCount; ++ i) {
			GameObject bulb = bubbles.transform.GetChild(i).gameObject;
			bubblesList.Add(bulb.GetComponent<BubbleController>());
		}
		
		popupsList = new List<PopupMsgController>();
		for (int i = 0; i < popups.transform.childCount; ++ i) {
			GameObject popup = popups.transform.GetChild(i).gameObject;
			popupsList.Add(popup.GetComponent<PopupMsgController>());
		}
		
		dustBlowsList = new List<DustBlowController>();
		for (int i = 0; i < dustblows.transform.childCount; ++ i) {
			GameObject dustblow = dustblows.transform.GetChild(i).gameObject;
			dustBlowsList.Add(dustblow.GetComponent<DustBlowController>());
		}

		clipperConroller = ClipperController.theOne;
		DataHolder dataHolder = DataHolder.getInstance();
		LevelMap map = new LevelMap();

		// The level name is the prefix plus the level number padded to three digits, e.g. level 7
		// becomes prefix + "007".
		map.Load(dataHolder.levelPrefix + dataHolder.levelToLoad.ToString("000"), this);
		restoreFromMap(map);
		
		if (levelInfo.number >= 5) {
			InterstitialController.doShowAds = true;
		} else {
			InterstitialController.doShowAds = false;
		}
		
		// Only enemies that exist at this point are held in balls, and only they are paused and
		// resumed by stopAll and resumeAll.
		balls = enemies.transform.GetComponentsInChildren<EnemyController>();
		foreach (EnemyController b in balls) {
			b.launch();
		}
		
		fullSquare = 0;
		List<IntPoint> polygon;
		FieldController[] fields = fillers.GetComponentsInChildren<FieldController>();
		// Each field mesh vertex is converted with getForClipper to clipper integer coordinates,
		// and the polygon is added as a subject; holes below are added as clip polygons.
		foreach (FieldController fc in fields) {
			fullSquare += fc.Square;
			polygon = new List<IntPoint>();
			Mesh mesh = fc.gameObject.GetComponent<MeshFilter>().mesh;
			foreach (Vector3 v in mesh.vertices) {
				polygon.Add(new IntPoint(ClipperController.getForClipper(v.x), ClipperController.getForClipper(v.y)));
			}
			clipperConroller.AddPath(polygon, PolyType.ptSubject);
		}
		
		FieldController[] holesFields = holes.GetComponentsInChildren<FieldController>();
		foreach (FieldController fc in holesFields) {
			fullSquare -= fc.Square;
			
			polygon = new List<IntPoint>();
			Mesh mesh = fc.gameObject.GetComponent<MeshFilter>().mesh;
			foreach (Vector3 v in mesh.vertices) {
				polygon.Add(new IntPoint(ClipperController.getForClipper(v.x), ClipperController.getForClipper(v.y)));
			}
			clipperConroller.AddPath(polygon, PolyType.ptClip);
		}
		
		PathOfNodes[] holePathsArray = holePaths.GetComponentsInChildren<PathOfNodes>();
		foreach (PathOfNodes hp in holePathsArray) {
			fullSquare -= hp.getSquare();
			
			// Runs two passes for each hole path, with setInitialFromResult in between, so the
			// second pass works on the result of the first.
			clipperConroller.addExcludeCirclePath(hp, 0, 2);
			clipperConroller.execute(true);
			clipperConroller.setInitialFromResult();
			clipperConroller.addExcludeCirclePath(hp, 1, 2);
			clipperConroller.execute(true);
		}
		
		// With no hole paths the loop above never runs execute, so several fields still get one
		// clipper run here.
		if (holePathsArray.Length == 0 && fields.Length > 1) {
			clipperConroller.execute(true);
		}
		
		filledSquare = 0;
		levelInfo.current_score = 0;
		levelInfo.current_percentage = 0;
		
		DataHolder dh = DataHolder.getInstance();
		levelInfo.highscore = dh.getHighscore(dh.levelToLoad);
		
		player.lives = levelInfo.initialLives;
		
		timer.initialTime = levelInfo.lifeTime;
		timer.startTimer(timer.initialTime);

		// Level 0 gets the scenario-driven info controller and different bringer settings than
		// every other level.
		if (levelInfo.number == 0) {
			setupInfoController();
			infoController.switchNextScenarioPart();

			bringer.init(3000, 1000);
		} else {
			bringer.init(45, 15);
			bringer.FarestPoint = false;
		}
		
		// The start screen shows once: the level stays stopped behind the board and the flag is
		// cleared so the next load starts playing at once.
		if (dh.showStartInfo) {
			stopAll();
			showBoard(MessageBoardController.BoardType.StartScreen);
			dh.showStartInfo = false;
		} else {
			InterstitialController.loadInterstitial();
			state = State.Playing;
		}
		
		// Sized only now, after restoreFromMap has filled enemyList, so blowEnemies has one slot
		// per restored enemy.
		blowTimes = new float[enemyList.Count];

		updateBlocksPosition();
		// Leaves music alone if clip 1 is already playing, so reloading a level does not restart
		// it.
		if (dataHolder.audioPlayer.nowPlaying != 1) {
			dataHolder.PlayClip(1);
		}
	}
	
	public void loadLevelWithAds(string levelName) {
		// Loads the level itself only when showInterstitial returns false.
		if (!InterstitialController.showInterstitial(levelName)) {
			Application.LoadLevel (levelName);
		}
	}

	/// <summary>
	/// Maps the level number to a block of fifteen levels: 0 stays 0, 1 to 15 give 1, 16 to 30 give
	/// 2, and so on up to 75; anything above 75 falls back to 0. Level 16, for example, gives block
	/// 2. The block is saved only when it changes.
	/// </summary>
	private void updateBlocksPosition() {
		int block;
		if (levelInfo.number == 0) {
			block = 0;
		} else if (levelInfo.number <= 15) {
			block = 1;
		} else if (levelInfo.number <= 30) {
			block = 2;
		} else if (levelInfo.number <= 45) {
			block = 3;
		} else if (levelInfo.number <= 60) {
			block = 4;
		} else if (levelInfo.number <= 75) {
			block = 5;
		} else {
			block = 0;
		}
		
		DataHolder dh = DataHolder.getInstance();
		if (dh.currentBlock != block) {
			dh.saveCurrentBlock(block);
		}
	}

	public void switchNextScenarioPart() {
		infoController.switchNextScenarioPart();
	}

	/// <summary>
	/// The new controller is parented under this object and gets a back reference through man, so
	/// its scenario can call back into the manager.
	/// </summary>
	private void setupInfoController() {
		infoController = Instantiate(infoControllerPrefab) as InformationController;
		infoController.transform.parent = transform;
		infoController.setupInfoObjects();
		infoController.man = this;
	}
	
	/// <summary>
	/// The first call sets the factor and scales the player. A call while the boost is running only
	/// resets the remaining time to the new value; it keeps the old factor and does not stack. With
	/// coeff 2 the speed doubles, and FixedUpdate later multiplies by 1/2.
	/// </summary>
	public void PlayerSpeedMultiplier(float coeff, float time) {
		if (!playerTimer) {
			playerCoeff = coeff;
			player.MulSpeedMagnitude(playerCoeff);
			playerMultiplierTime = time;
			playerTimer = true;
		} else {
			playerMultiplierTime = time;
		}
	}

	/// <summary>
	/// Works like PlayerSpeedMultiplier but scales every enemy in enemyList. Enemies added to that
	/// list after this call are not scaled, yet they are divided at expiry.
	/// </summary>
	public void EnemySpeedMultiplier(float coeff, float time) {
		if (!enemiesTimer) {
			enemiesCoeff = coeff;
			enemiesMultiplierTime = time;
			enemiesTimer = true;
			foreach (EnemyController ec in enemyList) {
				ec.MulSpeedMagnitude(enemiesCoeff);
			}
		} else {
			enemiesMultiplierTime = time;
		}
	}
	
	/// <summary>
	/// Steps all timers at the fixed step. The life-bonus and blow-up sequences run in any state,
	/// including Won, while the speed multipliers count down only when not Paused.
	/// </summary>
	void FixedUpdate() {
		// life bonus
		if (lifeBonus) {
			lifeBonusTime -= Time.fixedDeltaTime;
			if (lifeBonusTime <= 0) {
				player.lives -= 1;
				levelInfo.current_score += lifeBonusVal;
				popup("+"+lifeBonusVal, player.transform.position.x, player.transform.position.y+0.5f);
				DataHolder.getInstance().PlaySFXSound(0);
				if (player.lives > 0) {
					lifeBonusTime = 0.3f;
				} else {
					lifeBonus = false;
					lifeBonusTime = 0.6f;
				}
			}
		} else if (additionalPause) {
			lifeBonusTime -= Time.fixedDeltaTime;
			if (lifeBonusTime <= 0) {
				additionalPause = false;
				showBoard(MessageBoardController.BoardType.Win);
			}
		}
		
		if (enemyBlow) {
			blowTime += Time.fixedDeltaTime;
			for (int i = 0;i < blowTimes.Length; ++ i) {
				if (blowTimes[i] <= blowTime) {
					EnemyController ec = enemyList[i];
					ec.blow();
					// Pushes the trigger time past any blowTime this sequence reaches (the
					// duration used is 1), so each enemy blows only once.
					blowTimes[i] = 100;
				}
			}
			if (blowTime >= blowDuration) {
				enemyBlow = false;
			}
		}
		
		if (state != State.Paused) {
			if (playerTimer) {
				playerMultiplierTime -= Time.fixedDeltaTime;
				if (playerMultiplierTime <= 0) {
					// Undoes the boost by multiplying with the reciprocal, which restores the
					// speed that was in place before the boost.
					player.MulSpeedMagnitude(1/playerCoeff);
					playerTimer = false;
				}
			}
			if (enemiesTimer) {
				enemiesMultiplierTime -= Time.fixedDeltaTime;
				if (enemiesMultiplierTime <= 0) {
					foreach (EnemyController ec in enemyList) {
						ec.MulSpeedMagnitude(1/enemiesCoeff);
					}
					enemiesTimer = false;
				}
			}
		}
	}

	public void shakeAll() {
		shaker.startShake(0.6f);
	}
	
	/// <summary>
	/// For example, 3 lives give 3 * 50 = 150 points.
	/// </summary>
	public int getLifeBonus(int lives) {
		return lifeBonusVal * lives;
	}

	/// <summary>
	/// Called after every score change. A win needs current_percentage at least reachPercent. The
	/// stars come from the score plus the life bonus: gem3, gem2 and gem1 thresholds are checked
	/// from the top down, and 0 stars if none is met. It then saves the highscore and stars,
	/// unlocks the next level, records a win, and starts the life-bonus countdown and the enemy
	/// blow-ups.
	/// </summary>
	public void checkWin() {
		if (levelInfo.current_percentage >= levelInfo.reachPercent) {
			state = State.Won;
			stopAll();

			int lifeBonus = getLifeBonus(player.lives);
			
			DataHolder dh = DataHolder.getInstance();
			int stars = 0;
			if (levelInfo.current_score + lifeBonus >= levelInfo.score_gem3) {
				stars = 3;
			} else if (levelInfo.current_score + lifeBonus >= levelInfo.score_gem2){
				stars = 2;
			} else if (levelInfo.current_score + lifeBonus >= levelInfo.score_gem1) {
				stars = 1;
			}
			// The saved highscore already includes the life bonus computed here, before
			// FixedUpdate adds those points to current_score one life at a time.
			dh.updateHighscore(dh.levelToLoad, levelInfo.current_score + lifeBonus);
			dh.updateStars(dh.levelToLoad, stars);
			dh.updateLock(dh.levelToLoad + 1, false);
			updateWinLoss(1, 0);
			GiftizCaller.onWin(levelInfo);
			
			showLifeBonus();
			blowEnemies(1);
		}
	}

	/// <summary>
	/// Saves right away, so the win/loss counters persist even if the scene is left at once.
	/// </summary>
	public void updateWinLoss(int win, int loss) {
		DataHolder dataHolder = DataHolder.getInstance();
		dataHolder.updateWinLoss(win, loss);
		dataHolder.save();
		return;
	}

	/// <summary>
	/// Each enemy gets a uniform random moment within the duration, so the blow-ups are spread over
	/// it rather than happening together.
	/// </summary>
	private void blowEnemies(float duration) {
		blowDuration = duration;
		blowTime = 0;
		for (int i = 0; i < enemyList.Count; ++ i) {
			blowTimes[i] = UnityEngine.Random.value * duration;
		}
		enemyBlow = true;
	}
	public void showLifeBonus() {
		lifeBonusTime = 1.5f;
		lifeBonus = true;
		additionalPause = true;
	}
	/// <summary>
	/// Unlike stopAll, this also marks the state Paused and locks the pause button so it cannot be
	/// pressed again until resumeAll.
	/// </summary>
	public void pauseAll() {
		state = State.Paused;
		stopAll();
		showBoard(MessageBoardController.BoardType.Pause);
		pauseButton.locked = true;
	}
	
	/// <summary>
	/// Freezes the player, timer, bringer, the enemies cached in balls and the info controller, but
	/// leaves state unchanged; callers set the state themselves.
	/// </summary>
	public void stopAll() {
		player.pause();
		timer.pause();
		bringer.paused = true;
		foreach (EnemyController b in balls) {
			b.pause();
		}
		if (infoController != null) {
			infoController.pause();
		}
	}

	/// <summary>
	/// The mirror of pauseAll: sets Playing, resumes the same objects, hides the board and unlocks
	/// the pause button.
	/// </summary>
	public void resumeAll() {
		state = State.Playing;
		player.resume();
		timer.resume();
		bringer.paused = false;
		foreach (EnemyController b in balls) {
			b.resume();
		}
		if (infoController != null) {
			infoController.resume();
		}
		messageBoard.hide();
		pauseButton.locked = false;
	}

	public void showBoard(MessageBoardController.BoardType type) {
		messageBoard.gameObject.SetActive(true);
		messageBoard.setType(type);
		// Only the Win board is shown with the flag set to true.
		messageBoard.show(type == MessageBoardController.BoardType.Win);
	}
	
	/// <summary>
	/// Scores ten points per percentage point gained since the last call, rounded. Example: from 20
	/// to 23.46 gives 3.46 * 10 = 34.6, so 35 points. It then checks for a win through addScore.
	/// </summary>
	public int setFilledPercentage(float filledPercentage) {
		float appended = filledPercentage - levelInfo.current_percentage;
		levelInfo.current_percentage = filledPercentage;
		int score = Mathf.RoundToInt(appended*10);
		addScore(score);
		return score;
	}
	
	public void addScore(int pnts) {
		levelInfo.current_score += pnts;
		checkWin();
	}
	
	public void bonusScores(string bonusType, float value) {
		if (bonusType.Equals("split")) {
		}
	}
	
	public void setCommandsFilter(String command1, String command2) {
		commandsReceiver.setFilter(command1, command2);
	}
	
	public void dismissCommandsFilter() {
		commandsReceiver.dismissFilter();
	}

	#region Editor part
	/// <summary>
	/// Editor-time wipe using DestroyImmediate; walls are removed by index from the last child
	/// down, so removing a child does not shift the indices still to visit.
	/// </summary>
	public void forceClearEditor() {
		balls = enemies.transform.GetComponentsInChildren<EnemyController>();
		foreach (EnemyController b in balls) {
			DestroyImmediate(b.gameObject);
		}
		FieldController[] holesFields = holes.GetComponentsInChildren<FieldController>();
		foreach (FieldController hf in holesFields) {
			DestroyImmediate(hf.gameObject);
		}
		PathOfNodes[] holesPaths = holePaths.GetComponentsInChildren<PathOfNodes>();
		foreach (PathOfNodes hp in holesPaths) {
			DestroyImmediate(hp.gameObject);
		}
		FieldController[] fields = fillers.GetComponentsInChildren<FieldController>();
		foreach (FieldController f in fields) {
			DestroyImmediate(f.gameObject);
		}
		PathOfNodes[] fillerPathsA = fillerPaths.GetComponentsInChildren<PathOfNodes>();
		foreach (PathOfNodes fp in fillerPathsA) {
			DestroyImmediate(fp.gameObject);
		}
		int wallsCount = walls.transform.childCount;
		for (int i = wallsCount-1; i >= 0; --i) {
			DestroyImmediate(walls.transform.GetChild(i).gameObject);
		}
		AcidController[] acidsFields = acids.GetComponentsInChildren<AcidController>();
		foreach (AcidController af in acidsFields) {
			DestroyImmediate(af.gameObject);
		}
		PathOfNodes[] acidPathsA = acidPaths.GetComponentsInChildren<PathOfNodes>();
		foreach (PathOfNodes ap in acidPathsA) {
			DestroyImmediate(ap.gameObject);
		}
		CrystalController[] crystalsA = crystals.GetComponentsInChildren<CrystalController>();
		foreach (CrystalController cController in crystalsA) {
			DestroyImmediate(cController.gameObject);
		}
	}
	#endregion
	
	#region Restoring from objects part
	/// <summary>
	/// Resets the score and percentage, copies the map's level info, clears every object group,
	/// then rebuilds acids, fields, holes, crystals, enemies and bonuses in that order, and finally
	/// places the player at the map position with z -0.1.
	/// </summary>
	public void forceRestoreFromMap(LevelMap map) {
		levelInfo.current_score = 0;
		levelInfo.current_percentage = 0;
		levelInfo.CopyFrom( map.info);
		
		clearEnemies();
		clearHoles();
		clearFields();
		clearWalls();
		clearAcids();
		clearCrystals();
		
		restoreAcids(map.acids);
		restoreFields(map.fieldPaths);
		restoreHoles(map.holePaths);
		restoreCrystals(map.teleports);
		restoreEnemies(map.enemies);
		restoreBonuses(map.bonuses);
		
		Vector3 pp = player.transform.position;
		pp.Set(map.playerPosition.x, map.playerPosition.y, -0.1f);
		player.transform.position = pp;
	}

	/// <summary>
	/// Refuses to rebuild while the level is Playing; forceRestoreFromMap skips this check.
	/// </summary>
	public void restoreFromMap(LevelMap map) {
		if (state == State.Playing) {
			return;
		}
		
		forceRestoreFromMap(map);
	}
	
	public void clearHoles() {
		FieldController[] holesFields = holes.GetComponentsInChildren<FieldController>();
		foreach (FieldController f in holesFields) {
			DestroyObject(f.gameObject);
		}
		PathOfNodes[] holesPaths = holePaths.GetComponentsInChildren<PathOfNodes>();
		foreach (PathOfNodes p in holesPaths) {
			DestroyObject(p.gameObject);
		}
	}
	
	public void clearFields() {
		FieldController[] fields = fillers.GetComponentsInChildren<FieldController>();
		foreach (FieldController f in fields) {
			DestroyObject(f.gameObject);
		}
		PathOfNodes[] fpaths = fillerPaths.GetComponentsInChildren<PathOfNodes>();
		foreach (PathOfNodes p in fpaths) {
			DestroyObject(p.gameObject);
		}
	}
	
	public void clearWalls() {
		int wallsCount = walls.transform.childCount;
		for (int i = wallsCount-1; i >= 0; --i) {
			DestroyObject(walls.transform.GetChild(i).gameObject);
		}
	}
	
	public void clearAcids() {
		AcidController[] fields = acids.GetComponentsInChildren<AcidController>();
		foreach (AcidController f in fields) {
			DestroyObject(f.gameObject);
		}
		PathOfNodes[] fpaths = acidPaths.GetComponentsInChildren<PathOfNodes>();
		foreach (PathOfNodes p in fpaths) {
			DestroyObject(p.gameObject);
		}
	}
	
	public void clearCrystals() {
		CrystalController[] CrystalsA = crystals.GetComponentsInChildren<CrystalController>();
		foreach (CrystalController Cr in CrystalsA) {
			DestroyObject(Cr.gameObject);
		}
		// crystalDict is null if this runs before Start has created it, for example from editor
		// code.
		if (crystalDict != null) {
			crystalDict.Clear();
		}
	}
	
	public void clearEnemies() {
		balls = enemies.transform.GetComponentsInChildren<EnemyController>();
		foreach (EnemyController b in balls) {
			DestroyObject(b.gameObject);
		}
	}
	
	public void restoreHoles(List< List<Vector2> > paths) {
		for (int i = 0; i < paths.Count; ++ i) {
			restoreHole(paths[i], i);
		}
	}
	
	public void restoreFields(List< List<Vector2> > paths) {
		for (int i = 0; i < paths.Count; ++ i) {
			restoreField(paths[i], i);
		}
	}
	
	public void restoreAcids(List<AcidInfo> acidInfos) {
		for (int i = 0; i < acidInfos.Count; ++ i) {
			restoreAcid(acidInfos[i], i);
		}
	}
	
	/// <summary>
	/// Clears the lookup before the new crystals are added, because Dictionary.Add throws on a
	/// duplicate name such as a second "Crystal 0 FIRST".
	/// </summary>
	public void restoreCrystals(List<TeleportInfo> teleportInfos) {
		if (crystalDict == null) {
			crystalDict = new Dictionary<string, CrystalController>();
		} else {
			crystalDict.Clear();
		}
		for (int i = 0; i < teleportInfos.Count; ++ i) {
			restoreCrystal(teleportInfos[i], i);
		}
	}
	
	/// <summary>
	/// enemyList is rebuilt from scratch here, so blowTimes and the speed multipliers work only on
	/// the enemies of the current map.
	/// </summary>
	public void restoreEnemies(List<EnemyInfo> enemies) {
		if (enemyList == null) {
			enemyList = new List<EnemyController> ();
		} else {
			enemyList.Clear();
		}
		for (int i = 0; i < enemies.Count; ++ i) {
			restoreEnemy(enemies[i], i);
		}
	}
	
	public void restoreBonuses(List<BonusInfo> bonuses) {
		for (int i = 0; i < bonuses.Count; ++ i) {
			restoreBonus(bonuses[i], i);
		}
	}

	/// <summary>
	/// Fills the hole path prefab's node chain with the map points. Existing nodes are reused and
	/// AddNext is called only where the chain runs out or loops back. Once a node is placed, the
	/// segment from the previous node is reoriented and tagged. The last node is then linked back
	/// to begin to close the ring, and the closing segment is reoriented after the loop.
	/// </summary>
	public void restoreHole(List<Vector2> holePathPoints, int index) {
		
		Transform body = (Transform)Instantiate(HoleBodyPrefab);
		Transform path = (Transform)Instantiate(HolePathPrefab);

		body.parent = holes.transform;
		path.parent = holePaths.transform;

		FieldController fCont = body.GetComponent<FieldController>();
		PathOfNodes pPath = path.GetComponent<PathOfNodes>();
		fCont.initialPath = pPath;
		body.gameObject.name = "HoleBody " + index;
		path.gameObject.name = "HolePath " + index;
		PathNode currentNode = pPath.begin;
		
		for (int i = 0; i < holePathPoints.Count; ++ i){
			Vector2 d = holePathPoints[i];
			Vector3 c = currentNode.transform.position;
			c.Set(d.x, d.y, 0);
			currentNode.transform.position = c;
			
			if (i > 0) {
				currentNode.previousNode.ReOrientPathColliders();
				currentNode.previousNode.pathCollider.tag = initTag;
			}
			
			// For three points, nodes 0, 1 and 2 are placed, and node 2 then links to node 0,
			// giving segments 0-1, 1-2 and 2-0.
			if (i == (holePathPoints.Count - 1)) {
				currentNode.setNextNode(pPath.begin);
				pPath.begin.previousNode = currentNode;
				
			} else {
				if (currentNode.nextNode == null || currentNode.nextNode == pPath.begin)
					currentNode.AddNext(true, 13);
				
				currentNode = currentNode.nextNode;
			}
		}
		
		pPath.begin.previousNode.ReOrientPathColliders();
		pPath.begin.previousNode.pathCollider.tag = initTag;
		pPath.length = holePathPoints.Count;

		FieldController fc = body.GetComponent<FieldController>();
		
		// init and updateFromPath run only after the ring is closed, so the body is built from the
		// complete path.
		fc.init();
		fc.tag = initTag;
		fc.updateFromPath();
		
		MeshRenderer mr = body.GetComponent<MeshRenderer>();
		mr.material = initialHoleMaterial;
	}
	
	/// <summary>
	/// Builds a field the same way as restoreHole. In this version the segment that closes back to
	/// begin is reoriented inside the loop on every step. Afterwards a wall is created at each
	/// node, by following nextNode from begin until the walk returns to begin or hits null.
	/// </summary>
	public void restoreField(List<Vector2> fieldPathPoints, int index) {
		
		Transform body = (Transform)Instantiate(FieldBodyPrefab);
		Transform path = (Transform)Instantiate(FieldPathPrefab);
		
		body.parent = fillers.transform;
		path.parent = fillerPaths.transform;
		
		FieldController fCont = body.GetComponent<FieldController>();
		PathOfNodes pPath = path.GetComponent<PathOfNodes>();
		fCont.initialPath = pPath;
		body.gameObject.name = "FieldBody " + index;
		path.gameObject.name = "FieldPath " + index;
		
		PathNode currentNode = pPath.begin;
		
		for (int i = 0; i < fieldPathPoints.Count; ++ i){
			Vector2 d = fieldPathPoints[i];
			Vector3 c = currentNode.transform.position;
			c.Set(d.x, d.y, 0);
			currentNode.transform.position = c;
			
			if (i > 0) {
				currentNode.previousNode.ReOrientPathColliders();
				currentNode.previousNode.pathCollider.tag = initTag;
			}
			
			if (i == (fieldPathPoints.Count - 1)) {
				currentNode.setNextNode(pPath.begin);
				pPath.begin.previousNode = currentNode;
				
			} else {
				if (currentNode.nextNode == null || currentNode.nextNode == pPath.begin)
					currentNode.AddNext(true, 13);
				
				currentNode = currentNode.nextNode;
			}
			
			pPath.begin.previousNode.ReOrientPathColliders();
			pPath.begin.previousNode.pathCollider.tag = initTag;
		}
		
		pPath.length = fieldPathPoints.Count;
		
		currentNode = pPath.begin;
		do {
			currentNode.createWall(WallPrefab, walls);
			currentNode = currentNode.nextNode;
		} while (currentNode != null && currentNode != pPath.begin);
		
		FieldController fc = body.GetComponent<FieldController>();
		
		fc.init();
		fc.updateFromPath();
	}
	
	/// <summary>
	/// Sets half sizes by type, e.g. Small gives 0.3 by 0.3 and Vertical gives 0.3 wide by 0.8
	/// tall. Any other type leaves both at 0. The acid is then built as a four-node ring.
	/// </summary>
	public void restoreAcid(AcidInfo acidInfo, int index) {
		float halfW = 0;
		float halfH = 0;
		switch (acidInfo.type) {
		case AcidInfo.AcidType.ExtraSmall:
			halfW = 0.1f;
			halfH = 0.1f;
			break;
		case AcidInfo.AcidType.Small:
			halfW = 0.3f;
			halfH = 0.3f;
			break;
		case AcidInfo.AcidType.Vertical:
			halfW = 0.3f;
			halfH = 0.8f;
			break;
		case AcidInfo.AcidType.Horizontal:
			halfW = 0.8f;
			halfH = 0.3f;
			break;
		case AcidInfo.AcidType.Large:
			halfW = 0.8f;
			halfH = 0.8f;
			break;
		}
		
		Transform body = (Transform)Instantiate(AcidBodyPrefab);
		Transform path = (Transform)Instantiate(AcidPathPrefab);
		
		body.parent = acids.transform;
		path.parent = acidPaths.transform;
		
		FieldController fCont = body.GetComponent<FieldController>();
		PathOfNodes pPath = path.GetComponent<PathOfNodes>();
		fCont.initialPath = pPath;
		body.gameObject.name = "AcidBody " + index;
		path.gameObject.name = "AcidPath " + index;
		
		Vector2 p = Vector2.zero;
		PathNode currentNode = pPath.begin;
		
		// Corners run top-left, top-right, bottom-right, bottom-left. For a Small acid at (1, 2)
		// they are (0.7, 2.3), (1.3, 2.3), (1.3, 1.7) and (0.7, 1.7).
		for (int i = 0; i < 4; ++ i) {
			switch (i) {
			case 0:
				p.x = acidInfo.initialPosition.x - halfW;
				p.y = acidInfo.initialPosition.y + halfH;
				break;
			case 1:
				p.x = acidInfo.initialPosition.x + halfW;
				p.y = acidInfo.initialPosition.y + halfH;
				break;
			case 2:
				p.x = acidInfo.initialPosition.x + halfW;
				p.y = acidInfo.initialPosition.y - halfH;
				break;
			case 3:
				p.x = acidInfo.initialPosition.x - halfW;
				p.y = acidInfo.initialPosition.y - halfH;
				break;
			}
			
			Vector3 c = currentNode.transform.position;
			c.Set(p.x, p.y, 0);
			currentNode.transform.position = c;
			
			if (i > 0) {
				currentNode.previousNode.ReOrientPathColliders();
				currentNode.previousNode.pathCollider.tag = "Acid";
				// Acid path colliders are tagged Acid, moved to layer 19 and have their trigger
				// child disabled, unlike the field and hole paths.
				currentNode.previousNode.pathCollider.gameObject.layer = 19;
				currentNode.previousNode.pathColliderTrigger.gameObject.SetActive (false);
			}
			
			if (i == 3) {
				currentNode.setNextNode(pPath.begin);
				pPath.begin.previousNode = currentNode;
				
			} else {
				if (currentNode.nextNode == null || currentNode.nextNode == pPath.begin)
					currentNode.AddNext(true, 8);
				
				currentNode = currentNode.nextNode;
			}
			
			pPath.begin.previousNode.ReOrientPathColliders();
			pPath.begin.previousNode.pathCollider.tag = "Acid";
			pPath.begin.previousNode.pathCollider.gameObject.layer = 19;
			pPath.begin.previousNode.pathColliderTrigger.gameObject.SetActive (false);

		}
		
		pPath.length = 4;
		
		fCont.init();
		fCont.tag = "Acid";
		fCont.updateFromPath();
		
		// The AcidController gets its centre and this manager before the type is assigned.
		AcidController fc = body.GetComponent<AcidController>();
		fc.initialPosition.Set(acidInfo.initialPosition.x, acidInfo.initialPosition.y);
		fc.init(this);
		fc.type = acidInfo.type;
	}
	
	/// <summary>
	/// Creates a pair of gates with the same color, each pointing to the other through twin, and
	/// registers both by name in crystalDict. teleportPlayer later looks them up there.
	/// </summary>
	public void restoreCrystal(TeleportInfo crystalInfo, int index) {
		Transform body1 = (Transform)Instantiate(CrystalPrefab);
		Transform body2 = (Transform)Instantiate(CrystalPrefab);
		
		MeshRenderer mr1 = body1.gameObject.GetComponent<MeshRenderer>();
		MeshRenderer mr2 = body2.gameObject.GetComponent<MeshRenderer>();
		switch (crystalInfo.teleportColor) {
		case TeleportInfo.TeleportColor.Blue:
			mr1.material = BlueCrystal;
			mr2.material = BlueCrystal;
			break;
		case TeleportInfo.TeleportColor.Red:
			mr1.material = RedCrystal;
			mr2.material = RedCrystal;
			break;
		case TeleportInfo.TeleportColor.Green:
			mr1.material = GreenCrystal;
			mr2.material = GreenCrystal;
			break;
		}
		
		body1.parent = crystals.transform;
		Vector3 pp = body1.position;
		pp.Set(crystalInfo.FirstGatePosition.x, crystalInfo.FirstGatePosition.y, -0.05f);
		body1.position = pp;
		
		body2.parent = crystals.transform;
		pp = body2.position;
		pp.Set(crystalInfo.SecondGatePosition.x, crystalInfo.SecondGatePosition.y, -0.05f);
		body2.position = pp;
		
		CrystalController fc = body1.GetComponent<CrystalController>();
		CrystalController sc = body2.GetComponent<CrystalController>();
		
		body1.gameObject.name = "Crystal " + index + " FIRST";
		body2.gameObject.name = "Crystal " + index + " SECOND";
		
		fc.twin = sc;
		sc.twin = fc;
		// Both gates get the map color, and the material chosen above uses the same value.
		fc.teleColor = sc.teleColor = crystalInfo.teleportColor;
		
		fc.man = this;
		sc.man = this;
		
		crystalDict.Add(fc.name, fc);
		crystalDict.Add(sc.name, sc);
	}
	
	/// <summary>
	/// A Snake is parented, named and initialized inside its case. Every type then gets the shared
	/// parent, position (z -0.1) and name. Only objects that carry an EnemyController get a speed
	/// and are added to enemyList.
	/// </summary>
	public void restoreEnemy(EnemyInfo enemyInfo, int index) {
		Transform body = null;
		float zMove = -0.1f;
		switch (enemyInfo.type) {
		case EnemyInfo.EnemyType.Simple:
			body = (Transform)Instantiate(SimpleEnemyPrefab);
			break;
		case EnemyInfo.EnemyType.SimpleSquare:
			body = (Transform)Instantiate(SimpleSquareEnemyPrefab);
			break;
		case EnemyInfo.EnemyType.Snake:
			body = (Transform)Instantiate(SnakeEnemyPrefab);
			body.parent = enemies.transform;
			body.gameObject.name = "Enemy " + index;
			SnakeController sc = body.gameObject.GetComponent<SnakeController>();
			sc.initialize(enemyInfo);
			break;
		case EnemyInfo.EnemyType.Bomber:
			body = (Transform)Instantiate(BomberEnemyPrefab);
			break;
		case EnemyInfo.EnemyType.RoundBomber:
			body = (Transform)Instantiate(RoundBomberEnemyPrefab);
			break;
		default:
			break;
		}
		body.parent = enemies.transform;
		Vector3 pp = body.position;
		pp.Set(enemyInfo.initialPosition.x, enemyInfo.initialPosition.y, zMove);
		body.position = pp;
		body.gameObject.name = "Enemy " + index;
		EnemyController ec = body.gameObject.GetComponent<EnemyController>();
		if (ec != null) {
			ec.initialSpeed.Set(enemyInfo.initialSpeed.x, enemyInfo.initialSpeed.y);
			ec.init();
			enemyList.Add(ec);
		}
	}
	
	public void restoreBonus(BonusInfo bonusInfo, int index) {
		PlaceBonus(bonusInfo.position, bonusInfo.type);
	}
	
	/// <summary>
	/// Takes an object from the pool, activates it, puts it under bonuses at z -0.4, and runs init,
	/// setType and setInitial in that order.
	/// </summary>
	public Transform PlaceBonus(Vector2 inPosition, BonusController.BonusType type) {
		Transform body = null;
		GameObject go = bonusPool.GetItem();
		go.SetActive(true);
		body = go.transform;
		body.parent = bonuses.transform;
		Vector3 pp = go.transform.position;
		pp.Set(inPosition.x, inPosition.y, -0.4f);
		go.transform.position = pp;
		BonusController bc = body.gameObject.GetComponent<BonusController>();
		bc.init();
		bc.setType(type);
		bc.setInitial();
		return body;
	}
	
	/// <summary>
	/// Shows the message slightly above the bonus and hands the object back to the pool for
	/// PlaceBonus to reuse.
	/// </summary>
	public void TakeBonus(Transform bonus, String msg) {
		popup(msg, bonus.position.x, bonus.position.y + 0.3f);
		bonusPool.ReturnItem(bonus.gameObject);
		DataHolder.getInstance().PlaySFXSound(0);
	}
	
	/// <summary>
	/// Uses the first inactive explosion. If all of them are busy, no explosion is shown, but the
	/// sound still plays.
	/// </summary>
	public void explode(float x, float y) {
		for (int i = 0; i < explosionList.Count; ++i) {
			ExplosionController explosion = explosionList[i];
			if (!explosion.gameObject.activeSelf) {
				explosion.Explode(x, y);
				break;
			}
		}
		DataHolder.getInstance().PlaySFXSound(5);
	}
	
	/// <summary>
	/// Returns the bubble that was started, or null when every bubble is active, so callers must
	/// handle null.
	/// </summary>
	public BubbleController bulb(float x, float y) {
		for (int i = 0; i < bubblesList.Count; ++i) {
			BubbleController bulb = bubblesList[i];
			if (!bulb.gameObject.activeSelf) {
				bulb.Bulb(x, y);
				return bulb;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// When all popups are active the message is dropped.
	/// </summary>
	public void popup(string message, float x, float y) {
		for (int i = 0; i < popupsList.Count; ++i) {
			PopupMsgController pmsg = popupsList[i];
			if (!pmsg.gameObject.activeSelf) {
				pmsg.Show(message, x, y);
				break;
			}
		}
	}
	
	public void dustBlow(Vector3 atPosition, Vector2 velocity) {
		// Random.Range with int arguments excludes the upper bound, so this plays sound 8 or 9.
		DataHolder.getInstance().PlaySFXSound(8+UnityEngine.Random.Range(0, 2));
		for (int i = 0; i < dustBlowsList.Count; ++i) {
			DustBlowController dust = dustBlowsList[i];
			if (!dust.gameObject.activeSelf) {
				dust.Blow(atPosition.x, atPosition.y, velocity);
				break;
			}
		}
	}
	#endregion

	public void teleportPlayer(String teleportName) {
		// The name must be a key that restoreCrystal added; the indexer throws
		// KeyNotFoundException for any other name.
		CrystalController teleport = crystalDict[teleportName];
		teleport.teleport(player);
	}

}
