/*
 * Shows a persistent loading panel with a map picture, its effects and the path lines up to it,
 * then loads a scene by build index behind a progress bar. LoadGarage and LoadMap light a map
 * directly, while NextMap first animates the line from the previous map and then loads the garage.
 * Each entry point clears all pictures through ActivePanel before lighting the ones it needs, and
 * each ends in LoadingRoutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MapLoading : MonoSingleton<MapLoading>
{
    [SerializeField] CanvasGroup _panel;
    [SerializeField] Image _mapSlider;
    [SerializeField] Image[] _mapImages;
    [SerializeField] GameObject[] _mapEffects;
    [SerializeField] Image[] _lineEffects;

    AsyncOperation _async;
    bool _loaded;
    /// <summary>
    /// Build index of the garage scene; map n is loaded as build index n + 2.
    /// </summary>
    int _garageIndex = 1;

    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void ActivePanel(bool active)
    {
        _panel.SetActive(active);
        for (int i = 0; i < _mapImages.Length; i++)
            _mapImages[i].gameObject.SetActive(false);

        for (int i = 0; i < _mapEffects.Length; i++)
            _mapEffects[i].SetActive(false);

        for (int i = 0; i < _lineEffects.Length; i++)
            _lineEffects[i].gameObject.SetActive(false);
    }

    public void LoadGarage()
    {
        // Scaled waits and Time.deltaTime fills only advance when timeScale is above zero.
        Time.timeScale = 1;
        ActivePanel(true);
        int curMap = GameSettings.Instance.PlayerInfo.currentMap;
        _mapImages[curMap].gameObject.SetActive(true);
        _mapEffects[curMap].SetActive(true);
        for (int i = 1; i <= curMap; i++)
        {
            _lineEffects[i - 1].gameObject.SetActive(true);
        }

        StartCoroutine(LoadingRoutine(_garageIndex));
    }

    public void LoadMap(int index /*map index*/)
    {
        Time.timeScale = 1;
        ActivePanel(true);
        _mapImages[index].gameObject.SetActive(true);
        _mapEffects[index].SetActive(true);
        for (int i = 1; i <= index; i++)
        {
            _lineEffects[i - 1].gameObject.SetActive(true);
        }
        StartCoroutine(LoadingRoutine(index + 2));
    }

    public void NextMap(int index)
    {
        Time.timeScale = 1;
        ActivePanel(true);
        StartCoroutine(SwitchRoutine(index - 1, index));
    }

    IEnumerator SwitchRoutine(int lastIndex, int index)
    {
        yield return new WaitForEndOfFrame();
        _mapImages[lastIndex].gameObject.SetActive(true);
        _mapImages[index].gameObject.SetActive(true);

        for (int i = 1; i <= index; i++)
        {
            _lineEffects[i - 1].gameObject.SetActive(true);
        }

        float elapsedTime = 0;
        while (elapsedTime < 1)
        {
            // Dividing by two makes the line take two seconds to fill.
            elapsedTime += Time.deltaTime / 2;
            _lineEffects[lastIndex].fillAmount = elapsedTime;
            yield return null;
        }

        _lineEffects[lastIndex].fillAmount = 1;

        // The previous picture goes off once its line is full, leaving only the new map lit.
        _mapImages[lastIndex].gameObject.SetActive(false);
        _mapEffects[index].SetActive(true);

        StartCoroutine(LoadingRoutine(_garageIndex));
    }

    IEnumerator LoadingRoutine(int index)
    {
        // A call made while a load is running ends here, so only one scene load is in flight.
        if (_loaded)
            yield break;

        _loaded = true;
        _mapSlider.fillAmount = 0;

        yield return new WaitForEndOfFrame();

        _async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(index, LoadSceneMode.Single);
        _async.allowSceneActivation = false;
        float elapsedTime = 0;
        while (_async.progress < 0.9f)
        {
            _mapSlider.fillAmount = Mathf.InverseLerp(0, 0.9f, _async.progress);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        _mapSlider.fillAmount = 1;

        // elapsedTime only counts frames spent waiting for progress, so a load taking 0.4 s waits
        // another 0.6 s, keeping the panel up for about a second at least.
        if (elapsedTime < 1)
        {
            yield return new WaitForSeconds(1 - elapsedTime);
        }

        _async.allowSceneActivation = true;
        _loaded = false;
    }
}
