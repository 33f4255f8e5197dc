using System.Collections;
using UnityEngine;

/// <summary>
/// Shows one tutorial hint at a time. The "Tutorial" pref holds the step to show next, which the
/// garage and the upgrade popup read on later visits.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    [SerializeField] private GameObject[] _steps;

    /// <summary>
    /// Shows only this step's hint; a step past the last hides them all.
    /// </summary>
    public void OnSelectStep(int step)
    {
        for (int i = 0; i < _steps.Length; i++)
        {
            _steps[i].SetActive(i == step);
        }
        PlayerPrefs.SetInt("Tutorial", step + 1);
    }

    public void DelayStepOneSecond(int step)
    {
        StartCoroutine(DelayStepRoutine(step));
    }

    IEnumerator DelayStepRoutine(int step)
    {
        yield return new WaitForSeconds(1);
        OnSelectStep(step);
    }
}
