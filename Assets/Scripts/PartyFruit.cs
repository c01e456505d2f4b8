/*
 * Plain data pairing an index with an ObjectType, both set through the constructor.
 */
using UnityEngine;

internal class PartyFruit
{
    public int m_Index;
    public ObjectType m_Type;

    public PartyFruit(int index, ObjectType type)
    {
        m_Index = index;
        m_Type = type;
    }
}
