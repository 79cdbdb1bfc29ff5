/*
 * Makes an object with a BoxCollider2D act as a mouse button. Each frame the mouse position is
 * turned into a world point through the camera found by the name "Main Camera" and tested against
 * the collider. Holding the left button over the object enlarges it, releasing over it restores
 * the size and calls doer, and moving off it also restores the size.
 */
using UnityEngine;

public class PushableButton : MonoBehaviour
{
    /// <summary>
    /// True while the enlarged scale is applied; it guards both enlarge and shrink so each runs
    /// once per press.
    /// </summary>
    bool large = false;
    Vector3 initialScale;
    BoxCollider2D thisCollider;
    Vector3 convertedPosition;
    Camera mainCamera;

    public bool enableEnlarge = true;
    public bool enabledButton = true;

    public delegate void Do();

    public Do doer;

    void Start()
    {
        mainCamera = GameObject.Find("Main Camera").camera;
        thisCollider = GetComponent<BoxCollider2D>();

        large = false;
    }

    void Update()
    {
        if (!enabledButton)
        {
            return;
        }
        mouseUpdate();
    }

    void mouseUpdate()
    {
        convertedPosition = mainCamera.ScreenToWorldPoint(Input.mousePosition);
        if (thisCollider.OverlapPoint(convertedPosition))
        {
            if (Input.GetMouseButton(0))
            {
                enlarge();
            }
            if (Input.GetMouseButtonUp(0))
            {
                shrink();
                if (doer != null)
                {
                    doer();
                }
            }
        } else
        {
            shrink();
        }
    }

    void enlarge()
    {
        if (!enableEnlarge)
        {
            return;
        }

        if (large)
        {
            return;
        }
        // The scale is captured at each enlarge, so changes made while the button is small are
        // kept when it shrinks.
        initialScale = transform.localScale;
        Vector3 scale = transform.localScale;
        scale *= 1.1f;
        transform.localScale = scale;
        large = true;
    }

    void shrink()
    {
		if (!enableEnlarge)
		{
			return;
		}

        if (!large)
        {
            return;
        }
        transform.localScale = initialScale;
        large = false;
    }
}
