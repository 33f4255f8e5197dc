/*
 * Adds 2D explosion-style pushes to a Rigidbody2D, with force falling off linearly from the centre
 * to zero at explosionRadius.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public static class RigidbodyExtensions
{
    public static void AddExplosionForce(this Rigidbody2D body, float explosionForce, Vector3 explosionPosition, float explosionRadius)
    {
        var dir = (body.transform.position - explosionPosition);
        // For example, radius 10 and distance 4 give wearoff 0.6, so 60% of explosionForce; at or
        // beyond the radius the force is 0.
        float wearoff = 1 - (dir.magnitude / explosionRadius);
        body.AddForce(dir.normalized * (wearoff <= 0f ? 0f : explosionForce) * wearoff);
    }
    public static void AddExplosionForce(this Rigidbody2D body, float explosionForce, Vector3 explosionPosition, float explosionRadius, float upliftModifier)
    {
        var dir = (body.transform.position - explosionPosition);
        float wearoff = 1 - (dir.magnitude / explosionRadius);
        Vector3 baseForce = dir.normalized * (wearoff <= 0f ? 0f : explosionForce) * wearoff;
        body.AddForce(baseForce);
        
        // The uplift scale depends on upliftModifier, not on distance: radius 10 and modifier 2
        // give 0.8, applied only inside the radius.
        float upliftWearoff = 1 - upliftModifier / explosionRadius;
        Vector3 upliftForce = Vector2.up * (wearoff <= 0f ? 0f : explosionForce) * upliftWearoff;
        body.AddForce(upliftForce);
    }
}
