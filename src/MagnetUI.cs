/*
 * A timer indicator: SetActive toggles the background, and Sync fills the mask from 0 at full
 * duration to 1 at zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class MagnetUI : MonoBehaviour
{
    [SerializeField] Image _mask;
    [SerializeField] GameObject _bg;

    public void SetActive(bool active) => _bg.SetActive(active);

    public void Sync(float duration, float maxDuration)
    {
        _mask.fillAmount = Mathf.InverseLerp(maxDuration, 0, duration);
    }
}
