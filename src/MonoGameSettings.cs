/*
 * In Awake, loads saved settings from JSON or falls back to the inspector template, then loads
 * saved player data only when that file exists.
 */
using System.IO;
using UnityEngine;

public class MonoGameSettings : MonoBehaviour
{
    [SerializeField] GameSettings _gameSettingsTemplate;

    void Awake()
    {
        string path = GameSettings.SavedSettingsPath;
        if (File.Exists(path))
        {
            GameSettings.LoadFromJSON(path);
        }
        else
        {
            GameSettings.InitFromDefault(_gameSettingsTemplate);
        }

        path = GameSettings.SavedPlayerPath;
        if (File.Exists(path))
        {
            GameSettings.LoadPlayerData(path);
        }
    }
}
