/*
 * Holds the game's settings and player progress in a single ScriptableObject reached through
 * Instance. Settings are created from a template, or loaded from and saved to JSON in the
 * persistent data folder, while PlayerData is written separately to a binary file. LoadPlayerData
 * writes into the existing instance, so a setup method or the Instance lookup must have run first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

[CreateAssetMenu]
public class GameSettings : ScriptableObject
{
    static GameSettings _instance;
    [SerializeField]
    PlayerData _playerData = new PlayerData();
    [SerializeField]
    float _musicVolume = 1;
    [SerializeField]
    float _sfxVolume = 1;
    public static GameSettings Instance
    {
        get
        {
            // Lazily picks the first loaded GameSettings object and stays null if none is loaded.
            if (_instance == null)
            {
                _instance = Resources.FindObjectsOfTypeAll<GameSettings>().FirstOrDefault();
            }
            return _instance;
        }
    }
    public static string SavedSettingsPath
    {
        get
        {
            return Path.Combine(Application.persistentDataPath, "game-settings.json");
        }
    }
    public static string SavedPlayerPath
    {
        get
        {
            return Path.Combine(Application.persistentDataPath, "game-data.dat");
        }
    }
    public static void InitFromDefault(GameSettings template)
    {
        if (_instance != null)
        {
            // Any earlier instance is destroyed, so only one runtime copy stays alive.
            DestroyImmediate(_instance);
        }
        _instance = Instantiate(template);
        // HideAndDontSave keeps the runtime copy out of the hierarchy, out of saved assets, and
        // safe from Resources.UnloadUnusedAssets.
        _instance.hideFlags = HideFlags.HideAndDontSave;
    }

    public static void LoadFromJSON(string path)
    {
        if (_instance)
        {
            DestroyImmediate(_instance);
        }
        _instance = CreateInstance<GameSettings>();
        // Fields missing from the file keep the defaults of a fresh instance; a missing file makes
        // ReadAllText throw.
        JsonUtility.FromJsonOverwrite(File.ReadAllText(path), _instance);
        _instance.hideFlags = HideFlags.HideAndDontSave;
    }

    public void SaveFromJSON(string path)
    {
        // Only serialized fields are written, so SelectedCar, an auto-property, is not saved.
        File.WriteAllText(path, JsonUtility.ToJson(this, true));
    }
	
    public static void LoadPlayerData(string path)
    {
        // A missing file leaves the current player data unchanged; the stream is closed even if
        // deserializing throws.
        if(File.Exists(path))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(path, FileMode.Open, FileAccess.Read);
            try
            {
                _instance.PlayerInfo = (PlayerData)bf.Deserialize(file);
            }
            finally
            {
                file.Close();
            }
        }
    }
    
    public void SavePlayerData(string path)
    {
        BinaryFormatter bf = new BinaryFormatter();
        // FileMode.Create overwrites any earlier save.
        FileStream file = File.Open(path, FileMode.Create, FileAccess.Write);
        bf.Serialize(file, _playerData);
        file.Close();
    }

    public PlayerData PlayerInfo
    {
        get
        {
            return _playerData;
        }
        set
        {
            _playerData = value;
        }
    }
	
    public float MusicVolume
    {
        get { return _musicVolume; }
        set
        {
            _musicVolume = value;
        }
    }

    public float SfxVolume
    {
        get { return _sfxVolume; }
        set
        {
            _sfxVolume = value;
        }
    }

    public GameObject SelectedCar
    {
        get;
        set;
    }

    [Serializable]
    public class PlayerData
    {
        public int currentMap;
        public int currentCar;

        public int missionOne;
        public int missionTwo;
        public int missionThree;

        public int currentMissionOne;
        public int currentMissionTwo;
        public int currentMissionThree;

        public bool initAllMission;

        public bool overOneDailyCircle;

        public DateTime fistDayDailyGift;
        public DateTime lastDayDailyGift;
        public DateTime rewardDay;
        public DateTime hourlyGift;
        public DateTime currentDay;
        
        public Resouce resouce;
        public List<CarUpgrade> boughtCar;

        /// <summary>
        /// A new profile has every mission set to -1, the reward day one day in the past, the
        /// hourly gift four hours ahead, and one owned car at index 0.
        /// </summary>
        public PlayerData()
        {
            this.missionOne = -1;
            this.missionTwo = -1;
            this.missionThree = -1;
            
            this.initAllMission = true;
            
            this.fistDayDailyGift = DateTime.Now;
            this.lastDayDailyGift = DateTime.Now;
            this.rewardDay = DateTime.Now.AddDays(-1);
            this.hourlyGift = DateTime.Now.AddHours(4f);
            this.currentDay = DateTime.Now;

            this.resouce = new Resouce();
            
            this.boughtCar = new List<CarUpgrade>(1) { new CarUpgrade() };
        }
    }

    [Serializable]
    public class CarUpgrade
    {
        public int carIndex;
        /// <summary>
        /// Each new car starts with this seven-entry upgrade array.
        /// </summary>
        public int[] upgraded = new int[7] {1, 1, 1, 0, 0, 1, 1};
    }
}

[Serializable]
public class Resouce
{
    public int gold = 0;
    
}
