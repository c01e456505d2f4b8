/*
 * Lists the in-game tip kinds with fixed numeric values, and pairs each kind with the prefab to
 * show, set in the inspector.
 */
using UnityEngine;

public enum TipsType
{
    WarpStyle = 0,
    ChallegeBoss = 1,
    SwordFightStyle = 2,
    ThreeHeart14 = 3,
    ThreeHeart1 = 4,
    BuyPlus = 5,
    FruitNinjaPlus = 6,
    AppleWatch = 7,
    Tutorial = 8,
    Combo = 9,
    Deduction = 10,
    Freeze = 11,
    DoubleScore = 12,
    Party = 13,
    AddTime = 14
}

[System.Serializable]
public class InGameUITips
{
    public TipsType Type;
    public GameObject Prefab;
}
