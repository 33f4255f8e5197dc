/*
 * One icon slot in the upgrade popup, with an optional highlight; Init sets both, and the setters
 * let the popup change each alone.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradePopupChildUI : MonoBehaviour
{
    [SerializeField] GameObject _highlight;
    [SerializeField] Image _icon;

    public void Init(Sprite icon, bool highlight)
    {
        SetIcon(icon);
        SetHighlight(highlight);
    }

    public void SetIcon(Sprite icon)
    {
        _icon.sprite = icon;
    }

    public void SetHighlight(bool active)
    {
        _highlight.SetActive(active);
    }
}
