/*
 * Plays the first animation of a Spine skeleton on a UI canvas along with a sound. The coroutine
 * ends when the animation's length has passed or, if skipping is allowed, on a click.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class GarageStory : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup _canvas;
    [SerializeField]
    private SkeletonGraphic _anim;
    [SerializeField]
    private AudioSource _sound;

    public void SetActive(bool active)
    {
        _canvas.SetActive(active);
    }

    public IEnumerator PlayRoutine(bool canSkip = true)
    {
        // The wait uses the length of the first animation in the skeleton data, while the
        // animation played is the one named "animation".
        float duration = _anim.skeletonDataAsset.GetSkeletonData(true).Animations.Items[0].Duration;
        _anim.AnimationState.SetAnimation(0, "animation", false);
        _sound.Play();
        while (duration > 0)
        {
            duration -= Time.deltaTime;
            if (canSkip && Input.GetMouseButtonDown(0))
            {
                // Setting the remaining time to zero ends the loop after this frame, and the sound
                // then stops.
                duration = 0;
            }
            yield return null;
        }
        _sound.Stop();
    }
}
