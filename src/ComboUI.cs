/*
 * Drives the combo display. It shows the counter only while the count is positive, retriggers its
 * animation on every update, and fills a timer image with time as a fraction of maxTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboUI : MonoBehaviour
{
    [SerializeField]
    private GameObject _comboObject;
    [SerializeField]
    private Animator _anim;
    [SerializeField]
    private Text _comboText;
    [SerializeField]
    private Image _time;

    private readonly int COMBOHASH = Animator.StringToHash("Combo");

    public void UpdateCombo(int count)
    {
        _comboObject.SetActive(count > 0);
        if (_anim.gameObject.activeSelf)
        {
            _anim.SetTrigger(COMBOHASH);
        }
        _comboText.text = count.ToString();
    }

    public void UpdateTime(float time, float maxTime)
    {
        // InverseLerp clamps, so time 1.5 with maxTime 3 fills half the image, and any time past
        // maxTime fills it fully.
        _time.fillAmount = Mathf.InverseLerp(0, maxTime, time);
    }
}
