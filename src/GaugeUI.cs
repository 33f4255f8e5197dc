/*
 * Write-only gauge: sets an image fill from a 0..1 value, optionally reversed, and shows the value
 * scaled to 0..120 as text.
 */
using UnityEngine;
using UnityEngine.UI;

public class GaugeUI : MonoBehaviour
{
    [SerializeField]
    private Image _gaugeImage;

    [SerializeField]
    private Text _gaugeText;

    [SerializeField]
    private bool _reverse;

    public float CurrentText
    {
        set
        {
            if (_gaugeText != null)
            {
                // Mathf.Lerp clamps its input, so 0.5 shows "60" and 1.3 shows "120".
                value = Mathf.Lerp(0, 120, value);
                _gaugeText.text = value.ToString("0");
            }
        }
    }

    public float CurrentValue
    {
        set
        {
            if (_reverse)
            {
                // Reversed gauges invert the fill, so a value of 0.25 fills 0.75 of the image.
                value = Mathf.Lerp(1, 0, value);
            }
            else
            {
                value = Mathf.Lerp(0, 1, value);
            }
            _gaugeImage.fillAmount = value;
        }
    }
}
