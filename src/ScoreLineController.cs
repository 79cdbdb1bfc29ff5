/*
 * Drives one row of a score table: it fills the rank, name, origin and score text, or blanks
 * everything but the rank, and shrinks and fades the child object "Med" as the row hides. Start
 * caches each renderer's starting alpha so that fades scale from that value, so Start must run
 * before setHideFraction.
 */
using UnityEngine;

public class ScoreLineController : MonoBehaviour 
{
	public TextMesh tm_rank;
	public TextMesh tm_name;
	public TextMesh tm_score;
	public TextMesh tm_countryPlatform;
	private Transform med;
	private Renderer[] rends;
	private float[] alphas;
		
	void Start () {
	med = transform.FindChild("Med");
	rends = med.gameObject.GetComponentsInChildren<Renderer>();
	alphas = new float[rends.Length];
	for (int i=0; i<rends.Length; i++) {
		alphas[i] = rends[i].material.color.a;
	}
	}
	
	void Update () {
		
	}
	
	public Font getFont() {
		return tm_rank.font;
	}
	
	public void setHideFraction(float hideFraction) {
		Vector3 ms = med.transform.localScale;
		// At hideFraction 0 the scale is 1 by 1, and at 1 it is 0.7 by 0.3.
		ms.x = 0.7f + (1-hideFraction) * 0.3f;
		ms.y = 0.3f + (1-hideFraction) * 0.7f;
		med.transform.localScale = ms;
		
		// Fades faster than it shrinks: alpha reaches 0 at hideFraction 2/3 and clamps there; for
		// example, 0.5 gives 0.25.
		float alpha = Mathf.Max(0, 1 - hideFraction * 1.5f);
		setAlpha(alpha);
	}
	
	private void setAlpha(float alpha) {
		for (int i=0; i<rends.Length; i++) {
			Color color = rends[i].material.color;
			color.a = alphas[i] * alpha;
			rends[i].material.color = color;
		}
	}
	
	public void setData(int rank, string name, string country, string platform, int totalScore) {
		tm_rank.text = rank.ToString();
		tm_name.text = name;
		tm_name.font = this.getFont();
		// A null or empty country or platform shows as " ? ", so two missing values give "[ ? | ?
		// ]".
		string countryPlatformStr = "[" + (country == null || country == string.Empty ? " ? "  : country) + "|" 
							   + (platform == null || platform == string.Empty ? " ? "  : platform) 
								 + "]";
		tm_countryPlatform.text = countryPlatformStr;
		// "#,0" groups thousands and drops decimals, for example 1234567 becomes 1,234,567 with
		// the culture's separator.
		tm_score.text = totalScore.ToString("#,0");
	}
	
	public void setEmpty(int rank) {
		tm_rank.font.RequestCharactersInTexture(rank.ToString());
		tm_rank.text = rank.ToString();			
		tm_name.text = string.Empty;
		tm_countryPlatform.text = string.Empty;
		tm_score.text = string.Empty;
	}
}
