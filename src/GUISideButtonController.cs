using UnityEngine;

public class GUISideButtonController : MonoBehaviour {

	public Camera mainCamera;
	
	public enum HorizontalStickTo{Left,Right};
	public HorizontalStickTo horizontalStickTo;
	public float horizontalMargin;
	
	public enum VerticalStickTo{Top,Bottom};
	public VerticalStickTo verticalStickTo;
	public float verticalMargin;
	
	private float deltaX;
	private float deltaY;
	
	public bool justify;
	
	private Vector2 currentScreenSize = Vector2.zero;

	void Start () 
	{
		getDeltas();
		justifyPosition();
	}
	
	void Update()
	{
		
		#if UNITY_EDITOR
		
		if (justify)
		{
			if (currentScreenSize.x != Screen.width || currentScreenSize.y != Screen.height)
			{
				justifyPosition();
			}
		}
		
		#endif
	}
	
	void getDeltas()
	{
		if (horizontalStickTo == HorizontalStickTo.Right)
			deltaX = -1f*horizontalMargin;
			else deltaX = 1f*horizontalMargin;
			
		if (verticalStickTo == VerticalStickTo.Bottom)
			deltaY = 1f*verticalMargin;
			else deltaY = -1f*verticalMargin;

	}
	
	void justifyPosition()
	{
		currentScreenSize.Set(Screen.width,Screen.height);
		
		Vector3 v = new Vector3( 
		
					horizontalStickTo == HorizontalStickTo.Left?0:currentScreenSize.x,
					
 					verticalStickTo   == VerticalStickTo.Top?currentScreenSize.y:0,
			0);
		
		Vector3 globalV = mainCamera.ScreenToWorldPoint(v);
	
		Vector3 position = transform.position;
		
		position.x = globalV.x + deltaX*transform.localScale.x;		
		position.y = globalV.y + deltaY*transform.localScale.y;
		
		transform.position = position;
	}


}
