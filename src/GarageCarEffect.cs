/*
 * Nudges a 2D rigidbody in the garage. CarJump raises it one unit at once, and an idle coroutine
 * lowers it by small random steps at random intervals.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GarageCarEffect : MonoBehaviour
{
    private Coroutine _carIdle;

    private void StartCarIdle(Rigidbody2D body)
    {
        // Stopping the previous routine keeps two loops from moving the same body.
        if (_carIdle != null)
            StopCoroutine(_carIdle);
        _carIdle = StartCoroutine(CarIdleRoutine(body));
    }

    public void CarJump(Rigidbody2D body)
    {
        Vector2 pos = body.position;
        pos.y += 1f;
        body.position = pos;
    }

    private IEnumerator CarIdleRoutine(Rigidbody2D body)
    {
        float timer = 0; 
        while (true)
        {
            if (timer <= 0f)
            {
                // The integer Random.Range excludes its upper bound, so each wait is 0.50 to 0.99
                // seconds and each drop is 0.01 to 0.09 units.
                timer = Random.Range(50, 100) / 100f;
                Vector2 pos = body.position;
                pos.y -= Random.Range(1, 10) / 100f;
                body.position = pos;
            }
            else
            {
                timer -= Time.deltaTime;
            }
            yield return null;
        }
    }
}
