/*
 * Plays every particle system assigned in the inspector at once when Fire is called.
 */
using UnityEngine;

public class Firework : MonoBehaviour
{
    [SerializeField] ParticleSystem[] _particles;

    public void Fire()
    {
        for (int i = 0; i < _particles.Length; i++)
        {
            _particles[i].Play();
        }
    }
}
