/*
 * Each time it is enabled, fills the Text component with the current language's string for m_ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class csLocalText : MonoBehaviour
{
    public string m_ID;
    private Text m_Text;

    void Awake()
    {
        m_Text = GetComponent<Text>();
    }

    void OnEnable()
    {
        m_Text.text = csLocalizationManager.Instance.GetLocalText(m_ID);
    }
}
