/*
 * Settings panel with music and effects sliders stepped by plus and minus buttons. Start sets the
 * slider range, hands the same range to SoundManager and then applies the saved volumes. Every
 * change is clamped, shown on the slider, stored in GameSettings and pushed to SoundManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingPanelVolume : MonoBehaviour
{
    [SerializeField]
    float _minVolume;
    [SerializeField]
    float _maxVolume = 10;
    [SerializeField]
    GameObject _panelObject;

    [SerializeField]
    Slider _musicVolumeSlider;
    [SerializeField]
    Slider _sfxVolumeSlider;
    [SerializeField]
    Button _decMusicButton;
    [SerializeField]
    Button _incMusicButton;
    [SerializeField]
    Button _decSFXButton;
    [SerializeField]
    Button _incSFXButton;
    [SerializeField]
    Button _okButton;

    /// <summary>
    /// Shows or hides the panel object; the OK button uses it to close.
    /// </summary>
    public void SetActive(bool isActive)
    {
        _panelObject.SetActive(isActive);
    }

    void Start()
    {
        _musicVolumeSlider.minValue = _minVolume;
        _musicVolumeSlider.maxValue = _maxVolume;
        _sfxVolumeSlider.minValue = _minVolume;
        _sfxVolumeSlider.maxValue = _maxVolume;

        _decMusicButton.onClick.AddListener(DecMusicVolume);
        _incMusicButton.onClick.AddListener(IncMusicVolume);
        _decSFXButton.onClick.AddListener(DecSFXVolume);
        _incSFXButton.onClick.AddListener(IncSFXVolume);
        _okButton.onClick.AddListener(() =>
        {
            SetActive(false);
        });

        // The range must reach SoundManager before the volumes below, since it normalizes each
        // volume against it.
        SoundManager.Instance.MinVolume = _minVolume;
        SoundManager.Instance.MaxVolume = _maxVolume;

        UpdateMusicVolume(GameSettings.Instance.MusicVolume);
        UpdateSFXVolume(GameSettings.Instance.SfxVolume);
    }

    public void IncMusicVolume()
    {
        // Steps by one; with a max of 10, increasing from 10 gives 11, which is clamped back to
        // 10.
        UpdateMusicVolume(GameSettings.Instance.MusicVolume + 1);
    }

    public void DecMusicVolume()
    {
        UpdateMusicVolume(GameSettings.Instance.MusicVolume - 1);
    }

    void UpdateMusicVolume(float volume)
    {
        volume = Mathf.Clamp(volume, _minVolume, _maxVolume);
        _musicVolumeSlider.value = volume;

        // This updates the in-memory settings only; nothing is written to disk here.
        GameSettings.Instance.MusicVolume = volume;

        SoundManager.Instance.MusicVolume = volume;
    }

    public void IncSFXVolume()
    {
        UpdateSFXVolume(GameSettings.Instance.SfxVolume + 1);
    }

    public void DecSFXVolume()
    {
        UpdateSFXVolume(GameSettings.Instance.SfxVolume - 1);
    }

    void UpdateSFXVolume(float volume)
    {
        volume = Mathf.Clamp(volume, _minVolume, _maxVolume);
        _sfxVolumeSlider.value = volume;

        GameSettings.Instance.SfxVolume = volume;

        SoundManager.Instance.SfxVolume = volume;
    }
}
