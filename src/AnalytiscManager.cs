/*
 * Sends named Firebase Analytics events for map unlocks, car unlocks, upgrade milestones and
 * button clicks, from a scene singleton that Start keeps alive across scene loads.
 */
using Firebase.Analytics;
using UnityEngine;

public class AnalytiscManager : MonoSingleton<AnalytiscManager>
{
    #region Methods

    private void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void UnlockMap2() => FirebaseAnalytics.LogEvent("Unlock_Map_2");

    public void UnlockMap3() => FirebaseAnalytics.LogEvent("Unlock_Map_3");

    public void UnlockMap4() => FirebaseAnalytics.LogEvent("Unlock_Map_4");

    public void UnlockMap5() => FirebaseAnalytics.LogEvent("Unlock_Map_5");

    /// <summary>
    /// Attaches the car count to the event as one integer parameter.
    /// </summary>
    public void UnlockCar(int count) => FirebaseAnalytics.LogEvent("Unlock_Car", "Car_Count", count);

    public void UpgradeFirstTime() => FirebaseAnalytics.LogEvent("Upgrade");

    public void OneFullUpgrade() => FirebaseAnalytics.LogEvent("Upgrade_Full_1");

    public void ThreeFullUpgrade() => FirebaseAnalytics.LogEvent("Upgrade_Full_3");

    public void AllFullUpgrade() => FirebaseAnalytics.LogEvent("Upgrade_Full_All");

    /// <summary>
    /// The given button name is logged directly as the event name, with no parameters.
    /// </summary>
    public void OnClickButton( string buttonName )=>FirebaseAnalytics.LogEvent(buttonName);

    #endregion
}
