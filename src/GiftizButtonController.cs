/*
 * Keeps a button's material in step with GiftizBinding's button state and forwards presses to it.
 * Start hooks doAction into the PushableButton on the same object and sets the first material.
 * Update re-checks the state every half second.
 */
using UnityEngine;

public class GiftizButtonController : MonoBehaviour {
	public Material m_textureInvisible;
	public Material m_textureNaked;
	public Material m_textureBadge;
	public Material m_textureWarning;
	
	Material currentMat;
	
	float timeflow;
	
	// Use this for initialization
	public void Start () {
		PushableButton btn = base.gameObject.GetComponent<PushableButton>();
		btn.doer = doAction;
		currentMat = GetGiftizMaterial();
		if (currentMat != base.renderer.material) {
			base.renderer.material = currentMat; 
		}
	}
	
	public void doAction()
	{
		// Presses are ignored while the state is Invisible.
		if (GiftizBinding.giftizButtonState == GiftizBinding.GiftizButtonState.Invisible) {
			return;	
		}
		GiftizBinding.buttonClicked();
	}
	
	public void Update() {
		timeflow += Time.deltaTime;
		if(timeflow >= 0.5) {
			currentMat = GetGiftizMaterial();
			if (currentMat != base.renderer.material) {
				base.renderer.material = currentMat; 
			}
			timeflow = 0;
			return;
		}
	}
	
	public Material GetGiftizMaterial() {
		switch (GiftizBinding.giftizButtonState) {
		case GiftizBinding.GiftizButtonState.Invisible:
			return m_textureInvisible;
		case GiftizBinding.GiftizButtonState.Naked:
			return m_textureNaked;
		case GiftizBinding.GiftizButtonState.Badge:
			return m_textureBadge;
		case GiftizBinding.GiftizButtonState.Warning:
			return m_textureWarning;
		default:
			// Any other state value yields a null material.
			return null;
		}
	}
}
