/*
 * Holds one parsed wave: its launch type, its interval, and either a random projectile pool, fixed
 * launcher-projectile pairs, or a wave to return to. csDataReader fills it.
 */
using System.Collections.Generic;
using UnityEngine;


//波次数据結構
public class csGameModeData
{
    public LaunchType m_LaunchType;//發射型態
    public float m_Time; //自動發射間隔時間秒數
    public int m_WaveToReturn;

    public List<ObjectType> m_RandomFruitList = new List<ObjectType>(); //發射物隨機列表(固定間距,隨機發射物)
    public List<FruitInfo> m_SettledFruitList = new List<FruitInfo>();//發射物固定(固定間距,固定發射物)

    public csGameModeData(LaunchType launchtype, float time, int wavetoreturn,List<ObjectType> randomlfruitlist, List<FruitInfo> settledfruitlist)
    {
        m_LaunchType = launchtype;
        m_Time = time;
        m_WaveToReturn = wavetoreturn;
        m_RandomFruitList = randomlfruitlist;
        m_SettledFruitList = settledfruitlist;
    }
}
