/*
 * Shows the upgrade popup for one car part from an UpgradePopupParameter and handles buying, maxed
 * parts and an ad-funded gold top-up. Display fills texts, icons and level pips, stores the price
 * and buy callback, and opens the popup through SetActive, which also switches the garage layout.
 * RefreshPriceColor compares the stored price with current gold. When gold falls short and a
 * reward ad is loaded, it offers gold capped per car, which EarnGold pays after the ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradePopupUI : MonoBehaviour
{
    [SerializeField] CanvasGroup _panel;
    [SerializeField] GarageUI _garageUi;
    [SerializeField] CoinEffect _coin;
    [SerializeField] TutorialManager _tutorial;

    [Header("Working Space")]
    [SerializeField] Animator _animUpgrade;
    [SerializeField] Text _title;
    [SerializeField] Text _prices;
    [SerializeField] Text _carName;
    [SerializeField] Text _desc;
    [SerializeField] Image _icon;
    [SerializeField] Button _buy;

    [Space]
    [SerializeField] Text _priceText;
    [SerializeField] Image _buyImage;
    [SerializeField] Sprite _canBuySprite;
    [SerializeField] Sprite _cantBuySprite;
    [SerializeField] Font _canBuyFont;
    [SerializeField] Font _cantBuyFont;
    [SerializeField] Font _fontMax;

    [Space]
    [SerializeField] Sprite _activeIcon;
    [SerializeField] Sprite _notActiveIcon;
    [SerializeField] GameObject _installedIcon;
    [SerializeField] GameObject _notInstalledIcon;
    [SerializeField] RectTransform _carPanel;
    [SerializeField] Text _x2Text;

    [SerializeField] Image[] _volumes;
    [SerializeField] UpgradePopupChildUI[] _childs;

    [Space]
    [SerializeField] CanvasGroup _buttonGo;
    [SerializeField] CanvasGroup _buttonShop;

    System.Action _earnGold;
    System.Action _onUpgrade;

    int _price;
    const string _dolar = "$";
    const string _max = "max";

    public void Display(UpgradePopupParameter param)
    {
        _title.text = param.partName;
        _carName.text = param.carName;
        _desc.text = param.desc;
        // _price is set before RefreshPriceColor runs below, which reads it.
        _price = param.price;

        _installedIcon.SetActive(param.installed);
        _notInstalledIcon.SetActive(!param.installed);
        _icon.sprite = param.icon;

        for (int i = 0; i < _childs.Length; i++)
        {
            _childs[i].gameObject.SetActive(false);
            _childs[i].SetHighlight(false);
        }
        // These two parts list one icon per level and highlight icon current - 1, so current 0
        // highlights none, and allIcon must fit in _childs. Other parts show only their first
        // icon, highlighted.
        if (param.partName.Equals("WHEELS") || param.partName.Equals("ZOMBIEKIT"))
        {
            for (int i = 0; i < param.allIcon.Length; i++)
            {
                _childs[i].gameObject.SetActive(true);
                _childs[i].SetIcon(param.allIcon[i]);
            }
            if (param.current > 0)
            {
                _childs[param.current - 1].SetHighlight(true);
            }
        }
        else
        {
            _childs[0].gameObject.SetActive(true);
            _childs[0].SetIcon(param.allIcon[0]);
            _childs[0].SetHighlight(true);
        }

        for (int i = 0; i < _volumes.Length; i++)
        {
            // Pips below current are lit and pips at or above max are hidden, so current 2 with
            // max 4 lights two of four shown.
            _volumes[i].sprite = i < param.current ? _activeIcon : _notActiveIcon;
            _volumes[i].gameObject.SetActive(i < param.max);
        }

        if (param.current >= param.max)
        {
            _x2Text.transform.parent.gameObject.SetActive(false);
            _prices.font = _fontMax;
            _prices.text = _max;
            _buyImage.sprite = _cantBuySprite;
            // With no callback OnUpgrade does nothing, so a maxed part cannot be bought.
            _onUpgrade = null;
        }
        else
        {
            RefreshPriceColor();
            _prices.text = _dolar + param.price;
            _onUpgrade = param.onBuy;
        }

        SetActive(true);

        // When the saved Tutorial value is 2, the tutorial is asked to advance through
        // DelayStepOneSecond(2).
        if (PlayerPrefs.GetInt("Tutorial") == 2)
        {
            _tutorial.DelayStepOneSecond(2);
        }
    }

    public void OnUpgrade()
    {
        if (_onUpgrade != null)
        {
            _onUpgrade();
        }
    }

    public void OnUpgradeDone()
    {
        _animUpgrade.SetTrigger("Effect");
    }

    public void RefreshPriceColor()
    {
        bool canBuy = _price <= GameSettings.Instance.PlayerInfo.resouce.gold;
        _priceText.font = canBuy ? _canBuyFont : _cantBuyFont;
        _buyImage.sprite = canBuy ? _canBuySprite : _cantBuySprite;
        // The top-up offer appears only while a reward ad is loaded and gold is below the price.
        if (Admob.Instance.IsRewardLoaded())
        {
            if (!canBuy)
            {
                int car = GameSettings.Instance.PlayerInfo.currentCar;
                int max = 0;
                switch (car)
                {
                    case 0:
                        max = 80;
                        break;
                    case 1:
                        max = 180;
                        break;
                    case 2:
                        max = 600;
                        break;
                    case 3:
                        max = 1500;
                        break;
                    case 4:
                        max = 7000;
                        break;
                    default:
                        max = 300;
                        break;
                }

                // The offer is the price capped per car: car 1 with price 250 offers 180, and with
                // price 120 offers 120.
                int gold = _price > max ? max : _price;

                // gold is captured here, so the ad callback pays the amount computed on this call.
                _earnGold = () =>
                {
                    Admob.Instance.ShowReward(() =>
                    {
                        EarnGold(gold);
                    });
                };
                _x2Text.text = "+" + gold;
                _x2Text.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                _x2Text.transform.parent.gameObject.SetActive(false);
            }
        }
        else
        {
            _x2Text.transform.parent.gameObject.SetActive(false);
        }
    }

    public void RewardGold()
    {
        if (_earnGold != null)
        {
            _earnGold();
        }
    }

    void EarnGold(int gold)
    {
        GameSettings.Instance.PlayerInfo.resouce.gold += gold;
        GameSettings.Instance.SavePlayerData(GameSettings.SavedPlayerPath);
        // Prices are refreshed right away and again when the coin effect finishes, and then the
        // offer is hidden.
        _garageUi.RefreshUpgradePrices();
        _coin.Collect(_x2Text.transform, 0.2f, 5, 0.1f, _garageUi.RefreshUpgradePrices);
        _x2Text.transform.parent.gameObject.SetActive(false);
    }

    public void SetActive(bool active)
    {
        // Opening switches the garage to the upgrade layout and turns off the main buttons, swipe,
        // shop and Go buttons; closing does the reverse.
        GaragePanel panel = active ? GaragePanel.Upgrade : GaragePanel.Main;
        _garageUi.ChangePanel(panel);
        _garageUi.ActiveMainButton(!active, true);
        _garageUi.ActiveSwipe(!active);
        _buttonShop.SetActive(!active);
        _buttonGo.SetActive(!active);
        _panel.SetActive(active);
        _carPanel.SetActiveCarPanel(active);
    }
}
