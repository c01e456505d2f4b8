/*
 * Menu bomb that hides its body and fuse once picked, then frees and shows its explosion and hands
 * off to the shared menu click, which starts a scene. Enabling it restores the intact bomb.
 */
using UnityEngine;

public class csBombInMenu : csObjectsInMenu
{
    public GameObject m_BombObj;
    public GameObject m_FuseObj;
    public GameObject m_ExplosionObj;
    public Collider m_Collider;

    protected override void InitRef()
    {
        base.InitRef();
    }

    void OnEnable()
    {
        Reset();
    }

    public override void Reset()
    {
        m_Collider.enabled = true;
        m_BombObj.SetActive(true);
        m_ExplosionObj.SetActive(false);
        m_FuseObj.SetActive(false);
        base.Reset();
    }

    public override void DoUIClick()
    {
        // The shared selection flag lets only the first menu object picked start a scene; Reset
        // clears it again.
        if (Singleton<csGameManager>.Instance.m_UIManager.isSelected)
        {
            return;
        }
        Singleton<csGameManager>.Instance.m_UIManager.isSelected = true;
        PlayExplosionEffect();
        base.DoUIClick();
    }

    void PlayExplosionEffect()
    {
        m_Collider.enabled = false;
        m_BombObj.SetActive(false);
        m_FuseObj.SetActive(false);
        m_ExplosionObj.transform.parent = null;
        m_ExplosionObj.SetActive(true);
    }
}
