using UnityEngine;

/// <summary>
/// A zombie (tag Enemy) or a box (tag Obstacle). It animates only while the camera's trigger
/// holds it; once hit it flies off with the hit's force, plays its sound and is removed.
/// </summary>
public class Obstacle : MonoBehaviour, IObstacle
{
    [SerializeField] private float _breakForce = 1;
    [SerializeField] private ClipName _clipName = ClipName.Box;
    [SerializeField] private int _money = 10;
    [SerializeField] private float _destroyDelay = 2;
    [SerializeField] private Rigidbody2D _body;
    [SerializeField] private Animator _anim;

    private bool _isBroken;

    public float BreakForce
    {
        get { return _breakForce; }
    }

    public void SetActive(bool active)
    {
        if (_anim != null)
        {
            _anim.enabled = active;
        }
    }

    /// <summary>
    /// Breaks once: later hits in the same fall do nothing. A zombie counts as a kill and pays its
    /// money.
    /// </summary>
    public void Destroy(Vector2 force)
    {
        if (_isBroken)
            return;
        _isBroken = true;

        MonoSingleton<SoundManager>.Instance.Play(_clipName);
        if (CompareTag("Enemy"))
        {
            GameController.Instance.OnZombieKilled();
            MonoSingleton<DistanceManager>.Instance.EarnMoney(_money);
        }

        foreach (Collider2D col in GetComponentsInChildren<Collider2D>())
        {
            col.enabled = false;
        }
        _body.bodyType = RigidbodyType2D.Dynamic;
        _body.velocity = force;
        Object.Destroy(gameObject, _destroyDelay);
    }
}
