/*
 * Serializable inspector entries pairing a language with a sprite or a GameObject.
 */
using UnityEngine;

[System.Serializable]
public class LocalSpriteRenderer
{
    public Language m_Language;
    public Sprite m_Sprite;
}

[System.Serializable]
public class LocalGameObject
{
    public Language m_Language;
    public GameObject m_GameObject;
}
