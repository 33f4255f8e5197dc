using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Flies coins from a place on screen to the gold count, one every delay, with the coin sound on
/// arrival, then calls back.
/// </summary>
public class CoinEffect : MonoBehaviour
{
    [SerializeField] private GameObject _coin;
    [SerializeField] private Transform _target;

    public void Collect(Transform from, float time, int count, float delay, Action onDone)
    {
        StartCoroutine(CollectRoutine(from.position, time, count, delay, onDone));
    }

    IEnumerator CollectRoutine(Vector3 from, float time, int count, float delay, Action onDone)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject coin = Instantiate(_coin, transform);
            coin.transform.position = from;
            coin.SetActive(true);
            LeanTween.move(coin, _target.position, time).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
            {
                MonoSingleton<SoundManager>.Instance.Play(ClipName.Coin);
                Destroy(coin);
            });
            yield return new WaitForSeconds(delay);
        }
        // The last coin left one delay ago and still needs the rest of its flight.
        yield return new WaitForSeconds(Mathf.Max(0, time - delay));
        if (onDone != null)
        {
            onDone();
        }
    }
}
