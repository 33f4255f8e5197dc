/*
 * Loads the Garage scene in the background while a fill image shows a timed, stuttering bar for at
 * least _minTimeLoading seconds. It then follows the real load progress and activates the scene
 * one second after the bar is full. Start is a coroutine, so these steps run across frames without
 * blocking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuLoading : MonoBehaviour
{
    [SerializeField] Image _loadingFillImage;

    AsyncOperation _async;
    [SerializeField] float _minTimeLoading = 3;

    IEnumerator Start()
    {
        _async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Garage", LoadSceneMode.Single);
        // Holding activation keeps the loaded scene from replacing this one until the last line,
        // and meanwhile the reported progress stops at 0.9.
        _async.allowSceneActivation = false;
        float elapsedTime = 0;
        float waitTime = 0;
        float[] delay = GetRandomDelay();
        int currentDelay = 0;

        while (elapsedTime < _minTimeLoading)
        {
            float elapsedTimePercent = Mathf.InverseLerp(0, _minTimeLoading, elapsedTime);
            // Each time the bar reaches the next random threshold it freezes for 0.1 to 0.5
            // seconds. For example, with 3 s and a threshold of 0.3 the pause starts after 0.9 s.
            // The last threshold is 1, which the loop ends before reaching.
            if (elapsedTimePercent >= delay[currentDelay])
            {
                currentDelay = currentDelay < 3 ? currentDelay + 1 : 0;
                waitTime = Random.Range(0.1f, 0.5f);
            }
            if (waitTime > 0)
            {
                waitTime -= Time.deltaTime;
            }
            else
            {
                _loadingFillImage.fillAmount = elapsedTimePercent;
                elapsedTime += Time.deltaTime;
            }
            yield return null;
        }

        // Progress 0 to 0.9 fills the bar from empty to full, so 0.45 shows half.
        while (_async.progress < 0.9f)
        {
            _loadingFillImage.fillAmount = Mathf.InverseLerp(0, 0.9f, _async.progress);
            yield return null;
        }

        _loadingFillImage.fillAmount = 1;

        yield return new WaitForSeconds(1);

        _async.allowSceneActivation = true;
    }

    float[] GetRandomDelay()
    {
        List<float> list = new List<float>();
        list.Add(Random.Range(0.2f, 0.4f));
        list.Add(Random.Range(0.4f, 0.6f));
        list.Add(Random.Range(0.6f, 0.8f));
        list.Add(1);
        return list.ToArray();
    }
}
