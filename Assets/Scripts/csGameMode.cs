/*
 * Launches fruit for one play mode. Each wave's fruit and interval come from csDataReader by mode
 * and wave number, and Update advances waves on a timer. When csGameSettings.m_InPartyState is
 * set, wave timing pauses for a burst sequence of five party launches. Outside Classic, the round
 * ends either when the timer reaches zero or, with m_UseLion, once every scheduled lion launch has
 * fired and m_LeftGuanZiFruitInGame is back to zero. Launchers come from child objects, and
 * m_GuanZiAnims and m_JetEffect are indexed in parallel with them by the same launcher index.
 * csGameManager calls StartLaunchFruit after a transition and Reset through ClearLevelBuffer.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class csGameMode : MonoBehaviour
{
    public SceneType m_GameMode;
    public float m_TotalTime = 60f;

    protected int m_Wave = 1;
    /// <summary>
    /// Multiplier on every wave interval read from data.
    /// </summary>
    public float m_TimeFator = 1f;

    protected float m_WaveIntervalTime;
    protected List<csFruitLauncher> m_Launchers = new List<csFruitLauncher>();

    /// <summary>
    /// One accumulator shared by wave timing and party timing, and set to 0 whenever either phase
    /// moves on.
    /// </summary>
    private float m_Time;
    private bool m_StartLaunch;

    private int[] m_Random1 = new int[]{1, 2, 3, 4, 5, 6, 7, 9 };
    private int[] m_Random2 = new int[] { 9, 10, 14 };
    private int[] m_Random3 = new int[]{11, 12, 13 };
    private int[] m_Random4 = new int[]{ 6, 7, 10 };
    private int[] m_Random5 = new int[]{ 5, 3, 14 };

    /// <summary>
    /// Types spawned, in order, by JetFruitInGuanZi.
    /// </summary>
    public List<ObjectType> m_FruitsInGuanZi = new List<ObjectType>();

    /// <summary>
    /// Impulse ranges for JetFruitAnim: the minimum Y force is the fixed upward push, and the X
    /// range sets the sideways push.
    /// </summary>
    public float m_JetMinXForce = 15f;
    public float m_JetMaxXForce = 25f;
    public float m_JetMinYForce = 25f;
    public float m_JetMaxYForce = 35f;

    /// <summary>
    /// Schedule entries for lion launches. m_LionJetFruit holds one fired-flag per entry at the
    /// same index.
    /// </summary>
    public List<LionFruit> LionFruits = new List<LionFruit>();
    private List<bool> m_LionJetFruit = new List<bool>();

    private int m_PartyNum;

    public Animator[] m_GuanZiAnims;
    public ParticleSystem[] m_JetEffect;

    private bool m_JetGuanZiFromLion;

    public bool m_UseLion;

    public csLion m_Lion;
    private int m_LionJetIndex;

    /// <summary>
    /// Count raised for each fruit from JetFruitInGuanZi and each LianPu lion launch. The lion end
    /// check waits for it to be 0.
    /// </summary>
    public int m_LeftGuanZiFruitInGame;

    private void Awake()
    {
        // Launchers are collected in child order, so child i is the launcher index used by wave
        // data and by the animation and effect arrays.
        for (int i = 0; i < transform.childCount; i++)
        {
            var launcher = transform.GetChild(i).GetComponent<csFruitLauncher>();
            if (!m_Launchers.Contains(launcher))
                m_Launchers.Add(launcher);
        }

        // One unfired flag per LionFruits entry. Reset rebuilds the same list.
        m_LionJetFruit.Clear();
        for (int i = 0; i < LionFruits.Count; i++)
        {
            m_LionJetFruit.Add(false);
        }
    }

    /// <summary>
    /// The first wave fires immediately and its interval is loaded, so Update starts timing toward
    /// wave 2.
    /// </summary>
    public void StartLaunchFruit()
    {
        m_StartLaunch = true;
        Launch(m_Wave);
        m_WaveIntervalTime = GetIntervalTime(m_Wave);
    }

    private void Update()
    {
        if (m_StartLaunch)
        {
            if (csGameSettings.m_InPartyState == PartyState.Null)
            {
                // Example: an interval of 2 with m_TimeFator 1.5 launches the next wave once
                // m_Time passes 3 seconds.
                if (m_Time <= m_WaveIntervalTime * m_TimeFator)
                {
                    m_Time += Time.deltaTime;
                }
                else
                {
                    m_Time = 0f;
                    m_Wave++;
                    m_WaveIntervalTime = GetIntervalTime(m_Wave);
                    Launch(m_Wave);
                }
            }
            else if (csGameSettings.m_InPartyState == 1)
            {
                Singleton<csGameManager>.Instance.m_PartyEffectObj.SetActive(true);
                PartyLaunch();
                m_PartyNum++;
                m_Time = 0;
                csGameSettings.m_InPartyState = 2;
            }
            else if (csGameSettings.m_InPartyState == 2)
            {
                // Bursts repeat every 1.2 s until five have fired (about 0, 1.2, 2.4, 3.6 and 4.8
                // s), then a 0.2 s gap ends the party and wave timing resumes from 0.
                if (m_PartyNum < 5)
                {
                    if (m_Time <= 1.2f)
                    {
                        m_Time += Time.deltaTime;
                    }
                    else
                    {
                        PartyLaunch();
                        m_PartyNum++;
                        m_Time = 0;
                    }
                }
                else
                {
                    if (m_Time <= 0.2f)
                    {
                        m_Time += Time.deltaTime;
                    }
                    else
                    {
                        m_Time = 0;
                        m_PartyNum = 0;
                        csGameSettings.m_InPartyState = PartyState.Null;
                        Singleton<csGameManager>.Instance.m_PartyEffectObj.SetActive(false);
                    }
                }
            }

            // Lion entries fire in list order. Each fires once, when the remaining time drops
            // below its m_Time, so a list sorted by descending m_Time fires each entry on time.
            // After the last entry, m_StartLaunch is cleared, which also stops wave launching.
            if (Singleton<csGameManager>.Instance.m_SceneManager.m_CurrentScene != SceneType.ClassicModel)
            {
                if (m_UseLion)
                {
                    if(m_LionJetIndex < LionFruits.Count)
                    {
                        if (Singleton<csGameManager>.Instance.m_Timer.GetTime() < LionFruits[m_LionJetIndex].m_Time && !m_LionJetFruit[m_LionJetIndex])
                        {
                            m_LionJetFruit[m_LionJetIndex] = true;
                            m_Lion.Launch(LionFruits[m_LionJetIndex].m_Type);
                            if(LionFruits[m_LionJetIndex].m_Type == ObjectType.LianPu)
                                m_LeftGuanZiFruitInGame++;
                            m_LionJetIndex++;
                        }
                    }
                    else
                    {
                        m_StartLaunch = false;
                    }
                }
                else
                {
                    // Without the lion, the round ends as soon as the timer reaches zero.
                    if (Singleton<csGameManager>.Instance.m_Timer.GetTime() <= 0)
                    {
                        m_StartLaunch = false;
                        Singleton<csGameManager>.Instance.GameEnd();
                    }
                }
            }
        }
        // This check runs even after launching has stopped. When this is the current mode,
        // GameEnd's ClearLevelBuffer resets m_LionJetIndex to 0, so the condition fails on the
        // next frame and GameEnd is not repeated.
        if(!m_StartLaunch && m_UseLion && m_LeftGuanZiFruitInGame == 0 && m_LionJetIndex == LionFruits.Count && Singleton<csGameManager>.Instance.m_SceneManager.m_CurrentScene != SceneType.ClassicModel)
        {
            Singleton<csGameManager>.Instance.GameEnd();
        }
    }

    public void Reset()
    {
        m_Wave = 1;
        m_WaveIntervalTime = 0;
        m_Time = 0;
        m_StartLaunch = false;
        m_PartyNum = 0;
        csGameSettings.m_InPartyState = PartyState.Null;
        m_JetGuanZiFromLion = false;
        m_LionJetIndex = 0;
        m_LionJetFruit.Clear();
        m_LeftGuanZiFruitInGame = 0;
        for (int i = 0; i < LionFruits.Count; i++)
        {
            m_LionJetFruit.Add(false);
        }
    }

    private float GetIntervalTime(int wave)
    {
        return Singleton<csDataReader>.Instance.GetGameWaveInfo(m_GameMode, wave).m_Time;
    }

    /// <summary>
    /// A BackToW wave jumps m_Wave to m_WaveToReturn and launches that wave at once, which lets the
    /// data loop a sequence of waves.
    /// </summary>
    private void Launch(int wave)
    {
        var gameWave = Singleton<csDataReader>.Instance.GetGameWaveInfo(m_GameMode, wave);

        switch(gameWave.m_LaunchType)
        {
            case LaunchType.Settled:
                LaunchSettledFruit(gameWave.m_SettledFruitList);
                break;
            case LaunchType.RandomL:
                LaunchRandomFruit(gameWave.m_RandomFruitList);
                break;
            case LaunchType.BackToW:
                BackToOtherWave(gameWave.m_WaveToReturn);
                break;
        }
    }
    
    private void BackToOtherWave(int wavenum)
    {
        m_Wave = wavenum;
        m_WaveIntervalTime = GetIntervalTime(wavenum);
        Launch(wavenum);
    }

    /// <summary>
    /// Random.Range on ints excludes the maximum. The count 600..899/100 gives 6 to 8 fruits, the
    /// type gives enum values 1 to 8, and the index gives launchers 1 to 5, so launcher 0 is never
    /// used.
    /// </summary>
    private void PartyLaunch()
    {
        var randomCount = Random.Range(600, 900) / 100;
        List<PartyFruit> partyFruits = new List<PartyFruit>();
        for (int i = 0; i < randomCount; i++)
        {
            var type = (ObjectType)(Random.Range(100, 900) / 100);
            var index = Random.Range(100, 600) / 100;

            partyFruits.Add(new PartyFruit(index, type));
        }

        StartCoroutine(PartyLaunchAnim(partyFruits));
    }

    /// <summary>
    /// Fires the front of the list every 0.05 seconds until the list is empty.
    /// </summary>
    IEnumerator PartyLaunchAnim(List<PartyFruit> fruits)
    {
        while (fruits.Count > 0)
        {
            m_GuanZiAnims[fruits[0].m_Index].Play("jet");
            m_JetEffect[fruits[0].m_Index].Play();
            m_Launchers[fruits[0].m_Index].Launch(fruits[0].m_Type);
            fruits.RemoveAt(0);
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// When 3 seconds or less remain, Frozen, DoubleScore, Party and Blueberry are replaced with
    /// Apple, so no power-up appears at the very end.
    /// </summary>
    private void LaunchSettledFruit(List<FruitInfo> fruits)
    {
        for(int i = 0; i < fruits.Count; i++)
        {
            var type = csGameSettings.GetType(fruits[i].m_FruitType);
            if(Singleton<csGameManager>.Instance.m_Timer.GetTime() <= 3)
            {
                if (type == ObjectType.Frozen || type == ObjectType.DoubleScore || type == ObjectType.Party || type == ObjectType.Blueberry)
                    type = ObjectType.Apple;
            }

            m_GuanZiAnims[fruits[i].m_LauncherIndex].Play("jet");
            m_JetEffect[fruits[i].m_LauncherIndex].Play();
            m_Launchers[fruits[i].m_LauncherIndex].Launch(type);
        }
    }

    /// <summary>
    /// Each fruit takes a random launcher from the pool of indices 0 to 7 and removes it, so no
    /// launcher fires twice in one wave. A wave's list therefore holds at most eight types.
    /// </summary>
    private void LaunchRandomFruit(List<ObjectType> types)
    {
        var guanzis = new List<int>();
        guanzis.Add(0);
        guanzis.Add(1);
        guanzis.Add(2);
        guanzis.Add(3);
        guanzis.Add(4);
        guanzis.Add(5);
        guanzis.Add(6);
        guanzis.Add(7);

        for (int i = 0; i < types.Count; i++)
        {
            // Range(0, count*100)/100 yields an integer from 0 to count-1, for example 0 to 7 on
            // the first pick.
            var guanzi = UnityEngine.Random.Range(0, guanzis.Count * 100) / 100;
            var type = csGameSettings.GetType(types[i]);
            if (Singleton<csGameManager>.Instance.m_Timer.GetTime() <= 3)
            {
                if (type == ObjectType.Frozen || type == ObjectType.DoubleScore || type == ObjectType.Party || type == ObjectType.Blueberry)
                    type = ObjectType.Apple;
            }

            m_GuanZiAnims[guanzis[guanzi]].Play("jet");
            m_JetEffect[guanzis[guanzi]].Play();

            m_Launchers[guanzis[guanzi]].Launch(type);
            guanzis.Remove(guanzis[guanzi]);
        }
    }

    public void JetFruitInGuanZi(Vector3 position)
    {
        StartCoroutine(JetFruitInGuanZi_2(position));
    }

    /// <summary>
    /// Spawns one fruit per frame at the given position. Each fruit is counted as pending, ignores
    /// collisions with both sword physics colliders, and starts with its collider off at 0.01 scale
    /// so it cannot be hit while emerging.
    /// </summary>
    IEnumerator JetFruitInGuanZi_2(Vector3 position)
    {
        var fruitingame = new List<csObjectsInGame>();
        for (int i = 0; i < m_FruitsInGuanZi.Count; i++)
        {
            yield return new WaitForEndOfFrame();

            var type = csGameSettings.GetType(m_FruitsInGuanZi[i]);
            var obj = Singleton<csObjectPool>.Instance.GetObjectByType(type, position, Quaternion.identity);
            m_LeftGuanZiFruitInGame++;
            obj.m_CreatedByGuanZi = true;
            if (Singleton<csGameManager>.Instance.m_SwordManager.m_LeftHandSword != null)
                Physics.IgnoreCollision(obj.m_Collider, Singleton<csGameManager>.Instance.m_SwordManager.m_LeftHandSword.m_PhysicalCollider, true);
            if (Singleton<csGameManager>.Instance.m_SwordManager.m_RightHandSword != null)
                Physics.IgnoreCollision(obj.m_Collider, Singleton<csGameManager>.Instance.m_SwordManager.m_RightHandSword.m_PhysicalCollider, true);

            obj.m_Collider.enabled = false;
            obj.transform.localScale = Vector3.one * 0.01f;
            fruitingame.Add(obj);
        }

        yield return StartCoroutine(JetFruitAnim(fruitingame, position));
    }

    /// <summary>
    /// Each fruit, one per frame, gets the same upward impulse plus a random sideways push. LianPu
    /// is pushed toward positive x when spawned at negative x, and toward negative x otherwise.
    /// Every fruit scales to 1 over 0.2 s.
    /// </summary>
    IEnumerator JetFruitAnim(List<csObjectsInGame> fruitingame, Vector3 position)
    {
        for (int i = 0; i < fruitingame.Count; i++)
        {
            yield return new WaitForEndOfFrame();
            fruitingame[i].m_RigidBody.AddForce(Vector3.up * m_JetMinYForce, ForceMode.Impulse);

            if (fruitingame[i].m_Type == ObjectType.LianPu)
            {
                if (position.x < 0)
                {
                    fruitingame[i].m_RigidBody.AddForce(new Vector3(Random.Range(0f, 1f), 0f, Random.Range(-0.05f, 0.05f)).normalized * Random.Range(m_JetMinXForce, m_JetMaxXForce), ForceMode.Impulse);
                }
                else
                {
                    fruitingame[i].m_RigidBody.AddForce(new Vector3(Random.Range(-1f, 0f), 0f, Random.Range(-0.05f, 0.05f)).normalized * Random.Range(m_JetMinXForce, m_JetMaxXForce), ForceMode.Impulse);
                }
            }
            else
            {
                fruitingame[i].m_RigidBody.AddForce(new Vector3(Random.Range(-1f, 1f), 0f, Random.Range(-0.1f, 0.1f)).normalized * Random.Range(m_JetMinXForce, m_JetMaxXForce), ForceMode.Impulse);
            }
            fruitingame[i].transform.DOScale(1f, 0.2f);
        }

        // Colliders are switched back on only after the last fruit's 0.2-second scale-up has had
        // time to finish.
        yield return new WaitForSeconds(0.2f);

        for (int i = 0; i < fruitingame.Count; i++)
        {
            fruitingame[i].m_Collider.enabled = true;
        }
    }
}
