/*
 * Loads a string table for each Language value at Awake and answers text lookups from the active
 * one. A saved PlayerPrefs "Language" value wins. On first run the value becomes Chinese for any
 * Chinese system language, and English otherwise. ChangeLanguege swaps tables and fires the
 * callback only on an actual change.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;

public class csLocalizationManager : Singleton<csLocalizationManager>
{
    public Language m_CurrentLanguage;
    private Dictionary<Language, Dictionary<string, string>> m_LanguageDic = new Dictionary<Language, Dictionary<string, string>>();
    private Dictionary<string, string> m_CurrentLanguageData = new Dictionary<string, string>();

    void Awake()
    {
        // Casting the loop index to Language assumes the enum values run from 0 without gaps. Each
        // table loads from Resources/Localization/ under that value's name.
        for (int i = 0; i < Enum.GetValues(typeof(Language)).Length; i++)
        {
            m_LanguageDic.Add((Language)i, ReadLocalizationData(((Language)i).ToString()));
        }

        if (!PlayerPrefs.HasKey("Language"))
        {
            if (Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.Chinese
                 || Application.systemLanguage == SystemLanguage.ChineseTraditional)
            {
                PlayerPrefs.SetInt("Language", (int)Language.Chinese);
            }
            else
            {
                PlayerPrefs.SetInt("Language", (int)Language.English);
            }
        }

        m_CurrentLanguage = (Language)PlayerPrefs.GetInt("Language");
        m_CurrentLanguageData = m_LanguageDic[m_CurrentLanguage];
    }

    public string GetLocalText(string id)
    {
        // An id missing from the current table throws KeyNotFoundException.
        return m_CurrentLanguageData[id];
    }

    public void ChangeLanguege(Language type, System.Action callback)
    {
        if (m_CurrentLanguage != type)
        {
            m_CurrentLanguage = type;
            m_CurrentLanguageData = m_LanguageDic[m_CurrentLanguage];
            if (callback != null)
                callback();
        }
    }

    /// <summary>
    /// 读取本地化数据
    /// </summary>
    /// <param name="filename">国际化文本id文件名</param>
    private Dictionary<string, string> ReadLocalizationData(string filename)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        string tFile = "Localization/" + filename;
        string tLine = string.Empty;
        TextAsset tTextAsset = Resources.Load(tFile) as TextAsset;
        // A missing asset is only logged, which leaves that language with an empty table where
        // every lookup throws.
        if (tTextAsset == null)
        {
            Debug.Log("Can't find asset " + filename);
        }
        else
        {
            StringReader tSR = new StringReader(tTextAsset.text);
            while ((tLine = tSR.ReadLine()) != null)
            {
                // Only lines containing the character 0 are parsed. Each is split on ';' into key
                // and text, so "A0;Hi" maps "A0" to "Hi". Extra fields are ignored, and a repeated
                // key makes Add throw.
                if (tLine.Contains("0"))
                {
                    string[] tText = tLine.Split(';');
                    dic.Add(tText[0], tText[1]);
                }
            }
            tSR.Dispose();
        }
        return dic;
    }
}
