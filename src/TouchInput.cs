/*
 * Merges touch and mouse into three callbacks that carry a screen position: TouchBegin, Touching
 * each frame while held, and TouchEnd. In touch mode it follows one finger by fingerId and ends
 * when that finger is gone. Touch mode needs touch support or ForceTouch, with ForceMouse off.
 * Otherwise it reports the left mouse button's down, held and up states. ForceMouse defaults to
 * true, so by default the mouse path runs.
 */
using UnityEngine;

public delegate void touchinfo (Vector2 info);

public class TouchInput : MonoBehaviour
{
    public touchinfo TouchBegin;
    public touchinfo Touching;
    public touchinfo TouchEnd;

    /// <summary>
    /// touching marks a followed finger in progress; IDtoFollow is that finger's id.
    /// </summary>
    bool touching; int IDtoFollow;

    public bool ForceTouch = true; public bool ForceMouse = true;

    Vector2 LatestPos;
    
    void Start()
    {
        if (Input.touchSupported)
        {
        }
        else
        {
            if (ForceTouch)
            {

            }
        }
    }

    void Update()
    {

        if (Input.touchSupported || ForceTouch)
        {
            if (!ForceMouse)
            {
                if (!touching)
                {
                    if (Input.touchCount > 0)
                    {
                        touching = true;
                        // The first touch in the list is followed, and other fingers are ignored
                        // for the rest of the gesture.
                        IDtoFollow = Input.GetTouch(0).fingerId;
                        if (TouchBegin != null) { TouchBegin(Input.GetTouch(0).position); }
                    }
                }
                // This also runs in the frame the touch began, so TouchBegin and Touching fire
                // together in that frame.
                if (touching)
                {
                    Touch t;
                    bool found = false;

                    if (Input.touchCount > 0)
                    {
                        for (int i = 0; i < Input.touchCount; i++)
                        {

                            if (Input.GetTouch(i).fingerId == IDtoFollow)
                            {
                                t = Input.GetTouch(i);
                                found = true;
                                LatestPos = t.position;
                                if (Touching != null) { Touching(t.position); }
                            }
                        }
                    }
                    // The followed finger is no longer listed, so TouchEnd reports the last
                    // position seen instead.
                    if (!found)
                    {
                        touching = false;
                        if (TouchEnd != null) { TouchEnd(LatestPos); }
                    }
                }
                // Returning here keeps mouse input from also being reported in touch mode.
                return;
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            if (TouchBegin != null) { TouchBegin(Input.mousePosition); }
        }
        // GetMouseButton is also true in the press frame, so Touching follows TouchBegin in that
        // same frame.
        if (Input.GetMouseButton(0))
        {
            if (Touching != null) { Touching(Input.mousePosition); }
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (TouchEnd != null) { TouchEnd(Input.mousePosition); }
        }
    }
}
