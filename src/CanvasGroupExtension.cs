/*
 * Hides or shows a CanvasGroup through alpha, input and raycasts, keeping its GameObject and
 * scripts active.
 */
using UnityEngine;
using UnityEngine.UI;

public static class CanvasGroupExtension
{
    public static void SetActive(this CanvasGroup canvas, bool active)
    {
        canvas.alpha = active ? 1 : 0;
        canvas.interactable = active;
        canvas.blocksRaycasts = active;
    }
}
