/*
 * One mission row: icon, description, price, and a "current/max" text with a bar up to 326 units
 * wide that also swaps the price background on completion.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionLineUI : MonoBehaviour
{
	[SerializeField]
	private Image _icon;

	[SerializeField]
	private Text _decs;

	[SerializeField]
	private Text _current;

	[SerializeField]
	private Image _bgPrice;

	[SerializeField]
	private Sprite _on, _off;

	[SerializeField]
	private RectTransform _filter;

	[SerializeField]
	private Text _price;

    public void Init(Sprite icon, string decs, int max, int current, int price)
    {
        _icon.sprite = icon;
		_decs.text = decs;
        SetCurrent(current, max);
		_price.text = price.ToString();
    }

    public void SetCurrent(int current, int max)
    {
		// Progress above max is displayed as max. For example, 12 of 10 reads "10/10" with a full
		// bar, and 3 of 10 gives a width of 97.8.
		if (current > max)
		{
			current = max;
		}
        _current.text = current + "/" + max;
        _filter.sizeDelta = new Vector2(Mathf.Lerp(0, 326, (float)current / max), _filter.sizeDelta.y);
		_bgPrice.sprite = ((current == max) ? _on : _off);
    }
}
