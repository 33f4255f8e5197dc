/*
 * Runs the garage screen. It creates one car slot and one upgrade panel for each car in the
 * manager's data. The player moves between cars with buttons or swipes, which slide a shared
 * parent transform until the chosen slot sits at the parent's origin. StartRoutine must run first,
 * because it fills _cars, _upgradeList and _parentUpgradeList, and most other methods index these
 * by _currentCar. Tiles and popups are built from CarData and the saved upgrade levels, and
 * purchases go back to GarageManager through delegates. Viewing an owned car stores it as the
 * saved current car; viewing an unowned one shows the unlock panel instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class GarageUI : MonoBehaviour
{
    public const string RATEURL = "https://play.google.com/store/apps/details?id=com.example.app";

    [SerializeField]
    GarageManager _manager = null;
    [SerializeField]
    UpgradePopupUI _upgradePopup = null;
    [SerializeField]
    UnlockCarUI _unlockCar = null;
    [SerializeField]
    MoreCashUI _moreCash = null;
    [SerializeField]
    Firework _firework = null;
    [SerializeField]
    Animator[] _panelAnim = null;
    [SerializeField]
    Text _gold = null;
    [SerializeField]
    RatController _rat = null;
    [SerializeField]
    Image _bgImage = null;
    [SerializeField]
    Sprite _bgGarage = null;
    [SerializeField]
    Sprite _bgUpgrade = null;
    [SerializeField]
    Sprite _bgUnlock = null;
    [SerializeField]
    GameObject[] _mainObject = null;
    [SerializeField]
    Button _gotoPlay = null;
    [SerializeField]
    Button _prevCar = null;
    [SerializeField]
    Button _nextCar = null;

    [SerializeField]
    GameObject _carChild = null;
    [SerializeField]
    GameObject _upgradePart = null;

    /// <summary>
    /// Holds the last panel passed to ChangePanel. It starts at the enum's zero value, so a first
    /// call with that value returns without changing the sprite or visibility.
    /// </summary>
    GaragePanel _garagePanelBackground;
    CarData[] _allCar;
    /// <summary>
    /// A reference to the saved bought list, not a copy, so cars added to it later (for example by
    /// IAPManager) are seen by IsBoughtCar without reloading.
    /// </summary>
    List<GameSettings.CarUpgrade> _bought;

    Transform _carParent;
    /// <summary>
    /// One slot per car, in _allCar order. Child positions inside a slot are used directly: child 1
    /// holds the idle body, and child 3 holds the car taken into play and made to jump.
    /// </summary>
    Transform[] _cars;
    /// <summary>
    /// One tile array per car, where tile i is treated as upgrade i of that car's data;
    /// _parentUpgradeList holds the animator of each car's tile panel at the same index.
    /// </summary>
    List<UpgradePartUI[]> _upgradeList;
    List<Animator> _parentUpgradeList;
    int _currentGold;
    int _lastCar;
    int _currentCar;

    Coroutine _carLerping;
    Coroutine _carIdle;
    Transform _bodyTrans;
    int _nativeCarCount;

    SwipeController _swipe;
    GarageCarPanel _carPanel;

    /// <summary>
    /// -1 means no tile popup is pending. RefreshUpgradePopup sets it, and CloseUpgradePopup reads
    /// it to make that car jump and then clears it.
    /// </summary>
    int _upgradeCarIndex = -1;

    /// <summary>
    /// Swipes and the arrow buttons call the same NextCar and PrevCar, so both inputs share the
    /// same bounds checks.
    /// </summary>
    private void Awake()
    {
        _carPanel = GetComponent<GarageCarPanel>();
        _swipe = GetComponent<SwipeController>();
        _swipe.onSwipeRight = NextCar;
        _swipe.onSwipeLeft = PrevCar;

        _carPanel.data = _manager.AllCar;

        _prevCar.onClick.AddListener(PrevCar);
        _nextCar.onClick.AddListener(NextCar);

        _gotoPlay.onClick.AddListener(Play);
    }

    /// <summary>
    /// A call with the panel already shown does nothing. Main shows the rat and the main objects;
    /// Upgrade and Unlock hide them and differ only in background sprite.
    /// </summary>
    public void ChangePanel(GaragePanel panel)
    {
        if (panel == _garagePanelBackground)
        {
            return;
        }

        _garagePanelBackground = panel;
        switch (panel)
        {
            case GaragePanel.Main:
                _bgImage.sprite = _bgGarage;
                _rat.gameObject.SetActive(true);
                for (int i = 0; i < _mainObject.Length; i++)
                {
                    _mainObject[i].SetActive(true);
                }
                break;
            case GaragePanel.Upgrade:
                _bgImage.sprite = _bgUpgrade;
                _rat.gameObject.SetActive(false);
                for (int i = 0; i < _mainObject.Length; i++)
                {
                    _mainObject[i].SetActive(false);
                }
                break;
            case GaragePanel.Unlock:
                _bgImage.sprite = _bgUnlock;
                _rat.gameObject.SetActive(false);
                for (int i = 0; i < _mainObject.Length; i++)
                {
                    _mainObject[i].SetActive(false);
                }
                break;
        }
    }

    public void Rate()
    {
        Application.OpenURL(RATEURL);

    }

    /// <summary>
    /// With ignoreTop set, animator 0 is left as it is and the others follow active. The current
    /// car's tile panel also follows active, so this needs the panels StartRoutine builds.
    /// </summary>
    public void ActiveMainButton(bool active, bool ignoreTop)
    {
        for (int i = 0; i < _panelAnim.Length; i++)
        {
            if (!ignoreTop || i != 0)
            {
                _panelAnim[i].SetBool("Hide", !active);
            }
        }

        _parentUpgradeList[_currentCar].SetBool("Hide", !active);
    }

    public void OnClickButton(string buttonName)
    {
        MonoSingleton<AnalytiscManager>.Instance.OnClickButton(buttonName);
    }

    public void OnUpgradeDone()
    {
        _upgradePopup.OnUpgradeDone();
    }

    public void DisplayMoreCash()
    {
        _moreCash.Open();
    }

    /// <summary>
    /// Stops any slide, rebuilds the slots and panels from the manager data and applies saved
    /// upgrades. It reads slot positions only after the end-of-frame wait, once the new slots have
    /// been through a frame.
    /// </summary>
    public IEnumerator StartRoutine()
    {
        if (_carLerping != null)
        {
            StopCoroutine(_carLerping);
        }
        _carLerping = null;
        _allCar = _manager.AllCar;
        _bought = GameSettings.Instance.PlayerInfo.boughtCar;
        _currentCar = GameSettings.Instance.PlayerInfo.currentCar;
        UpdateGold();
        InitCars(_allCar);
        InitUpgrades(_allCar);
        InitUserCar(_allCar, _bought, _upgradeList);
        
        yield return new WaitForEndOfFrame();

        // Offsetting the parent by the negative of a slot's local position centres that slot; a
        // slot at (800, 0) gives a parent position of (-800, 0), with z dropped by the Vector2
        // cast.
        _carParent.localPosition = -(Vector2)_cars[_currentCar].localPosition;

        // Every panel is activated but set hidden, and then only the current car's panel is shown.
        for (int i = 0; i < _parentUpgradeList.Count; i++)
        {
            _parentUpgradeList[i].gameObject.SetActive(true);
            _parentUpgradeList[i].SetBool("Hide", true);
        }
        _parentUpgradeList[_currentCar].SetBool("Hide", false);

        UpdateLockCar(_currentCar);

        RefreshButtonCar();
    }

    public void ActiveSwipe(bool active)
    {
        _swipe.CanSwipe = active;
        _swipe.SwipePos = Input.mousePosition;
    }

    /// <summary>
    /// Loops until stopped. Each time the timer runs out it waits a new 0.5 to 0.99 seconds, since
    /// the integer Random.Range excludes its upper bound, and lowers the body by 0.01 to 0.09
    /// units. For example, a roll of 73 gives a 0.73 s wait.
    /// </summary>
    IEnumerator CarIdleRoutine(Rigidbody2D body)
    {
        float timer = 0f;
        while (true)
        {
            if (timer <= 0f)
            {
                timer = UnityEngine.Random.Range(50, 100) / 100f;
                var pos = body.position;
                pos.y -= UnityEngine.Random.Range(1, 10) / 100f;
                body.position = pos;
            }
            else
            {
                timer -= Time.deltaTime;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Stops any running idle routine first, so at most one body moves at a time.
    /// </summary>
    void StartCarIdle(int carIndex)
    {
        if (_carIdle != null)
        {
            StopCoroutine(_carIdle);
        }
        _carIdle = StartCoroutine(CarIdleRoutine(_cars[carIndex].GetChild(1).GetChild(0).GetComponent<Rigidbody2D>()));
    }

    /// <summary>
    /// Moves the body under slot child 3 up by one unit in a single step.
    /// </summary>
    void CarJump(int carIndex)
    {
        var body = _cars[carIndex].GetChild(3).GetChild(0).GetComponent<Rigidbody2D>();
        var pos = body.position;
        pos.y += 1;
        body.position = pos;
    }

    /// <summary>
    /// Prices are refreshed for the car now on screen. The jump uses the car whose tile opened the
    /// popup, and the index is then cleared so a later close does not repeat it.
    /// </summary>
    public void CloseUpgradePopup()
    {
        _upgradePopup.SetActive(false);
        RefreshUpgradePrices(_currentCar);
        if (_upgradeCarIndex != -1)
        {
            CarJump(_upgradeCarIndex);
        }

        _upgradeCarIndex = -1;
    }

    public void UpdateGold()
    {
        _currentGold = GameSettings.Instance.PlayerInfo.resouce.gold;
        if (_gold != null)
        {
            _gold.text = _currentGold.ToString();
        }
    }

    /// <summary>
    /// Clamps currentPart into the part array (5 with three parts becomes 2) and applies it to the
    /// first CarProperty found under the car's slot.
    /// </summary>
    public void RefreshCar(CarData[] data, int carIndex, int upgradeIndex, int lastPart, int currentPart)
    {

        int partIndex = Mathf.Clamp(currentPart, 0, data[carIndex].upgrade[upgradeIndex].parts.Length - 1);

        var car = _cars[carIndex].GetComponentInChildren<CarProperty>();

        if (car != null)
        {
            RefreshCarProperty(car, upgradeIndex, partIndex, 0f);
        }
    }

    /// <summary>
    /// Maps upgrade index 0 to 6 onto one CarProperty level; any other index changes nothing.
    /// Indexes 2 to 5 also switch wheels, kit, gun or boost, and the gun and boost turn on for any
    /// level of 0 or more.
    /// </summary>
    public void RefreshCarProperty(CarProperty car, int upgradeIndex, int partIndex, float value)
    {
        switch (upgradeIndex)
        {
            case 0: //VaDap

                car.VaDap = partIndex;

                break;

            case 1: //TocDo

                car.TocDo = partIndex;

                break;

            case 2: //Nay

                car.ChangeWheels(partIndex);

                car.Nay = partIndex;

                break;

            case 3: //DayLui

                car.ActiveZombieKit(partIndex);
                car.DayLui = partIndex;

                break;

            case 4: //Dan

                car.ActiveGun(partIndex >= 0);

                car.Dan = partIndex;

                break;

            case 5: //LucDay
                
                car.ActiveBoost(partIndex >= 0);

                car.LucDay = partIndex;

                break;
            case 6: //Xang

                car.Xang = partIndex;

                break;
        }
    }

    /// <summary>
    /// The clamped index picks the part shown, its description and its price. current and installed
    /// use the raw partIndex, so level 0 reads as not installed even though part 0 is displayed.
    /// </summary>
    public void RefreshUpgradePopup(CarData[] data, int carIndex, int upgradeIndex, int partIndex)
    {
        _upgradeCarIndex = carIndex;
        int index = Mathf.Clamp(partIndex, 0, data[carIndex].upgrade[upgradeIndex].parts.Length - 1);
        Sprite[] allIcon = _allCar[carIndex].upgrade[upgradeIndex].parts.Select(x => x.icon).ToArray();

        UpgradePopupParameter param = new UpgradePopupParameter();
        param.partName = data[carIndex].upgrade[upgradeIndex].type.ToString().ToUpper();
        param.carName = data[carIndex].carName.ToLower();
        param.desc = data[carIndex].upgrade[upgradeIndex].parts[index].desc.ToLower();
        param.installed = partIndex != 0;
        param.icon = data[carIndex].upgrade[upgradeIndex].parts[index].icon;
        param.allIcon = allIcon;
        param.current = partIndex;
        param.max = data[carIndex].upgrade[upgradeIndex].parts.Length;
        param.price = _manager.GetPartPrice(carIndex, upgradeIndex, index);
        // The delegate captures this call's car, upgrade and level, and leaves the purchase itself
        // to GarageManager.
        param.onBuy = delegate
        {
            _manager.OnUpgrade(carIndex, upgradeIndex, partIndex);
        };
        _upgradePopup.Display(param);
    }

    /// <summary>
    /// Re-initialises one tile with the clamped part's price and icon, and rebinds its click to
    /// open the popup with these same arguments.
    /// </summary>
    public void RefreshUpgrade(CarData[] data, int carIndex, int upgradeIndex, int partIndex)
    {
        int index = Mathf.Clamp(partIndex, 0, data[carIndex].upgrade[upgradeIndex].parts.Length - 1);
        PartData part = data[carIndex].upgrade[upgradeIndex].parts[index];

        _upgradeList[carIndex][upgradeIndex].Init(_manager.GetPartPrice(carIndex, upgradeIndex, index),
            part.icon, data[carIndex].upgrade[upgradeIndex].parts.Length, partIndex);
        _upgradeList[carIndex][upgradeIndex].onClick = delegate
        {
            RefreshUpgradePopup(data, carIndex, upgradeIndex, partIndex);
        };
    }

    /// <summary>
    /// Clones the template slot under the template's own parent for each car, labels it with the
    /// lower-case prefab name and places the car prefab inside.
    /// </summary>
    void InitCars(CarData[] data)
    {
        _carParent = _carChild.transform.parent;
        _cars = new Transform[data.Length];
        for (int i = 0; i < data.Length; i++)
        {
            _cars[i] = Instantiate(_carChild, _carParent).transform;
            _cars[i].gameObject.SetActive(true);
            _cars[i].GetComponentInChildren<Text>().text = data[i].prefab.name.ToLower();
            Instantiate(data[i].prefab, _cars[i]);
        }
        // Removes the parent's first child, so the template must sit first under its parent or a
        // car slot is removed instead.
        Destroy(_carParent.GetChild(0).gameObject);
    }

    void InitUpgrades(CarData[] data)
    {
        _upgradeList = new List<UpgradePartUI[]>();
        _parentUpgradeList = new List<Animator>();
        for (int i = 0; i < data.Length; i++)
        {
            int partCount = data[i].upgrade.Length;
            // This sized placeholder is replaced two lines below by the clone's UpgradePartUI
            // components in hierarchy order, so the template must order its tiles like the upgrade
            // data.
            _upgradeList.Add(new UpgradePartUI[partCount]);
            _parentUpgradeList.Add(Instantiate(_upgradePart, _upgradePart.transform.parent).GetComponent<Animator>());
            _upgradeList[i] = _parentUpgradeList[i].GetComponentsInChildren<UpgradePartUI>();
        }
        // Moves tile 5's parent to the end of its siblings in every panel, so each panel needs at
        // least six tiles.
        for (int i = 0; i < data.Length; i++)
        {
            _upgradeList[i][5].transform.parent.SetAsLastSibling();
        }
    }

    /// <summary>
    /// Passes each bought entry's position in the list, which RefreshUpgradeCar uses to read that
    /// entry's saved levels.
    /// </summary>
    void InitUserCar(CarData[] data, List<GameSettings.CarUpgrade> bought, List<UpgradePartUI[]> upgrade)
    {
        for (int i = 0; i < bought.Count; i++)
        {
            RefreshUpgradeCar(bought[i].carIndex, i);
        }
    }

    /// <summary>
    /// For each tile, reads the saved level from the bought entry and builds one popup parameter
    /// set, then binds it to the tile. The popup therefore shows values from this call until the
    /// tile is rebuilt.
    /// </summary>
    void RefreshUpgradeCar(int carIndex, int boughtIndex)
    {
        UpgradeData[] upgrade = _allCar[carIndex].upgrade;
        int[] upgraded = GameSettings.Instance.PlayerInfo.boughtCar[boughtIndex].upgraded;

        for (int i = 0; i < _upgradeList[carIndex].Length; i++)
        {
            int upgradeIndex = i;
            int partIndex = upgraded[upgradeIndex];
            UpgradeData partUpgrade = upgrade[upgradeIndex];
            // The saved level is clamped to a valid part: with four parts, level 4 shows part 3
            // and level 0 shows part 0.
            int current = Mathf.Clamp(partIndex, 0, partUpgrade.parts.Length - 1);
            PartData part = partUpgrade.parts[current];
            Sprite[] allIcon = upgrade[upgradeIndex].parts.Select(x => x.icon).ToArray();

            UpgradePopupParameter param = new UpgradePopupParameter();
            param.partName = partUpgrade.type.ToString().ToUpper();
            param.carName = _allCar[carIndex].carName.ToLower();
            param.desc = part.desc.ToLower();
            param.installed = partIndex != 0;
            param.icon = part.icon;
            param.allIcon = allIcon;
            param.current = partIndex;
            param.max = partUpgrade.parts.Length;
            param.price = _manager.GetPartPrice(carIndex, upgradeIndex, current);
            param.onBuy = delegate
            {
                _manager.OnUpgrade(carIndex, upgradeIndex, partIndex);
            };
            _upgradeList[carIndex][i].Init(_manager.GetPartPrice(carIndex, upgradeIndex, current), part.icon, partUpgrade.parts.Length, partIndex);
            _upgradeList[carIndex][i].onClick = delegate
            {
                _upgradePopup.Display(param);
            };
            // Level 0 leaves the car's property unchanged; level n applies part n-1, so level 1
            // applies part 0.
            if (partIndex == 0)
            {
                continue;
            }
            RefreshCar(_allCar, carIndex, i, 0, Mathf.Clamp(partIndex - 1, 0, partUpgrade.parts.Length - 1));
        }
    }

    /// <summary>
    /// Invokes tile 6's click on the current car. That tile's onClick is set by RefreshUpgradeCar,
    /// which runs only for owned cars.
    /// </summary>
    public void DisplayPopupUpgradeFuel()
    {
        _upgradeList[_currentCar][6].onClick();
    }

    /// <summary>
    /// Makes every body under slot child 3 static, then hides that child and detaches it, because
    /// DontDestroyOnLoad only keeps root objects across a scene change. It is stored as the
    /// selected car before the manager leaves the garage.
    /// </summary>
    public void Play()
    {
        Transform car = _cars[_currentCar].GetChild(3);
        var bodies = car.GetComponentsInChildren<Rigidbody2D>();
        for (int i = 0; i < bodies.Length; i++)
        {
            bodies[i].bodyType = RigidbodyType2D.Static;
        }
        car.gameObject.SetActive(false);
        car.parent = null;
        DontDestroyOnLoad(car.gameObject);
        GameSettings.Instance.SelectedCar = car.gameObject;
        _manager.GoToGame();
    }

    /// <summary>
    /// Hides the previous arrow on car 0 and the next arrow on the last car; with a single car both
    /// arrows are hidden.
    /// </summary>
    void RefreshButtonCar()
    {
        _prevCar.gameObject.SetActive(true);
        _nextCar.gameObject.SetActive(true);

        if (_currentCar == 0)
        {
            _prevCar.gameObject.SetActive(false);
        }

        if (_currentCar == _cars.Length - 1)
        {
            _nextCar.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Expects the bought entry at boughtIndex to exist already. It makes the car current and
    /// saved, builds its tiles from that entry, then runs the reveal.
    /// </summary>
    public void Unlock(int carIndex, int boughtIndex)
    {
        _lastCar = _currentCar;
        _currentCar = carIndex;
        RefreshUpgradeCar(carIndex, boughtIndex);
        GameSettings.Instance.PlayerInfo.currentCar = _currentCar;
        StartCoroutine(UnlockRoutine());
    }

    /// <summary>
    /// Hides the old panel and slides only if the car changed, waiting 0.5 s to match the slide. It
    /// then swaps to the owned view, fires the firework and shows the new panel half a second
    /// later.
    /// </summary>
    IEnumerator UnlockRoutine()
    {
        _upgradePopup.SetActive(false);

        _parentUpgradeList[_lastCar].SetBool("Hide", true);
        if (_lastCar != _currentCar)
        {
            LerpToCurrentCar();
            yield return new WaitForSeconds(0.5f);
        }
        UpdateLockCar(_currentCar);
        RefreshButtonCar();
        _firework.Fire();
        yield return new WaitForSeconds(0.5f);
        _parentUpgradeList[_currentCar].SetBool("Hide", false);
    }

    /// <summary>
    /// Stops at the last car. The old panel is hidden before the index moves. An owned car becomes
    /// the saved current car and shows its tiles; an unowned one gets the unlock panel.
    /// </summary>
    void NextCar()
    {
        if (_currentCar >= _cars.Length - 1)
        {
            return;
        }
        _parentUpgradeList[_currentCar].SetBool("Hide", true);
        _currentCar++;
        LerpToCurrentCar();

        if (IsBoughtCar(_currentCar))
        {
            GameSettings.Instance.PlayerInfo.currentCar = _currentCar;
            _parentUpgradeList[_currentCar].SetBool("Hide", false);
            RefreshUpgradePrices(_currentCar);
        }
        UpdateLockCar(_currentCar);
        RefreshButtonCar();
        
    }

    /// <summary>
    /// Mirror of NextCar, stopping at car 0.
    /// </summary>
    void PrevCar()
    {
        if (_currentCar <= 0)
        {
            return;
        }
        _parentUpgradeList[_currentCar].SetBool("Hide", true);
        _currentCar--;
        LerpToCurrentCar();
        if (IsBoughtCar(_currentCar))
        {
            GameSettings.Instance.PlayerInfo.currentCar = _currentCar;
            _parentUpgradeList[_currentCar].SetBool("Hide", false);
            RefreshUpgradePrices(_currentCar);
        }

        UpdateLockCar(_currentCar);
        RefreshButtonCar();
    }

    /// <summary>
    /// Returns to the saved current car and shows its tiles without checking ownership, unlike
    /// NextCar and PrevCar.
    /// </summary>
    public void GotoCurrentCar()
    {
        _parentUpgradeList[_currentCar].SetBool("Hide", true);
        _currentCar = GameSettings.Instance.PlayerInfo.currentCar;
        LerpToCurrentCar();
        _parentUpgradeList[_currentCar].SetBool("Hide", false);
        RefreshUpgradePrices(_currentCar);

        UpdateLockCar(_currentCar);
        RefreshButtonCar();
    }

    /// <summary>
    /// Updates gold first, then refreshes the current car's tiles, the popup and the unlock panel.
    /// IAPManager passes this method as the coin effect's callback.
    /// </summary>
    public void RefreshUpgradePrices()
    {
        UpdateGold();
        RefreshUpgradePrices(_currentCar);
        _upgradePopup.RefreshPriceColor();
        _unlockCar.RefreshPrices();
    }

    void RefreshUpgradePrices(int carIndex)
    {
        for (int i = 0; i < _upgradeList[carIndex].Length; i++)
        {
            _upgradeList[carIndex][i].RefreshPrices();
        }
    }

    /// <summary>
    /// Any slide in progress is stopped, so the new one starts from wherever the parent is now.
    /// </summary>
    void LerpToCurrentCar()
    {
        if (_carLerping != null)
        {
            StopCoroutine(_carLerping);
        }
        _carLerping = StartCoroutine(LerpToCarRoutine(0.5f));
    }

    /// <summary>
    /// Reads the target after the end-of-frame wait, so the latest _currentCar is used.
    /// Vector3.Slerp interpolates direction and length about the origin, not along a straight line.
    /// It clamps t to 1, so a final frame that overshoots maxTime still lands on the target.
    /// </summary>
    IEnumerator LerpToCarRoutine(float maxTime)
    {
        yield return new WaitForEndOfFrame();
        Vector3 position = -(Vector2)_cars[_currentCar].localPosition;
        float elapsedTime = 0f;
        Vector3 startPos = _carParent.localPosition;

        while (elapsedTime < maxTime)
        {
            elapsedTime += Time.deltaTime;
            _carParent.localPosition = Vector3.Slerp(startPos, position, elapsedTime / maxTime);
            yield return null;
        }
    }

    bool IsBoughtCar(int index)
    {
        for (int i = 0; i < _bought.Count; i++)
        {
            if (index == _bought[i].carIndex)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// An owned car hides the unlock panel. Otherwise the panel shows the first price entry, and
    /// buying is blocked when carIndex exceeds currentMap even if canBuy is set; for example,
    /// carIndex 3 with currentMap 2 cannot be bought.
    /// </summary>
    void UpdateLockCar(int carIndex)
    {
        if (IsBoughtCar(carIndex))
        {
            _unlockCar.Hide();
        }
        else
        {
            bool canBuy = _allCar[carIndex].canBuy;
            if (canBuy && _allCar[carIndex].carIndex > GameSettings.Instance.PlayerInfo.currentMap)
            {
                canBuy = false;
            }

            _unlockCar.Show(delegate
            {
                _manager.OnUnlockCar(carIndex);
            }, _allCar[carIndex].price.DataArray[0].Price, _allCar[carIndex].prefab.name, carIndex, _cars[carIndex].GetComponentInChildren<ShowCarUI>(), canBuy, 
                _allCar[carIndex].cantBuyDecs);
        }
    }
}
