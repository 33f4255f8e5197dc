/*
 * Fills one upgrade row with a price, an icon and a pip bar of upgrade levels, and forwards button
 * clicks to onClick. Init sets everything and stores the price. RefreshPrices later recolours the
 * price and shows or hides the up marker, comparing that stored price with current gold.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradePartUI : MonoBehaviour
{
    [SerializeField] Text _price;
    [SerializeField] Image _icon;
    [SerializeField] Image[] _volumes;
    [SerializeField] Sprite _activeIcon;
    [SerializeField] Sprite _notActiveIcon;
    [SerializeField] Button _upgrade;
    [SerializeField] GameObject _up;

    /// <summary>
    /// -1 marks a maxed part or a row not yet initialised; for it, RefreshPrices shows no up
    /// marker.
    /// </summary>
    int price = -1;

    const string _dolar = "$";

    public System.Action onClick;

    public void Init(int prices, Sprite icon, int maxUpgrade, int currentUpgrade)
    {
        if (currentUpgrade < maxUpgrade)
        {
            price = prices;
            _price.text = _dolar + price;
            // A price above gold shows red and hides the up marker; gold equal to the price counts
            // as affordable.
            if (price > GameSettings.Instance.PlayerInfo.resouce.gold)
            {
                _price.color = Color.red;
                _up.SetActive(false);
            }
            else
            {
                _price.color = Color.white;
                _up.SetActive(true);
            }
        }
        else
        {
            price = -1;
            _price.text = "MAX";
            _price.color = Color.white;
            _up.SetActive(false);
        }
        _icon.sprite = icon;

        // Pips beyond the array are dropped. With 6 pips, max 5 and current 2: pips 0-1 are
        // active, 2-4 inactive and 5 hidden.
        if (maxUpgrade > _volumes.Length)
        {
            maxUpgrade = _volumes.Length;
        }

        for (int i = 0; i < _volumes.Length; i++)
        {
            if (i < maxUpgrade)
            {
                if (i < currentUpgrade)
                {
                    _volumes[i].sprite = _activeIcon;
                }
                else
                {
                    _volumes[i].sprite = _notActiveIcon;
                }
                _volumes[i].gameObject.SetActive(true);
            }
            else
            {
                _volumes[i].gameObject.SetActive(false);
            }
        }

        // Init runs again on each refresh of the row, so the listener it added before is taken off
        // first: one click fires onClick once.
        _upgrade.onClick.RemoveListener(OnClick);
        _upgrade.onClick.AddListener(OnClick);
    }

    public void RefreshPrices()
    {
        if (price > -1)
        {
            if (price > GameSettings.Instance.PlayerInfo.resouce.gold)
            {
                _price.color = Color.red;
                _up.SetActive(false);
            }
            else
            {
                _price.color = Color.white;
                _up.SetActive(true);
            }
        }
        else
        {
            _price.color = Color.white;
            _up.SetActive(false);
        }
    }

    /// <summary>
    /// Lets the button keep one fixed listener while onClick can be reassigned.
    /// </summary>
    void OnClick()
    {
        if (onClick != null)
            onClick();
    }
}
