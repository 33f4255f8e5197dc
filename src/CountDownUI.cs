/*
 * Plays the countdown animation indexed by the given number, but only when the number changes from
 * the last call.
 */
using System;
using UnityEngine;

public class CountDownUI : MonoBehaviour
{
    [SerializeField]
    private Animation[] _animations;

    /// <summary>
    /// -1 matches no array index, so the first call with a valid number always plays.
    /// </summary>
    private int _currentCount = -1;

    public void Count(int number)
    {
        if (Math.Abs(number - _currentCount) > 0)
        {
            _currentCount = number;
            _animations[_currentCount].Play();
        }
    }
}
