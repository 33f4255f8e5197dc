/*
 * Plays warning and praise feedback. Ammo, boost and fuel warnings are non-looping Spine
 * animations on track 0. Praise calls pair a one-shot sound with a legacy Animation, or with the
 * kaboom Spine animation for Excellent.
 */
using UnityEngine;
using Spine.Unity;

public class WarningUI : MonoBehaviour
{
    [SerializeField]
    private SkeletonAnimation _spineAnim;

    [SerializeField]
    private Animation _amazing, _woa, _ahaha;

    [SerializeField]
    private AudioSource _audio;

    [SerializeField]
    private AudioClip _ahahaClip, _woahClip, _awesomeClip, _kaboomClip;

    public void OutOfAmmo()
    {
        // Setting track 0 replaces whatever warning is playing there; false means no looping.
        _spineAnim.state.SetAnimation(0, "ammo", false);
    }

    public void OutOfBoost()
    {
        _spineAnim.state.SetAnimation(0, "boost", false);
    }

    public void OutOfFuel()
    {
        _spineAnim.state.SetAnimation(0, "fuel", false);
    }

    public void Amazing()
    {
        // Amazing pairs the ahaha clip with the _ahaha animation, while Awasome below plays the
        // _amazing animation.
        _audio.PlayOneShot(_ahahaClip);
        _ahaha.Play();
    }

    public void Woa()
    {
        _audio.PlayOneShot(_woahClip);
        _woa.Play();
    }

    public void Awasome()
    {
        _audio.PlayOneShot(_awesomeClip);
        _amazing.Play();
    }

    public void Excellent()
    {
        _audio.PlayOneShot(_kaboomClip);
        _spineAnim.state.SetAnimation(0, "kaboom", false);
    }
}
