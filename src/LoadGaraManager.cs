/*
 * Runs the garage scene's startup as one coroutine: a one-time story, then IAP and music, the
 * canvases, the garage build, the gift timers and the saved tutorial step. End-of-frame waits
 * separate the stages, and the gifts and tutorial start only after the garage build finishes.
 */
using System.Collections;
using UnityEngine;

public class LoadGaraManager : MonoBehaviour
{
    [SerializeField]
    GarageStory _story = null;
    [SerializeField]
    GarageUI _garageUi = null;
    [SerializeField]
    TutorialManager _tutorial = null;
    [SerializeField]
    DailyGiftManager _dailyGift = null;
    [SerializeField]
    HourlyGiftManager _hourlyGift = null;
    [SerializeField]
    CanvasGroup _backgroundCanvas = null;
    [SerializeField]
    CanvasGroup _mainIconCanvas = null;
    [SerializeField]
    IAPManager _iap = null;
    [SerializeField]
    AudioSource _music = null;

    WaitForEndOfFrame _endFrame;

    IEnumerator Start()
    {
        _endFrame = new WaitForEndOfFrame();

        // An unset Story key reads 0. The flag is set before the story plays, so the story runs
        // once even if it is interrupted.
        if(PlayerPrefs.GetInt("Story") == 0)
        {
            PlayerPrefs.SetInt("Story", 1);
            _story.SetActive(true);
            yield return _story.PlayRoutine(false);
            _story.SetActive(false);
        }

        _iap.StartIAP();
        _music.Play();

        yield return _endFrame;

        _backgroundCanvas.SetActive(true);
        _mainIconCanvas.SetActive(true);
        
        yield return _endFrame;

        yield return _garageUi.StartRoutine();

        StartCoroutine(_hourlyGift.CountDownRoutine());

        yield return _endFrame;

        _dailyGift.StartDailyGift();

        yield return _endFrame;
        
        // Tutorial 0 starts step 0, values 1 and 4 resume those steps after a delay, and any other
        // value starts nothing.
        if (PlayerPrefs.GetInt("Tutorial") == 0)
        {
            _tutorial.OnSelectStep(0);
        }
        else
        {
            if(PlayerPrefs.GetInt("Tutorial") == 1)
            {
                _tutorial.DelayStepOneSecond(1);
            }
            else if (PlayerPrefs.GetInt("Tutorial") == 4)
            {
                _tutorial.DelayStepOneSecond(4);
            }
        }
    }
}
