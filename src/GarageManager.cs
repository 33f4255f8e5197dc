/*
 * Loads every CarData asset from the Resources folder "UpgradeData" and handles the garage's buy
 * and upgrade actions against the shared player data. OnUpgrade and OnUnlockCar compare a price
 * with gold and show a more-cash prompt when it is short. Otherwise they change the player data,
 * save it, report analytics, and refresh the UI. Car indices refer to positions in AllCar, whose
 * order comes from Resources.LoadAll. GetPartPrice maps upgrade index 0 to 6 onto one price field
 * of the car's row for the given part. GoToGame hands the stored current map to the map loader.
 */
using UnityEngine;

public class GarageManager : MonoBehaviour
{
    [SerializeField]
    private GarageUI _ui;
    private CarData[] _allCar;

    public CarData[] AllCar => _allCar;
    private const string resouceCarPath = "UpgradeData";

    private void Awake()
    {
        // Loading happens in Awake so that AllCar is filled before any Start method reads it.
        _allCar = Resources.LoadAll<CarData>(resouceCarPath);
    }

    private void Start()
    {
        // The time scale is reset to 1 so that Time.deltaTime and coroutines run at normal speed
        // here, whatever value it had before.
        Time.timeScale = 1;
        MonoSingleton<MapLoading>.Instance.ActivePanel(false);
        MonoSingleton<SoundManager>.Instance.RefreshSnapshot();
    }

    #region Upgrade button resolve

    public void OnUpgrade(int currentCar, int currentUpgrade, int currentPart)
    {
        // currentPart is the index of the part level being bought, and it selects the price row.
        int price = GetPartPrice(currentCar, currentUpgrade, currentPart);

        if (GetCurrentGold() < price)
        {
            _ui.DisplayMoreCash();
            return;
        }

        // The car must already be owned, and its upgraded array must be long enough for
        // currentUpgrade. The count rises before gold is taken and before the save.
        GameSettings.Instance.PlayerInfo.boughtCar.Find(x => x.carIndex == currentCar).upgraded[currentUpgrade]++;
        GameSettings.Instance.PlayerInfo.resouce.gold -= price;
        GameSettings.Instance.SavePlayerData(GameSettings.SavedPlayerPath);
        // This reads back the same array after the increment, so the analytics see the new level.
        int[] upgraded = GameSettings.Instance.PlayerInfo.boughtCar.Find(x => x.carIndex == currentCar).upgraded;

        CalculatorUpgradeAnalytics(upgraded, currentUpgrade);
        // The part index advances so the popup and the list show the next level. RefreshCar
        // receives the part just bought (currentPart - 1).
        currentPart++;

        _ui.OnUpgradeDone();
        _ui.RefreshCar(_allCar, currentCar, currentUpgrade, 0, currentPart - 1);
        _ui.RefreshUpgradePopup(_allCar, currentCar, currentUpgrade, currentPart);
        _ui.RefreshUpgrade(_allCar, currentCar, currentUpgrade, currentPart);
        _ui.UpdateGold();
    }

    /// <summary>
    /// Get price for each part upgrade by index
    /// </summary>
    public int GetPartPrice(int currentCar, int currentUpgrade, int currentPart)
    {
        // Rows are chosen by part and fields by upgrade. For example, upgrade 2 with part 1
        // returns Wheels of row 1. Any other upgrade index costs 0.
        IUpgradePrice iupgradePrice = _allCar[currentCar].upgradePrices.DataArray[currentPart];
        switch (currentUpgrade)
        {
            case (0):
                return iupgradePrice.Engine;
            case (1):
                return iupgradePrice.Gearbox;
            case (2):
                return iupgradePrice.Wheels;
            case (3):
                return iupgradePrice.Zombiekit;
            case (4):
                return iupgradePrice.Gun;
            case (5):
                return iupgradePrice.Boost;
            case (6):
                return iupgradePrice.Fuel;
            default:
                return 0;
        }
    }

    private void CalculatorUpgradeAnalytics(int[] upgraded, int currentUpgrade)
    {
        // The first-upgrade event fires when the level reaches 1 for upgrades 3 and 4, and when it
        // reaches 2 for all others.
        if (currentUpgrade == 3 || currentUpgrade == 4)
        {
            if (upgraded[currentUpgrade] == 1)
            {
                MonoSingleton<AnalytiscManager>.Instance.UpgradeFirstTime();
            }
        }
        else if (upgraded[currentUpgrade] == 2)
        {
            MonoSingleton<AnalytiscManager>.Instance.UpgradeFirstTime();
        }

        // The full levels are 3 for upgrades 0 to 2, 2 for upgrade 3, and 10 for upgrades 4 to 6.
        // isUpdate is set only when this purchase hit that level exactly.
        bool isUpdate = false;
        switch (currentUpgrade)
        {
            case (0):
                if (upgraded[currentUpgrade] == 3)
                {
                    isUpdate = true;
                }

                break;
            case (1):
                if (upgraded[currentUpgrade] == 3)
                {
                    isUpdate = true;
                }

                break;
            case (2):
                if (upgraded[currentUpgrade] == 3)
                {
                    isUpdate = true;
                }

                break;
            case (3):
                if (upgraded[currentUpgrade] == 2)
                {
                    isUpdate = true;
                }

                break;
            case (4):
                if (upgraded[currentUpgrade] == 10)
                {
                    isUpdate = true;
                }

                break;
            case (5):
                if (upgraded[currentUpgrade] == 10)
                {
                    isUpdate = true;
                }

                break;
            case (6):
                if (upgraded[currentUpgrade] == 10)
                {
                    isUpdate = true;
                }

                break;
        }

        if (isUpdate)
        {
            // Counts the upgrade types at their full level, using the same thresholds, for indices
            // 0 to 6. Events fire only at exactly 1, 3 or 7. For example, with engine and gearbox
            // already full, wheels reaching 3 gives 3 and ThreeFullUpgrade, while a count of 2
            // sends nothing.
            int amountUpgrade = 0;
            for (int i = 0; i < upgraded.Length; i++)
            {
                switch (i)
                {
                    case (0):
                        if (upgraded[i] == 3)
                        {
                            amountUpgrade++;
                        }
                        break;
                    case (1):
                        if (upgraded[i] == 3)
                        {
                            amountUpgrade++;
                        }

                        break;
                    case (2):
                        if (upgraded[i] == 3)
                        {
                            amountUpgrade++;
                        }

                        break;
                    case (3):
                        if (upgraded[i] == 2)
                        {
                            amountUpgrade++;
                        }

                        break;
                    case (4):
                        if (upgraded[i] == 10)
                        {
                            amountUpgrade++;
                        }

                        break;
                    case (5):
                        if (upgraded[i] == 10)
                        {
                            amountUpgrade++;
                        }

                        break;
                    case (6):
                        if (upgraded[i] == 10)
                        {
                            amountUpgrade++;
                        }

                        break;
                }
            }

            if (amountUpgrade == 1)
            {
                MonoSingleton<AnalytiscManager>.Instance.OneFullUpgrade();
            }
            else if (amountUpgrade == 3)
            {
                MonoSingleton<AnalytiscManager>.Instance.ThreeFullUpgrade();
            }
            else if (amountUpgrade == 7)
            {
                MonoSingleton<AnalytiscManager>.Instance.AllFullUpgrade();
            }
        }


    }
    #endregion

    #region Unlock Button resolve
    public void OnUnlockCar(int carIndex)
    {
        // The unlock price is the Price of the first row in the car's price data.
        if (GetCurrentGold() < _allCar[carIndex].price.DataArray[0].Price)
        {
            _ui.DisplayMoreCash();
            return;
        }


        GameSettings.Instance.PlayerInfo.resouce.gold -= _allCar[carIndex].price.DataArray[0].Price;

        GameSettings.CarUpgrade car = new GameSettings.CarUpgrade();
        car.carIndex = carIndex;
        // The new entry has only carIndex set. Its position in boughtCar is the last index, which
        // is passed to both the UI and analytics.
        GameSettings.Instance.PlayerInfo.boughtCar.Add(car);
        GameSettings.Instance.SavePlayerData(GameSettings.SavedPlayerPath);

        _ui.UpdateGold();
        _ui.Unlock(carIndex, GameSettings.Instance.PlayerInfo.boughtCar.Count - 1);

        MonoSingleton<AnalytiscManager>.Instance.UnlockCar(GameSettings.Instance.PlayerInfo.boughtCar.Count - 1);
    }
    #endregion

    /// <summary>
    /// Get all currnet gold of player
    /// </summary>
    public int GetCurrentGold()
    {
        return GameSettings.Instance.PlayerInfo.resouce.gold;
    }

    /// <summary>
    /// Redirect the scene to game
    /// </summary>
    public void GoToGame()
    {
        MonoSingleton<MapLoading>.Instance.LoadMap(GameSettings.Instance.PlayerInfo.currentMap);
    }
}
