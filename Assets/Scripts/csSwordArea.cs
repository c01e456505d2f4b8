/*
 * A slot in the sword-selection area. InitState records the slot's sword and shows its lock, or
 * plays the unlock animation when the sword is waiting to be unlocked, and picks which object to
 * display. OnSelect and DeSelect drive a glow on the selection renderers through the _FPOW
 * material property.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class csSwordArea : MonoBehaviour {
    /// <summary>
    /// 索引值
    /// </summary>
    public int m_Index;

    /// <summary>
    /// 所指向的刀
    /// </summary>
    public Sword m_Sword;

    /// <summary>
    /// 没装备的物体
    /// </summary>
    public GameObject m_NonEquipObj;

    /// <summary>
    /// 装备的物体
    /// </summary>
    public GameObject m_EquipObj;

    /// <summary>
    /// 锁
    /// </summary>
    public Animator m_LockObj;

    public MeshRenderer m_SelectDaoBinObj;
    public MeshRenderer m_SelectDaoRenObj;
    /// <summary>
    /// Kept so that DeSelect can stop a glow fade that is still running.
    /// </summary>
    Tweener m_SelectDaoBinTweener, m_SelectDaoRenTweener;

    public MeshRenderer m_DaoBinRenderer;
    public MeshRenderer m_DaoRenRenderer;

    public PSMeshRendererUpdater psMeshRendererUpdater;
    public PSMeshRendererUpdater psMeshRendererUpdater2;
    public GameObject ren;
    /// <summary>
    /// 设置挑战区域状态
    /// </summary>
    public void InitState(Sword sword, bool locked)
    {
        m_Sword = sword;
        // A sword waiting to be unlocked animates its lock and hides it after 2 s, and locked is
        // not used for it. Otherwise the lock's visibility follows locked.
        if (csGameSettings.m_ReadyToUnlockSwordList.Contains(sword))
        {
            StartCoroutine(UnlockAnim());
        }
        else
        {
            m_LockObj.gameObject.SetActive(locked);
        }
        // Exactly one of the two objects is active: the non-equip object for a real sword, and the
        // equip object for Sword.None.
        m_NonEquipObj.SetActive(m_Sword != Sword.None);
        m_EquipObj.SetActive(m_Sword==Sword.None);
    }

    private IEnumerator UnlockAnim()
    {
        m_LockObj.Play("unlock");
        yield return new WaitForSeconds(2f);

        m_LockObj.gameObject.SetActive(false);
    }

    private void Start()
    {
        // Points the particle mesh effects at ren.
        if (psMeshRendererUpdater != null && ren != null) psMeshRendererUpdater.UpdateMeshEffect(ren);
        if (psMeshRendererUpdater2 != null) psMeshRendererUpdater2.UpdateMeshEffect(ren);
    }

    /// <summary>
    /// 被选中
    /// </summary>
    public void OnSelect()
    {
        m_SelectDaoBinObj.gameObject.SetActive(true);
        m_SelectDaoRenObj.gameObject.SetActive(true);
        // Fades the glow up to 0.5 over 0.3 s. DeSelect stops the fade and sets it straight back
        // to 0.22.
        m_SelectDaoBinTweener = m_SelectDaoBinObj.material.DOFloat(0.5f, "_FPOW", 0.3f);
        m_SelectDaoRenTweener = m_SelectDaoRenObj.material.DOFloat(0.5f, "_FPOW", 0.3f);
    }

    /// <summary>
    /// 解除选中
    /// </summary>
    public void DeSelect()
    {
        // The tweens are killed first so a running fade cannot overwrite the 0.22 reset.
        if (m_SelectDaoBinTweener != null) m_SelectDaoBinTweener.Kill();
        if (m_SelectDaoRenTweener != null) m_SelectDaoRenTweener.Kill();
        m_SelectDaoBinObj.material.SetFloat("_FPOW", 0.22f);
        m_SelectDaoRenObj.material.SetFloat("_FPOW", 0.22f);
        m_SelectDaoBinObj.gameObject.SetActive(false);
        m_SelectDaoRenObj.gameObject.SetActive(false);
    }
}
