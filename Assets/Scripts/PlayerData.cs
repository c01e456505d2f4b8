/*
 * Keeps the player's progress in PlayerPrefs and mirrors it in static lists: a score list per mode
 * and one SwordInfo record per sword. Awake loads both lists, and every static method afterwards
 * reads or changes these in-memory copies, writing the whole record back after a change. Because
 * of this, the static calls rely on an instance having woken first. Saving a score and the play
 * and freeze counters also check unlock thresholds and pass newly earned swords to UnlockSword.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class csPlayerData : MonoBehaviour
{

    /// <summary>
    /// Kept in descending order, so index 0 is the best score. SaveScore writes the stored strings
    /// in that order, and InitGameModeData keeps the stored order.
    /// </summary>
    private static List<int> ClassicScoreList = new List<int>();
    private static List<int> TimeScoreList = new List<int>();
    private static List<int> FreeScoreList = new List<int>();

    private static List<SwordInfo> SwordInfoList = new List<SwordInfo>();

    void Awake()
    {
        ClassicScoreList = InitGameModeData("ClassicScore");
        FreeScoreList = InitGameModeData("FreeScore");
        TimeScoreList = InitGameModeData("TimeScore");
        InitSwordInfo();
    }

    /// <summary>
    /// 從Playerprefs獲得各模式分數列表
    /// </summary>
    /// <param name="mode"></param>
    /// <returns></returns>
    List<int> InitGameModeData(string mode)
    {

        List<int> tmplist = new List<int>();
        // Scores are stored joined by ';'. An absent key gives an empty string, and empty pieces
        // are skipped, so a new player gets an empty list.
        string[] tmparr = PlayerPrefs.GetString(mode, string.Empty).Split(';');

        for (int i = 0; i < tmparr.Length; i++)
        {
            if (!string.IsNullOrEmpty(tmparr[i]))
            {
                tmplist.Add(int.Parse(tmparr[i]));
            }
        }
        return tmplist;
    }

    void InitSwordInfo()
    {
        // Records are separated by '#' and hold name;state;carrier index as integers, which is the
        // same format SaveSwordData writes. The default string is used only when the key is
        // absent.
        string[] swordarr = PlayerPrefs.GetString("SwordInfo", "1;3;-1#2;0;1#3;0;2#4;0;3#5;0;4").Split('#');
        SwordInfoList.Clear();
        for (int i = 0; i < swordarr.Length; i++)
        {
            string[] oneswordinfo = swordarr[i].Split(';');
            SwordInfoList.Add(new SwordInfo((Sword)int.Parse(oneswordinfo[0]),int.Parse(oneswordinfo[1]),int.Parse(oneswordinfo[2])));
        }
    }


    //回傳當前模式最高分
    public static int ModeBestScore(SceneType type)
    {
        int best = 0;
        switch (type)
        {
            case SceneType.ClassicModel:
                // An empty list yields 0, and so does any SceneType outside the three cases.
                if (ClassicScoreList.Count > 0)
                {
                    best = ClassicScoreList[0];
                }
                break;
            case SceneType.FreeModel:
                if (FreeScoreList.Count > 0)
                {
                    best = FreeScoreList[0];
                }
                break;
            case SceneType.TimeModel:
                if (TimeScoreList.Count > 0)
                {
                    best = TimeScoreList[0];
                }
                break;
        }
        return best;
    }

    //保存分數
    public static void SaveScore(SceneType type, int score)
    {
        // The chosen list is the static field itself, so adding to it updates the in-memory
        // scores. For any other SceneType, the score goes into this local list and nothing is
        // stored.
        List<int> list = new List<int>();
        switch (type)
        {
            case SceneType.ClassicModel:
                list = ClassicScoreList;
                break;
            case SceneType.FreeModel:
                list = FreeScoreList;
                break;
            case SceneType.TimeModel:
                list = TimeScoreList;
                break;

        }
        // A score that is already present is neither added nor saved again.
        if (!list.Contains(score))
        {
            list.Add(score);
            list.Sort();
            // Sorting ascending and then reversing gives descending order. For example, adding 300
            // to [500, 200] yields [500, 300, 200], which is saved as "500;300;200".
            list.Reverse();
            string sendstring = string.Empty;
            for (int i = 0; i < list.Count; i++)
            {
                sendstring = sendstring + list[i].ToString() + (i < list.Count - 1 ? ";" : string.Empty);
            }
            switch (type)
            {
                case SceneType.ClassicModel:
                    PlayerPrefs.SetString("ClassicScore", sendstring);
                    break;
                case SceneType.FreeModel:
                    PlayerPrefs.SetString("FreeScore", sendstring);
                    break;
                case SceneType.TimeModel:
                    PlayerPrefs.SetString("TimeScore", sendstring);
                    break;
            }
        }

        //禁忌模式分數解鎖大錘子
        if (type == SceneType.FreeModel && FreeScoreList[0] >= 2000 && GetSwordInfo(Sword.Lucky).State == (int)SwordState.UnInitialized)
        {
            UnlockSword(Sword.Lucky);
        }
    }

    //獲取LeaderBoard資料
    public static List<LeaderboardData> GetScore(SceneType type, int score)
    {
        List<LeaderboardData> boarddatalist = new List<LeaderboardData>();
        List<int> list = new List<int>();
        switch (type)
        {
            case SceneType.ClassicModel:
                list = ClassicScoreList;
                break;
            case SceneType.FreeModel:
                list = FreeScoreList;
                break;
            case SceneType.TimeModel:
                list = TimeScoreList;
                break;
        }
        // IndexOf returns -1 when the score is absent. That case falls into the first branch and
        // lists the top seven with no row marked.
        int mypos = list.IndexOf(score);

        if (mypos < 7)
        {
            for (int i = 0; i < 7; i++)
            {
                if (i < list.Count)
                {
                    if (i == mypos)
                    {
                        boarddatalist.Add(new LeaderboardData(i + 1, list[i], true));
                    }
                    else
                    {
                        boarddatalist.Add(new LeaderboardData(i + 1, list[i], false));
                    }
                }
            }
        }
        else
        {
            // Row 1 is always the best score. It is followed by the four scores above the
            // player's, the player's own, and the one below if it exists. For example, position 10
            // gives ranks 1 and 7 to 12.
            boarddatalist.Add(new LeaderboardData(1, list[0], false));
            for (int i = mypos - 4; i <= mypos + 1; i++)
            {
                if (i < list.Count)
                {
                    if (i == mypos)
                    {
                        boarddatalist.Add(new LeaderboardData(i + 1, list[i], true));
                    }
                    else
                    {
                        boarddatalist.Add(new LeaderboardData(i + 1, list[i], false));
                    }
                }
            }
        }

        return boarddatalist;
    }

    //總出現遊玩数++(影響武器解鎖)
    public static void AddTotalPlayNum()
    {
        // The count is incremented before the check, so the play that takes it from 9 to 10
        // unlocks the sword. Later plays skip the unlock once the sword's state is no longer
        // UnInitialized.
        PlayerPrefs.SetInt("TotalPlayNum", PlayerPrefs.GetInt("TotalPlayNum", 0) + 1);
        if (PlayerPrefs.GetInt("TotalPlayNum") >= 10 && GetSwordInfo(Sword.Normal1).State == (int)SwordState.UnInitialized)
        {
            UnlockSword(Sword.Normal1);
        }
    }

    //冰凍切換次數++(影響武器解鎖)
    public static void AddTotalSliceFreeze()
    {
        PlayerPrefs.SetInt("TotalSliceFreeze", PlayerPrefs.GetInt("TotalSliceFreeze", 0) + 1);
        if (PlayerPrefs.GetInt("TotalSliceFreeze") >= 5 && GetSwordInfo(Sword.Freeze).State == (int)SwordState.UnInitialized)
        {
            UnlockSword(Sword.Freeze);
        }
    }


    public static SwordInfo GetSwordInfo(Sword sword)
    {
        // When no record matches, a fresh Sword.None placeholder is returned, so the result is
        // never null. A matched record is the list's own object, so changes to it show up in the
        // next save.
        SwordInfo info = new SwordInfo(Sword.None, 0, 0);
        var tmpSwordInfoList = SwordInfoList.Where(S => S.Name == sword);
        if (tmpSwordInfoList.Count() > 0)
        {
            info = tmpSwordInfoList.First();
        }

        return info;
    }

    //解鎖武器
    public static void UnlockSword(Sword sword)
    {
        // The sword is added to csGameSettings.m_ReadyToUnlockSwordList even when it has no record
        // here.
        csGameSettings.m_ReadyToUnlockSwordList.Add(sword);
        var swordlist = SwordInfoList.Where(S => S.Name == sword);
        if(swordlist.Count() > 0)
        {
            swordlist.First().State = 1;
        }
        
        SaveSwordData();
    }

    public static Sword GetHandSword(OVRInput.Controller controller)
    {
        Sword _sword = Sword.None;
        if (controller == OVRInput.Controller.LTouch)
        {
            // Returns the first record in list order that is in this hand. If there is none, or
            // the controller is neither touch controller, the result stays Sword.None.
            var swordlist = SwordInfoList.Where(S => S.State == (int)SwordState.InHandLeft);
            if (swordlist.Count() > 0)
            {
                _sword = swordlist.First().Name;
            }

        }
        else if(controller == OVRInput.Controller.RTouch)
        {
            var swordlist = SwordInfoList.Where(S => S.State == (int)SwordState.InHandRight);
            if (swordlist.Count() > 0)
            {
                _sword = swordlist.First().Name;
            }
        }

        return _sword;
    }

    //將某把武器指定為左手劍
    public static void SetLeftHandSword(Sword sword)
    {
        var swordlist = SwordInfoList.Where(S => S.Name == sword);
        if (swordlist.Count() > 0)
        {
            swordlist.First().State = (int)SwordState.InHandLeft;
            // A sword held in a hand has carrier index -1.
            swordlist.First().CarrierIndex = -1;
        }
        SaveSwordData();
        
    }
    //將某把武器指定為右手劍
    public static void SetRightHandSword(Sword sword)
    {
        var swordlist = SwordInfoList.Where(S => S.Name == sword);
        if (swordlist.Count() > 0)
        {
            swordlist.First().State = (int)SwordState.InHandRight;
            swordlist.First().CarrierIndex = -1;
        }
        SaveSwordData();
    }
    //將劍安置入武器架
    public static void RemoveSwordFromHand(Sword sword, int pos)
    {
        var swordlist = SwordInfoList.Where(S => S.Name == sword);
        if (swordlist.Count() > 0)
        {

            swordlist.First().State = 1;
            // pos is stored as the carrier index.
            swordlist.First().CarrierIndex = pos;
        }
        SaveSwordData();
    }

    /// <summary>
    /// Rebuilds the whole SwordInfo string on each call, with no trailing '#'. For example, two
    /// records give "1;3;-1#2;1;0".
    /// </summary>
    static void SaveSwordData()
    {
        string saveSwordData = string.Empty;
        for (int i = 0; i < SwordInfoList.Count; i++)
        {
            saveSwordData +=
                (int)SwordInfoList[i].Name +
                ";" +
                SwordInfoList[i].State +
                ";" +
                SwordInfoList[i].CarrierIndex +
                (i == SwordInfoList.Count - 1 ? string.Empty : "#");
        }

        PlayerPrefs.SetString("SwordInfo", saveSwordData);
    }

    //儲存最高COMBO FEVER次數數值
    public static void SetMaxComboFeverNum(int value)
    {
        // Overwrites the stored value without comparing it to the previous one.
        PlayerPrefs.SetInt("MaxComboFeverNum", value);
    }

    public static int GetMaxComboFeverNum()
    {
        return PlayerPrefs.GetInt("MaxComboFeverNum", 0);
    }


}

/// <summary>
/// One leaderboard row: Rank is the 1-based position in the descending list, and IsMine marks the
/// score that was passed to GetScore.
/// </summary>
public class LeaderboardData
{
    public int Rank;
    public int Score;
    public bool IsMine;

    public LeaderboardData(int rank, int score, bool ismine)
    {
        Rank = rank;
        Score = score;
        IsMine = ismine;
    }
}

/// <summary>
/// A mutable record shared by reference from SwordInfoList. State is compared against SwordState
/// values cast to int.
/// </summary>
public class SwordInfo
{
    public Sword Name;
    public int State;
    public int CarrierIndex;
    public SwordInfo(Sword name, int state, int index)
    {
        Name = name;
        State = state;
        CarrierIndex = index;
    }
}
