using UnityEngine;

/// <summary>
/// A pickup on the map. Taking it plays its sound and removes it; its collider is switched off at
/// once, so the car's other colliders can't take it again before it is gone.
/// </summary>
public class Bonus : MonoBehaviour
{
    [SerializeField] private ClipName _clipName;

    public void Destroy()
    {
        foreach (Collider2D col in GetComponents<Collider2D>())
        {
            col.enabled = false;
        }
        MonoSingleton<SoundManager>.Instance.Play(_clipName);
        Object.Destroy(gameObject);
    }
}
