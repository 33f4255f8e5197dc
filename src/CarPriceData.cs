/*
 * One serializable price entry, kept in BaseCarPrice's array and read through Price.
 */
using System;
using UnityEngine;

[Serializable]
public class CarPriceData
{
    [SerializeField] private int price;

    public int Price
    {
        get => price;
        set => price = value;
    }
}
