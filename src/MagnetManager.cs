/*
 * Pulls coin bonuses within radius 15 toward this object every frame for a set duration, showing
 * the remaining time on the magnet UI.
 */
using UnityEngine;
using System.Collections;

public class MagnetManager : MonoBehaviour
{
    Coroutine _magnet;
    Transform _transform;
    readonly float radius = 15;

    RaycastHit2D[] _hitBuffer = new RaycastHit2D[16];

    public void StartMagnet(float duration)
    {
        // A new pickup replaces any running magnet, restarting the timer with the new duration.
        if (_magnet != null)
        {
            StopCoroutine(_magnet);
        }
        _magnet = StartCoroutine(MagnetRoutine(duration));
    }

    IEnumerator MagnetRoutine(float duration)
    {
        float curDuration = duration;
        _transform = transform;

        MagnetUI magnetUi = MonoSingleton<UIController>.Instance.Magnet;

        magnetUi.SetActive(true);
        while (curDuration > 0)
        {
            curDuration -= Time.deltaTime;
            // A zero-distance circle cast returns every layer-16 collider within the radius,
            // replacing the buffer each frame.
            _hitBuffer = Physics2D.CircleCastAll(transform.position, radius, Vector2.zero, 0, 1 << 16);
            for (int i = 0; i < _hitBuffer.Length; i++)
            {
                _hitBuffer[i].collider.GetComponent<CoinBonus>().MoveToObject(_transform);
            }
            magnetUi.Sync(curDuration, duration);
            yield return null;
        }
        magnetUi.SetActive(false);
    }
}
