/*
 * Serializable pairing of a time value with an ObjectType, editable in the inspector.
 */
using UnityEngine;
using System;

[Serializable]
public class LionFruit
{
    public float m_Time;
    public ObjectType m_Type;
}
