using UnityEngine;

/// <summary>
/// A car part that can break off: it leaves the car, falls away and is removed.
/// </summary>
public class DropableObject : MonoBehaviour
{
    [SerializeField] private Vector2 _breakVelocity = new Vector2(-4, 6);
    [SerializeField] private float _destroyDelay = 2;

    public void Break()
    {
        transform.parent = null;
        Rigidbody2D body = gameObject.AddComponent<Rigidbody2D>();
        body.velocity = _breakVelocity;
        Object.Destroy(gameObject, _destroyDelay);
    }
}
