/*
 * Each time this object is enabled, it activates the listed GameObjects whose language matches the
 * current one and deactivates the others. A language change therefore shows on the next enable.
 */
using UnityEngine;
using System.Collections.Generic;

public class csLocalGameObject : MonoBehaviour
{
    public List<LocalGameObject> m_SRDataList = new List<LocalGameObject>();

    void OnEnable()
    {
        for (int i = 0; i < m_SRDataList.Count; i++)
        {
            if (m_SRDataList[i].m_Language == csLocalizationManager.Instance.m_CurrentLanguage)
            {
                m_SRDataList[i].m_GameObject.SetActive(true);
            }
            else
            {
                m_SRDataList[i].m_GameObject.SetActive(false);
            }
        }
    }
}
