/*
 * Forwards collision and trigger enter events from a child collider to the car's handlers.
 */
using UnityEngine;

public class ChildCollider : MonoBehaviour
{
    [SerializeField] CarControl _car;

    void OnCollisionEnter2D(Collision2D other)
    {
        _car.OnCollision(other);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        _car.OnTrigger(other);
    }
}
