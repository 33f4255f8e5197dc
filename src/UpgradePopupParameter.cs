/*
 * Carries one part's texts, icons, levels, price and buy callback into UpgradePopupUI.Display.
 */
using UnityEngine;

public class UpgradePopupParameter
{
    public string partName;
    public string carName;
    public string desc;
    public bool installed;
    public Sprite[] allIcon;
    public Sprite icon;
    public int current;
    public int max;
    public int price;

    public System.Action onBuy;
}
