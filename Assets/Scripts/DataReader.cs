/*
 * Loads the wave scripts of the three game modes from text resources once, in Awake, and serves
 * them by mode and wave number. GetGameModeData turns each profile line into a csGameModeData,
 * using FruitInfo for fixed launcher-and-projectile pairs. GetGameWaveInfo only indexes the cached
 * lists, so it returns data only after Awake has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class FruitInfo
{
    public int m_LauncherIndex;//發射器編號
    public ObjectType m_FruitType;//發射物編號

    public FruitInfo(int launcherindex, ObjectType fruittype)
    {
        m_LauncherIndex = launcherindex;
        m_FruitType = fruittype;
    }
}
public class csDataReader : Singleton<csDataReader>
{

    /// <summary>
    /// Holds one entry per profile line, in file order. These lists stay empty until Awake replaces
    /// them.
    /// </summary>
    private List<csGameModeData> classicdata = new List<csGameModeData>();
    private List<csGameModeData> timedata = new List<csGameModeData>();
    private List<csGameModeData> freedata = new List<csGameModeData>();

    void Awake()
    {
        classicdata = GetGameModeData("ClassicMode");
        timedata = GetGameModeData("TimeMode");
        freedata = GetGameModeData("FreeMode");
    }

    //獲取指定模式指定波次的資訊
    public csGameModeData GetGameWaveInfo(SceneType type, int wave)
    {
        switch (type)
        {
            case SceneType.ClassicModel:
                // Waves are 1-based: wave 1 reads index 0. A wave of 0, or one past the last line,
                // makes the List indexer throw.
                return classicdata[wave - 1];
            case SceneType.FreeModel:
                return freedata[wave - 1];
            case SceneType.TimeModel:
                return timedata[wave - 1];
            default:
                return classicdata[wave - 1];
        }
    }

    List<csGameModeData> GetGameModeData(string filename)
    { 
        List<csGameModeData> gamemodedata = new List<csGameModeData>();

        TextAsset profiles = Resources.Load("Profile/"+filename) as TextAsset;
        string line = string.Empty;

        if (profiles == null)
        {
            // A missing profile is only logged. The empty list is still returned, so later wave
            // lookups for that mode throw.
            Debug.LogError("Can't find " + filename + " Profile!");
        }
        else
        {
            System.IO.StringReader reader = new System.IO.StringReader(profiles.text);
            while ((line = reader.ReadLine()) != null)
            {
                // Field 0 is the LaunchType as an integer and field 1 is the interval. The fields
                // after that depend on the launch type.
                string[] values = line.Split(';');

                LaunchType launch = (LaunchType)int.Parse(values[0]);
                // Invariant culture keeps the dot as the decimal separator on any device locale,
                // so "0.5" always parses as 0.5.
                float time = float.Parse(values[1], System.Globalization.CultureInfo.InvariantCulture);
                int backwave = 0;

                List<ObjectType> randomfruit = new List<ObjectType>();
                List<FruitInfo> settledfruit = new List<FruitInfo>();

                switch (launch)
                {
                    case LaunchType.Settled:
                        for (int i = 2; i < values.Length; i++)
                        {
                            // A Settled field such as "2|5" becomes launcher 2 with projectile
                            // type 5.
                            string[] fruitinfo = values[i].Split('|');
                            settledfruit.Add(new FruitInfo(int.Parse(fruitinfo[0]), (ObjectType)int.Parse(fruitinfo[1])));
                        }
                        break;
                    case LaunchType.RandomL:
                        for (int i = 2; i < values.Length; i++)
                        {
                            randomfruit.Add((ObjectType)int.Parse(values[i]));
                        }
                        break;
                    case LaunchType.BackToW:
                        // Only the third field is read here. Other launch types leave backwave at
                        // 0.
                        backwave = int.Parse(values[2]);
                        break;
                }

                gamemodedata.Add(new csGameModeData(launch, time, backwave, randomfruit, settledfruit));
            }
            reader.Dispose();
        }
        

        return gamemodedata;
    }

}
