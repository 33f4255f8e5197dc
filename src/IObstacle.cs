using UnityEngine;

/// <summary>
/// A zombie or a box on the map: woken and put to sleep by the camera's trigger, broken by the car.
/// </summary>
public interface IObstacle
{
    /// <summary>Knockback the car gets from hitting it, in thousands of force units.</summary>
    float BreakForce { get; }

    void SetActive(bool active);

    void Destroy(Vector2 force);
}
