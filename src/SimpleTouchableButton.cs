/*
 * Turns a BoxCollider2D object into a mouse button that calls action when the left button is
 * released over it, using the assigned camera for the screen-to-world conversion. While the button
 * is held over it, the object is shown at 1.2 times its starting scale, and after each release
 * input is ignored for 0.2 seconds. SettingsSmallPaneController swaps action to make this button a
 * toggle.
 */
using UnityEngine;

public class SimpleTouchableButton : MonoBehaviour
{
    public delegate void ActionDelegate();

    public Camera mainCamera;
    public ActionDelegate action;

    Vector3 initialScale;
    BoxCollider2D thisCollider;

    /// <summary>
    /// While true, Update returns at once; the cooldown also clears it when the cooldown runs out.
    /// </summary>
    public bool locked = false;

    public bool touched = false;

    public bool enableEnlarge = true;

    float disabledTime = 0.0f;

    void Start()
    {
        thisCollider = GetComponent<BoxCollider2D>();
        // Captured once, so enlarge and shrink scale from the same base however often they run.
        initialScale = transform.localScale;
    }

    void Update()
    {
        if (locked)
        {
            return;
        }
        if (disabledTime > 0.0f)
        {
            disabledTime -= Time.deltaTime;
            if (disabledTime <= 0.0f)
            {
                locked = false;
            } else
            {
                return;
            }
        }

        Vector3 convertedPosition = mainCamera.ScreenToWorldPoint(Input.mousePosition);
        if (thisCollider.OverlapPoint(convertedPosition))
        {
            if (Input.GetMouseButton(0))
            {
                enlarge();
            }
            if (Input.GetMouseButtonUp(0))
            {
                if (action != null)
                {
                    action();
                }
                shrink();

                // The action runs before the size is restored and the 0.2 s cooldown starts.
                setDisabled(0.2f);
            }
        }
        else
        {
            shrink();
        }
    }

    void setDisabled(float time)
    {
        disabledTime = time;
    }

    void enlarge()
    {
        if (!enableEnlarge)
        {
            return;
        }
        if (touched)
        {
            return;
        }
        transform.localScale = initialScale * 1.2f;
        touched = true;
    }

    void shrink()
    {
        if (!enableEnlarge)
        {
            return;
        }
        if (!touched)
        {
            return;
        }
        transform.localScale = initialScale;
        touched = false;
    }
}
