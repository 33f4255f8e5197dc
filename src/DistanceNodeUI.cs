/*
 * Slides this marker horizontally between -endX and endX; posPercent 0.5 centres it, and values
 * are clamped to 0..1.
 */
using UnityEngine;

public class DistanceNodeUI : MonoBehaviour
{
    public float endX;

    public void Display(float posPercent)
    {
        Vector3 pos = transform.localPosition;
        pos.x = Mathf.Lerp(-endX, endX, posPercent);
        transform.localPosition = pos;
    }
}
