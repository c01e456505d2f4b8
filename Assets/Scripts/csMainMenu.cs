/*
 * Shows and hides the three mode-selection objects. Show activates them and scales each to 1.6
 * over 0.25 seconds, enabling each collider only when its tween completes so a target cannot be
 * hit while growing. The time-mode tween also unlocks the sword. Hide snaps all three to 0.01
 * scale, disables their colliders and deactivates them, so the next Show grows them from nearly
 * zero.
 */
using DG.Tweening;
using UnityEngine;

public class csMainMenu : MonoBehaviour
{
    public Transform m_ClassicMenuT;
    public Transform m_FreeMenuT;
    public Transform m_TimeMenuT;
    public Collider m_ClassicMenuCollider;
    public Collider m_FreeMenuCollider;
    public Collider m_TimeMenuCollider;

    public void Show()
    {
        m_ClassicMenuT.gameObject.SetActive(true);
        m_FreeMenuT.gameObject.SetActive(true);
        m_TimeMenuT.gameObject.SetActive(true);

        m_ClassicMenuT.DOScale(1.6f, 0.25f).OnComplete(delegate
        {
            m_ClassicMenuCollider.enabled = true;
        });
        m_FreeMenuT.DOScale(1.6f, 0.25f).OnComplete(delegate
        {
            m_FreeMenuCollider.enabled = true;
        });
        m_TimeMenuT.DOScale(1.6f, 0.25f).OnComplete(delegate
        {
            Singleton<csGameManager>.Instance.m_SwordManager.UnlockSword();
            m_TimeMenuCollider.enabled = true;
        });
    }

    public void Hide()
    {
        m_ClassicMenuT.localScale =  Vector3.one * 0.01f;
        m_FreeMenuT.localScale = Vector3.one * 0.01f;
        m_TimeMenuT.localScale = Vector3.one * 0.01f;

        m_ClassicMenuCollider.enabled = false;
        m_FreeMenuCollider.enabled = false;
        m_TimeMenuCollider.enabled = false;

        m_ClassicMenuT.gameObject.SetActive(false);
        m_FreeMenuT.gameObject.SetActive(false);
        m_TimeMenuT.gameObject.SetActive(false);
    }
}
