/*
 * Turns obstacles on while their collider is inside this object's 2D trigger and off again when
 * they leave, through their IObstacle component.
 */
using UnityEngine;

public class ActiveObstacle : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        IObstacle obj = other.GetComponent<IObstacle>();

        if (obj != null)
        {
            obj.SetActive(true);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        IObstacle obj = other.GetComponent<IObstacle>();

        if (obj != null)
        {
            obj.SetActive(false);
        }
    }
}
