/*
 * Shows or hides a car preview by switching every part object on or off, and exposes its boost
 * effect so a panel can start and stop it.
 */
using UnityEngine;

public class ShowCarUI : MonoBehaviour
{
    [SerializeField] GameObject[] _carParts;
    [SerializeField] BoostEffect _boost;

    public BoostEffect Boost { get { return _boost; } set { _boost = value; } }

    public void Show()
    {
        for (int i = 0; i < _carParts.Length; i++)
        {
            _carParts[i].SetActive(true);
        }
    }

    public void Hide()
    {
        for (int i = 0; i < _carParts.Length; i++)
        {
            _carParts[i].SetActive(false);
        }
    }
}
