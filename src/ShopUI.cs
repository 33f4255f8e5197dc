/*
 * Opens and closes the shop panel by toggling its CanvasGroup.
 */
using UnityEngine;

public class ShopUI : MonoBehaviour
{
    [SerializeField] CanvasGroup _panel;

    public void OpenShop()
    {
        _panel.SetActive(true);
    }

    public void CloseShop()
    {
        _panel.SetActive(false);
    }
}
