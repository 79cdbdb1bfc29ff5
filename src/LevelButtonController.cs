/*
 * Shows one level's tile in the level menu and opens that level when tapped. It reads no input
 * itself: each frame it tests the BlockSwiper's converted pointer position against its collider
 * and uses the swiper's touch state. A tap therefore opens the level only while the swiper allows
 * level taps. Lock and stars come from DataHolder by index.
 */
using UnityEngine;

public class LevelButtonController : MonoBehaviour  {
	
	public BlockSwiper swiper;
	
	
	Vector3 initialScale;
	public Color mainColor = Color.white;
	
	public bool locked = false;
	public int index;
	public int starCount;
	
	GameObject mainPic;
	GameObject lockPic;
	TextMesh numberPic;
	
	public GameObject star1;
	public GameObject star2;
	public GameObject star3;
	public GameObject emptyStar1;
	public GameObject emptyStar2;
	public GameObject emptyStar3;
	
	bool large = false;
	
	BoxCollider2D thisCollider;
	// Use this for initialization
	void Start ()
	{
		// Child objects are looked up by name, so the tile must contain Lock, MainPic with Number
		// and Background, and Gems with the six gem children.
		swiper = GameObject.Find("Swiper").GetComponent<BlockSwiper>();
		
		thisCollider = this.GetComponent<BoxCollider2D>();
		
		lockPic = this.transform.FindChild("Lock").gameObject;
		mainPic = this.transform.FindChild("MainPic").gameObject;
		numberPic = mainPic.transform.FindChild("Number").gameObject.GetComponent<TextMesh>();
		MeshRenderer subRenderer = mainPic.transform.FindChild("Background").gameObject.GetComponent<MeshRenderer>();
		subRenderer.material.color = mainColor;
		
		
		star1 = this.transform.FindChild("Gems").FindChild("Gem1").gameObject;
		star2 = this.transform.FindChild("Gems").FindChild("Gem2").gameObject;
		star3 = this.transform.FindChild("Gems").FindChild("Gem3").gameObject;
		emptyStar1 = this.transform.FindChild("Gems").FindChild("EmptyGem1").gameObject;
		emptyStar2 = this.transform.FindChild("Gems").FindChild("EmptyGem2").gameObject;
		emptyStar3 = this.transform.FindChild("Gems").FindChild("EmptyGem3").gameObject;
		
		initialScale = mainPic.transform.localScale;
		
		shrink();
		updateAppearance();
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3 pos = swiper.convertedPosition;
		
		if(thisCollider.OverlapPoint(pos)) {
			if(swiper.levelsTouchable) {
				// Ended lasts one frame in the swiper, so a release over the tile loads the level
				// once.
				if(swiper.touchState == BlockSwiper.TouchState.Ended) {
					shrink();
					CallLevel();
				}else if(swiper.touchState == BlockSwiper.TouchState.Began || swiper.touchState == BlockSwiper.TouchState.Moving) {
					enlarge();
				}
			}
		}else{
			shrink();
		}
	}
	
	/// <summary>
	/// Filled gems appear for counts up to three: a count of 2 shows Gem1 and Gem2 and hides Gem3.
	/// </summary>
	public void setStars(int inStarCount) {
		starCount = inStarCount;
		star3.SetActive(starCount >= 3);
		star2.SetActive(starCount >= 2);
		star1.SetActive(starCount >= 1);
	}
	
	public void setLock(bool inLock) {
		if(inLock != locked) {
			locked = inLock;
			updateAppearance();
		}
	}
	
	/// <summary>
	/// Re-reads the lock for index from DataHolder, so locked ends up holding the stored value.
	/// Empty gems are hidden only for locked levels.
	/// </summary>
	void updateAppearance() {
		DataHolder dataHolder = DataHolder.getInstance();
		
		locked = dataHolder.getLock(index);
		lockPic.SetActive(locked);
		numberPic.text = index.ToString();
		
		if(locked) {
			emptyStar1.SetActive(!locked);
			emptyStar2.SetActive(!locked);
			emptyStar3.SetActive(!locked);
		}
		
		starCount = dataHolder.getStars(index);
		setStars(starCount);
	}
	
	void enlarge() {
		// Locked tiles never grow or shrink.
		if(! locked) {
			if(large) {
				return;
			}
			
			initialScale = mainPic.transform.localScale;
			Vector3 scale = mainPic.transform.localScale;
			scale = scale * 1.2f;
			mainPic.transform.localScale = scale;
			
			large = true;
		}
	}
	
	void shrink() {
		if(! locked) {
			if(!large) {
				return;
			}
			
			mainPic.transform.localScale = initialScale;
			
			large = false;
		}
	}
	
	/// <summary>
	/// Stores this index in levelToLoad and saves the swiper's page so the menu reopens on it. It
	/// then flags the start info and loads the PlayLevel scene.
	/// </summary>
	void CallLevel() {
		if(! locked) {
		   if(swiper.levelsTouchable) {
				DataHolder dataHolder = DataHolder.getInstance();
				dataHolder.levelToLoad = index;
				dataHolder.showStartInfo = true;
				DataHolder.getInstance().saveCurrentBlock(swiper.currentBlock);
				Application.LoadLevel("PlayLevel");
		   }
		}
	}
}
