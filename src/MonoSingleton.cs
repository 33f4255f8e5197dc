using UnityEngine;

/// <summary>MonoBehaviour with static shared instance for all classes.</summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    #region Variables Declaration

    /// <summary>The shared instance.</summary>
    private static T _instance;

    /// <summary>The shared instance accessor.</summary>
    public static T Instance
    {
        get
        {
            // The Unity null check also treats a destroyed instance as missing, so the instance is
            // looked up again.
            if (_instance == null)
            {
                // Find any instances in the game scene.
                _instance = FindObjectOfType<T>();
            }

            // If we didn't find an instance then make one.
            if (_instance == null)
            {
                // Creates a bare GameObject named after the type. Any fields set in the Inspector
                // are absent on it.
                var tmp = new GameObject();
                tmp.name = typeof(T).ToString();
                _instance = tmp.AddComponent<T>();
            }

            return _instance;
        }
    }
    #endregion
    /// <summary>Control how the instance is handled.</summary>
    protected virtual void Awake()
    {
        // A later copy destroys its whole GameObject, not just this component. Subclasses that
        // override Awake must call the base method.
        if (_instance != null && GetInstanceID() != _instance.GetInstanceID())
        {
            Destroy(gameObject);
        }
        else
        {
            _instance = this as T;
        }
    }

    protected virtual void OnDestroy()
    {
        // Only the live instance clears the reference, so destroying a duplicate leaves it intact.
        if (_instance == this)
        {
            _instance = null;
        }
    }
}
