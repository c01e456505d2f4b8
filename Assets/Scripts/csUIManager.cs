/*
 * Manages the in-game UI. Awake makes five hidden copies of each tip prefab and queues them by
 * type. ShowComb takes a copy from the queue and returns it when its Show callback runs.
 * ShowComboFever plays one combo graphic at a time, hiding the previous one and cancelling its
 * animation. The pause helpers toggle the pause tip renderer and panel together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using NobleMuffins.TurboSlicer;

public class csUIManager : MonoBehaviour
{
    public Dictionary<GameObject, csObjectsInMenu> m_ObjectsInMenu = new Dictionary<GameObject, csObjectsInMenu>();
    Dictionary<TipsType, Queue<csComb>> m_TipDicByType = new Dictionary<TipsType, Queue<csComb>>();
    public GameObject ClassicGameInfoUIObj;
    public GameObject TimeGameInfoUIObj;
    public GameObject FreeGameInfoUIObj;
    public GameObject GameResultObj;


    public csClassicInfo m_ClassicInfoUI;
    public csTimeInfo m_TimeInfoUI;
    public csFreeInfo m_FreeInfoUI;
    public csGameOver m_GameOverUI;

    public csObjectsInMenu m_CurrentUIObject;
    public List<InGameUITips> m_Tips;

    public Transform m_InGameUIT;
    public Transform m_CenterEyeT;

    //Combo fever
    public SpriteRenderer m_ComboFever;
    public Transform[] m_ComboFeversT;
    Coroutine m_ShowFeverAnim;
    Tweener m_ShowFeverTweener;
    int m_CurrentFeverIndex = -1;

    public csPause m_PausePanel;
    public bool isSelected;
    public SpriteRenderer m_PauseTips;
    public csHeroRanks m_HeroRanks;

    void Awake()
    {
        foreach(InGameUITips tip in m_Tips)
        {
            Queue<csComb> tipPool = new Queue<csComb>();
            for(int i = 0; i < 5; i++)
            {
                GameObject tipObj = Instantiate(tip.Prefab);
                tipObj.transform.SetParent(m_InGameUIT);
                tipObj.transform.localPosition = Vector3.zero;
                tipObj.transform.localRotation = Quaternion.identity;
                // Copies start at zero scale so they stay invisible until csComb.Show runs.
                tipObj.transform.localScale = Vector3.zero;
                tipPool.Enqueue(tipObj.GetComponent<csComb>());
            }
            m_TipDicByType[tip.Type] = tipPool;
        }
    }

    public void ShowComb(TipsType type, int num, Vector3 pos)
    {
        // While all five tips of a type are showing, a sixth is not shown. A tip goes back into the
        // queue only once its Show callback runs.
        csComb combo;
        if (!m_TipDicByType[type].TryDequeue(out combo))
        {
            return;
        }
        // The tip keeps the given x and y but is moved to z = 1.75, then turned to face the centre
        // eye.
        combo.transform.position = new Vector3(pos.x, pos.y, 1.75f);
        combo.transform.LookAt(m_CenterEyeT);
        combo.Show(num, () =>
        {
            m_TipDicByType[type].Enqueue(combo);
        });
    }

    public void ExitToMainMenu()
    {
        ClassicGameInfoUIObj.SetActive(false);
        TimeGameInfoUIObj.SetActive(false);
        FreeGameInfoUIObj.SetActive(false);
    }

    public void ShowComboFever(int num)
    {
        // m_CurrentFeverIndex stays -1 until the first call, so nothing is hidden then. After that
        // the previous graphic is hidden and its tween and coroutine are stopped, so a stale
        // animation cannot resize or hide the new one. num must be a valid index into
        // m_ComboFeversT. csScoreManager passes 0 to 9.
        if(m_CurrentFeverIndex >= 0)
        {
            m_ComboFeversT[m_CurrentFeverIndex].gameObject.SetActive(false);
            m_ComboFeversT[m_CurrentFeverIndex].localScale = Vector3.zero;
            if(m_ShowFeverTweener != null)
            {
                m_ShowFeverTweener.Kill();
            }
            if(m_ShowFeverAnim != null)
            {
                StopCoroutine(m_ShowFeverAnim);
            }
        }
        m_CurrentFeverIndex = num;
        m_ShowFeverAnim = StartCoroutine(ShowComboFeverAnim(m_ComboFeversT[m_CurrentFeverIndex]));
    }

    IEnumerator ShowComboFeverAnim(Transform target)
    {
        target.gameObject.SetActive(true);
        // The graphic grows to 1.5 in 0.15 s and stays about 1 s, because the 1.15 s wait includes
        // the grow. It then shrinks for 0.15 s and is deactivated, about 1.3 s in all.
        m_ShowFeverTweener = target.DOScale(1.5f, 0.15f);
        yield return new WaitForSeconds(1.15f);
        m_ShowFeverTweener = target.DOScale(0, 0.15f);
        yield return new WaitForSeconds(0.15f);
        target.gameObject.SetActive(false);
    }

    public void ShowPauseUI(bool ingame)
    {
        m_PauseTips.enabled = true;
        m_PausePanel.Show(ingame);
    }

    public void HidePauseUI()
    {
        m_PauseTips.enabled = false;
        m_PausePanel.Hide();
    }
}
