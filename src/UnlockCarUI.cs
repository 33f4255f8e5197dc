/*
 * Drives the garage panel for a locked car. Show fills name, price, description and stat stars,
 * shows the car model, enlarges the car panel and stores the purchase callback; Hide reverses the
 * layout and hides the model. OnBuyCar runs the callback only when gold covers the price,
 * otherwise it asks the garage for the more-cash screen. StartBoost and StopBoost act on the car
 * from the last Show, so Show must run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockCarUI : MonoBehaviour
{
    [SerializeField] CanvasGroup _panel;
    [SerializeField] CanvasGroup _buttonGo;
    [SerializeField] RectTransform _carPanel;
    [SerializeField] GarageUI _garageUI;

    [SerializeField] Button _buyButton;
    [SerializeField] Text _priceText;
    [SerializeField] Text _carName;
    [SerializeField] Text _unlockDecs;
    [SerializeField] Image _buyImage;
    [SerializeField] Sprite _canBuySprite;
    [SerializeField] Sprite _cantBuySprite;

    [SerializeField] Image[] _speedStars;
    [SerializeField] Image[] _strenghStars;
    [SerializeField] Image[] _durabilityStar;

    ShowCarUI _currentCar;
    int _currentPrices;
    System.Action _onBuyCar;

    public void ActiveButtonBuy(bool active)
    {
        _buyButton.gameObject.SetActive(active);
        _unlockDecs.gameObject.SetActive(false);
    }

    public void RefreshPrices()
    {
        // Only the sprite changes; the button stays clickable, and OnBuyCar repeats the check.
        bool canBuy = (_currentPrices <= GameSettings.Instance.PlayerInfo.resouce.gold);
        _buyImage.sprite = canBuy ? _canBuySprite : _cantBuySprite;
    }

    public void Show(System.Action unlockClick, int price, string carName, int carIndex, ShowCarUI car, bool canBuy, string decs)
    {
        ActiveButtonBuy(canBuy);
        // Runs after ActiveButtonBuy, which always hides the description, so a car that cannot be
        // bought gets it shown again.
        _unlockDecs.gameObject.SetActive(!canBuy);
        _unlockDecs.text = decs;
        _currentCar = car;
        _carName.text = carName;
        _onBuyCar = unlockClick;
        _currentPrices = price;
        _priceText.text = _currentPrices.ToString();
        RefreshPrices();
        car.Show();
        SetStar(carIndex);
        _garageUI.ChangePanel(GaragePanel.Unlock);
        _carPanel.SetActiveCarPanel(true);
        _buttonGo.SetActive(false);
        _panel.SetActive(true);
    }

    public void OnBuyCar()
    {
        bool canBuy = (_currentPrices <= GameSettings.Instance.PlayerInfo.resouce.gold);
        if (canBuy && _onBuyCar != null)
        {
            _onBuyCar();
            // Clearing the callback makes a second tap go to the more-cash screen instead of
            // buying twice.
            _onBuyCar = null;
        }
        else
        {
            _garageUI.DisplayMoreCash();
        }
    }

    public void Hide()
    {
        _garageUI.ChangePanel(GaragePanel.Main);
        _carPanel.SetActiveCarPanel(false);
        if (_currentCar != null)
        {
            _currentCar.Hide();
        }
        _buttonGo.SetActive(true);
        _panel.SetActive(false);
    }

    public void StartBoost()
    {
        _currentCar.Boost.StartBoost();
    }

    public void StopBoost()
    {
        _currentCar.Boost.StopBoost();
    }

    void SetStar(int carIndex)
    {
        for (int i = 0; i < _speedStars.Length; i++)
        {
            // Stars up to carIndex are shown, so car 0 gets one star per stat and car 2 gets
            // three.
            _speedStars[i].gameObject.SetActive(i <= carIndex);
        }
        for (int i = 0; i < _strenghStars.Length; i++)
        {
            _strenghStars[i].gameObject.SetActive(i <= carIndex);
        }
        for (int i = 0; i < _durabilityStar.Length; i++)
        {
            _durabilityStar[i].gameObject.SetActive(i <= carIndex);
        }
    }
}
