/*
 * Static state shared across the game without any instance: scene-loading flags, the current game
 * state, the score, mode flags and pending sword unlocks. GetType swaps a Random1 to Random6
 * placeholder for a concrete ObjectType drawn from the matching table.
 */
using UnityEngine;
using System.Collections.Generic;
using AlveNia.Sword.Purchase;

public class csGameSettings
{
    /// <summary>
    /// 所有场景是否已经load
    /// </summary>
    public static bool m_SceneLoaded = false;

    /// <summary>
    /// 当前游戏状态
    /// </summary>
    public static GameState m_CurrentGameState = GameState.Logo;

    /// <summary>
    /// 必须等待碰撞结束才能回复碰撞的物体集合
    /// </summary>
    public static List<GameObject> m_SuppressUntilContactCeases = new List<GameObject>();

    /// <summary>
    /// 游戏中分数
    /// </summary>
    public static int m_ScoreInGame = 0;

    /// <summary>
    /// 经典模式落地次数
    /// </summary>
    public static int m_LandingNumInClassic = 0;

    /// <summary>
    /// 是否在欢乐模式
    /// </summary>
    public static int m_InPartyState = PartyState.Null;

    /// <summary>
    /// 欢乐派对水果
    /// </summary>
    public static ObjectType GetType(ObjectType type)
    {
        ObjectType tmp = ObjectType.None;
        if (type == ObjectType.Random1)
        {
            // Random.Range with ints excludes the maximum, so for the eight-entry m_Random1 it
            // yields 0 to 798. Dividing by 100 gives indices 0 to 7, and the last index gets 99
            // values instead of 100.
            tmp = (ObjectType)m_Random1[Random.Range(0, m_Random1.Length * 100 - 1) / 100];
        }
        else if (type == ObjectType.Random2)
        {
            tmp = (ObjectType)m_Random2[Random.Range(0, m_Random2.Length * 100 - 1) / 100];
        }
        else if (type == ObjectType.Random3)
        {
            tmp = (ObjectType)m_Random3[Random.Range(0, m_Random3.Length * 100 - 1) / 100];
        }
        else if (type == ObjectType.Random4)
        {
            tmp = (ObjectType)m_Random4[Random.Range(0, m_Random4.Length * 100 - 1) / 100];
        }
        else if (type == ObjectType.Random5)
        {
            tmp = (ObjectType)m_Random5[Random.Range(0, m_Random5.Length * 100 - 1) / 100];
        }
        else if (type == ObjectType.Random6)
        {
            tmp = (ObjectType)m_Random6[Random.Range(0, m_Random6.Length * 100 - 1) / 100];
        }
        else
        {
            // Any type that isn't a Random placeholder, including None, is returned unchanged.
            tmp = type;
        }

        return tmp;
    }

    /// <summary>
    /// Entries are cast to ObjectType. A repeated entry, like 20 listed twice in m_Random6, is
    /// picked about twice as often as a single one.
    /// </summary>
    private static int[] m_Random1 = new int[] { 1, 2, 3, 4, 5, 6, 7, 9 };
    private static int[] m_Random2 = new int[] { 9, 10, 14 };
    private static int[] m_Random3 = new int[] { 11, 12, 13 };
    private static int[] m_Random4 = new int[] { 6, 7, 10 };
    private static int[] m_Random5 = new int[] { 5, 3, 14 };
    private static int[] m_Random6 = new int[] { 4, 20, 20 };

    /// <summary>
    /// 是否双倍积分
    /// </summary>
    public static bool m_IsDoubleScore = false;

    /// <summary>
    /// 是否正在读取场景
    /// </summary>
    public static bool m_IsLoading = false;

    /// <summary>
    /// 准备好解锁皮肤
    /// </summary>
    public static List<Sword> m_ReadyToUnlockSwordList = new List<Sword>();
}
