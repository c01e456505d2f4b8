/*
 * Shows the current language's sprite on a UI Image. Awake maps each language to its sprite, and a
 * later duplicate language overrides an earlier one. OnEnable reapplies the choice on every later
 * enable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class csLocalImage : MonoBehaviour 
{
    public List<LocalSpriteRenderer> m_SRDataList = new List<LocalSpriteRenderer>();
    private Image m_Sprite;
    private Dictionary<Language, Sprite> m_SpriteDicByLanguage = new Dictionary<Language, Sprite>();

    void Awake()
    {
        m_Sprite = GetComponent<Image>();
        for (int i = 0; i < m_SRDataList.Count; i++)
        {
            m_SpriteDicByLanguage[m_SRDataList[i].m_Language] = m_SRDataList[i].m_Sprite;
        }
        // The list must include the current language, or this dictionary lookup throws
        // KeyNotFoundException.
        m_Sprite.sprite = m_SpriteDicByLanguage[csLocalizationManager.Instance.m_CurrentLanguage];
    }

    void OnEnable()
    {
        if (m_Sprite != null)
            m_Sprite.sprite = m_SpriteDicByLanguage[csLocalizationManager.Instance.m_CurrentLanguage];
    }
}
