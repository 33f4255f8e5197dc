/*
 * Plays a shot animation via an Animator trigger when flagged, else a legacy Animation.
 */
using UnityEngine;

public class GunEffect : MonoBehaviour
{
	[SerializeField] Animation _anim;
	[SerializeField] Animator _animator;
	[SerializeField] bool _userAnimator;

	public void Shot()
	{
		if (_userAnimator)
		{
			_animator.SetTrigger("Shoot");
			return;
		}

		if (_anim != null)
		{
			_anim.Play();
			return;
		}
	}
}
