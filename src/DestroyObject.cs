/*
 * Destroys the whole game object of anything entering this trigger.
 */
using UnityEngine;

public class DestroyObject : MonoBehaviour {

    void OnTriggerEnter2D(Collider2D other)
    {
        Destroy(other.gameObject);
    }
}
