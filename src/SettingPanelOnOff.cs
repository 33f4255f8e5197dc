/*
 * Music and sound on/off buttons whose labels show whether the saved volumes are above zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingPanelOnOff : MonoBehaviour
{
    [SerializeField]
    Button _musicButton;
    [SerializeField]
    Button _soundButton;
    [SerializeField]
    Text _musicText;
    [SerializeField]
    Text _soundText;

    void Start()
    {
        _musicButton.onClick.AddListener(SwitchMusic);
        _soundButton.onClick.AddListener(SwitchSound);

        RefreshMusicText();
        RefreshSoundText();
    }

    void RefreshMusicText()
    {
        // Any positive volume counts as on.
        _musicText.text = GameSettings.Instance.MusicVolume > 0 ? "Music: On" : "Music: Off";
    }

    void RefreshSoundText()
    {
        _soundText.text = GameSettings.Instance.SfxVolume > 0 ? "Sound: On" : "Sound: Off";
    }

    void SwitchMusic()
    {
        // SoundManager flips and saves the stored volume first, so the refresh after it reads the
        // new state.
        SoundManager.Instance.SwitchMuicSnapshot();
        RefreshMusicText();
    }

    void SwitchSound()
    {
        SoundManager.Instance.SwitchSoundSnapshot();
        RefreshSoundText();
    }

    
}
