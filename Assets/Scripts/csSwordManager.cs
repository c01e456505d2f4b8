/*
 * Places every sword in a hand, in the pool, or on a display slot, according to csPlayerData.
 * Awake maps each Sword value to its scene object. InitSwordState rebuilds all placements and the
 * five display areas from saved data. EquipSword and NonEquipSword change the saved data first and
 * then rebuild everything. UnlockSword fills display areas for the swords waiting in
 * csGameSettings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class csSwordManager : MonoBehaviour
{
    public csSword[] m_Swords;
    public csSwordArea[] m_SwordAreas;
    public Transform m_SwordPoolT;
    public Transform m_LeftHandPointT, m_RightHandPointT;

    public List<csSwordCollider> m_LeftHandColliders, m_RightHandColliders;

    public csSword m_LeftHandSword;
    public csSword m_RightHandSword;

    Dictionary<Sword, csSword> m_SwordDicByName = new Dictionary<Sword, csSword>();

    void Awake()
    {
        //初始化剑的字典
        Array swordNames = Enum.GetValues(typeof(Sword));
        // A later csSword with the same m_SwordName replaces an earlier one. InitSwordState then
        // needs an entry for every Sword value except None, or the dictionary lookup throws.
        foreach (Sword swordName in swordNames)
        {
            for(int i=0; i<m_Swords.Length; i++)
            {
                if(m_Swords[i].m_SwordName == swordName)
                {
                    m_SwordDicByName[swordName] = m_Swords[i];
                }
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        InitSwordState();
    }

    /// <summary>
    /// 初始化刀的状态
    /// 从Playerdata中读取每把剑的状态，逐一配置
    /// </summary>
    void InitSwordState()
    {
        // Slots 0 to 4 match the five sword areas. Each slot goes to the first sword whose
        // CarrierIndex names it. A CarrierIndex outside 0 to 4, or one already taken, claims
        // nothing.
        List<int> availableSlots = new List<int>() { 0, 1, 2, 3, 4 };
        m_LeftHandSword = null;
        m_RightHandSword = null;

        Array swordTypes = Enum.GetValues(typeof(Sword));
        foreach (Sword sword in swordTypes)
        {
            // Sword.None is skipped, so it is never placed in a hand or in the pool.
            if (sword == Sword.None) continue;
            //初始化每把剑的状态
            SwordInfo info = csPlayerData.GetSwordInfo(sword);
            if(availableSlots.Contains(info.CarrierIndex))
            {
                availableSlots.Remove(info.CarrierIndex);
                // The second argument says whether the sword is still UnInitialized.
                m_SwordAreas[info.CarrierIndex].InitState(info.Name, info.State == (int)SwordState.UnInitialized);
            }

            // A sword saved as in neither hand is parented to the pool with no controller or
            // colliders.
            if (info.State == (int)SwordState.InHandLeft)
            {
                m_LeftHandSword = m_SwordDicByName[sword];
                m_SwordDicByName[sword].InitState(m_LeftHandPointT, true, OVRInput.Controller.LTouch, m_LeftHandColliders);
            }
            else if (info.State == (int)SwordState.InHandRight)
            {
                m_RightHandSword = m_SwordDicByName[sword];
                m_SwordDicByName[sword].InitState(m_RightHandPointT, true, OVRInput.Controller.RTouch, m_RightHandColliders);
            }
            else
            {
                m_SwordDicByName[sword].InitState(m_SwordPoolT, false, OVRInput.Controller.None, null);
            }
        }

        // Any slot no sword claimed is set to show Sword.None.
        for(int i=0; i<availableSlots.Count; i++)
        {
            m_SwordAreas[availableSlots[i]].InitState(Sword.None, false);
        }
    }

    /// <summary>
    /// 当从铁笼出来，解锁剑时调用
    /// </summary>
    public void UnlockSword()
    {
        for (int i = 0; i < csGameSettings.m_ReadyToUnlockSwordList.Count; i++)
        {
            // The area index is the Sword value minus one, so a sword whose value is 3 fills area
            // 2. The waiting list is then replaced with an empty one so each sword is placed once.
            m_SwordAreas[(int)csGameSettings.m_ReadyToUnlockSwordList[i] - 1].InitState(
                csGameSettings.m_ReadyToUnlockSwordList[i], false
                );
        }
        csGameSettings.m_ReadyToUnlockSwordList = new List<Sword>();
    }

    /// <summary>
    /// 装备剑
    /// </summary>
    /// <param name="sword"></param>
    /// <param name="controller"></param>
    public void EquipSword(Sword sword, OVRInput.Controller controller)
    {
        SwordInfo info = csPlayerData.GetSwordInfo(sword);
        // An UnInitialized sword cannot be equipped. A controller other than the two Touch
        // controllers saves nothing, but the rebuild still runs.
        if (info.State != (int)SwordState.UnInitialized)
        {
            if (controller == OVRInput.Controller.LTouch)
            {
                csPlayerData.SetLeftHandSword(sword);
            }else if (controller == OVRInput.Controller.RTouch)
            {
                csPlayerData.SetRightHandSword(sword);
            }
            InitSwordState();
        }
    }

    /// <summary>
    /// 取下剑
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="sword"></param>
    /// <param name="controller"></param>
    public void NonEquipSword(int pos, Sword sword, OVRInput.Controller controller)
    {
        SwordInfo info = csPlayerData.GetSwordInfo(sword);
        // A sword not held in either hand is ignored. The hand reference is cleared here, and the
        // rebuild then reads the new saved state.
        if (info.State == (int)SwordState.InHandLeft || info.State == (int)SwordState.InHandRight)
        {
            if (controller == OVRInput.Controller.LTouch)
            {
                m_LeftHandSword = null;
            }
            else if (controller == OVRInput.Controller.RTouch)
            {
                m_RightHandSword = null;
            }
            csPlayerData.RemoveSwordFromHand(sword, pos);
            InitSwordState();
        }
    }
}
