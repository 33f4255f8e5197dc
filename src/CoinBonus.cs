using UnityEngine;

public class CoinBonus : Bonus
{
    public int moneyEarn = 1;
    [SerializeField] private float _magnetSpeed = 30;

    /// <summary>
    /// Called each frame while a magnet holds the coin: one step toward the target.
    /// </summary>
    public void MoveToObject(Transform target)
    {
        transform.position = Vector2.MoveTowards(transform.position, target.position, _magnetSpeed * Time.deltaTime);
    }
}
