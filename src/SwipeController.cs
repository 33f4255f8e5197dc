/*
 * Polls the mouse each frame in a coroutine and reports a horizontal drag of more than 50 pixels
 * through onSwipeRight or onSwipeLeft. OnEnable and OnDisable start and stop the loop, and
 * CanSwipe pauses detection without stopping it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SwipeController : MonoBehaviour
{
    public System.Action onSwipeRight;
    public System.Action onSwipeLeft;

    Vector2 _swipePos;
    bool _canSwipe = true;
    public bool CanSwipe { get { return _canSwipe; } set { _canSwipe = value; } }
    public Vector2 SwipePos { get { return _swipePos; } set { _swipePos = value; } }

    void OnEnable()
    {
        StartCoroutine(SwipeRoutine());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator SwipeRoutine()
    {
        while (true)
        {
            // While detection is off, presses are not recorded, so _swipePos keeps its earlier
            // value.
            if (_canSwipe)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    _swipePos = Input.mousePosition;
                }

                if (Input.GetMouseButtonUp(0))
                {
                    // Direction is start minus end, so dragging from x 400 to 300 gives +100 and
                    // fires onSwipeRight; a 30-pixel move fires nothing.
                    Vector2 mouseDir = _swipePos - (Vector2)Input.mousePosition;
                    if (Mathf.Abs(mouseDir.x) > 50)
                    {
                        if (mouseDir.x > 0)
                        {
                            if (onSwipeRight != null)
                                onSwipeRight();
                        }
                        else
                        {
                            if (onSwipeLeft != null)
                                onSwipeLeft();
                        }
                    }
                }
            }

            yield return null;
        }
    }
}
