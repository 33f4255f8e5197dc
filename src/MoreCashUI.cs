/*
 * Opens and closes the more-cash panel by toggling its CanvasGroup.
 */
using UnityEngine;

public class MoreCashUI : MonoBehaviour
{
    [SerializeField] CanvasGroup _panel;

    public void Open()
    {
        _panel.SetActive(true);
    }

    public void Close()
    {
        _panel.SetActive(false);
    }
}
