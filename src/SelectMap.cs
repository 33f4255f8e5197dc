/*
 * Stores a typed one-based map number as the zero-based current map and saves; typing 3 stores 2,
 * and non-numbers are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectMap : MonoBehaviour
{
    public void OnSelectMap(InputField map)
    {
        Debug.Log(map.text);
        int index;
        var check = int.TryParse(map.text, out index);
        if (check)
        {
            Debug.Log(index);
            GameSettings.Instance.PlayerInfo.currentMap = index - 1;
            GameSettings.Instance.SavePlayerData(GameSettings.SavedPlayerPath);
        }
    }
}
