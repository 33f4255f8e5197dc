/*
 * Starts and stops a boost visual: the optional particle system always plays or stops first, then
 * either the animator alone is switched, or an optional child object is shown or hidden.
 */
using UnityEngine;

public class BoostEffect : MonoBehaviour
{
    [SerializeField]
    GameObject _child;
    [SerializeField]
    ParticleSystem _particle;
    [SerializeField]
    Animator _anim;
    [SerializeField]
    bool _animOnly;

    public void StartBoost()
    {
        if (_particle != null)
        {
            _particle.Play();
        }

        // When _animOnly is set, _anim must be assigned, and the child object is left untouched.
        if (_animOnly)
        {
            _anim.enabled = true;
            return;
        }

        if (_child != null)
        {
            _child.SetActive(true);
        }
    }

    public void StopBoost()
    {
        if (_particle != null)
        {
            _particle.Stop();
        }

        if (_animOnly)
        {
            _anim.enabled = false;
            return;
        }

        if (_child != null)
        {
            _child.SetActive(false);
        }
    }
}
