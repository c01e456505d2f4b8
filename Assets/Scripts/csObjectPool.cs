/*
 * Pre-creates a fixed number of inactive instances per object type in Awake, kept in a per-type
 * queue and a GameObject lookup. GetObjectByType dequeues, activates and initialises one.
 * ReturnObjectIntoPool waits 0.5 seconds, resets the object and queues it again.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class csObjectPool : Singleton<csObjectPool>
{
    public List<csObject> m_ObjectPrefabs = new List<csObject>(); 
    private Dictionary<ObjectType, Queue<csObjectsInGame>> m_ObjcetsByType = new Dictionary<ObjectType, Queue<csObjectsInGame>>();
    private Dictionary<GameObject, csObjectsInGame> m_ObjectByGO = new Dictionary<GameObject,csObjectsInGame>();

    private void Awake()
    {
        for (int j = 0; j < m_ObjectPrefabs.Count; j++)
        {
            Queue<csObjectsInGame> queue = new Queue<csObjectsInGame>();
            for (int i = 0; i < m_ObjectPrefabs[j].m_MaxSize; i++)
            {
                GameObject go = Instantiate(m_ObjectPrefabs[j].m_Object);
                go.transform.SetParent(transform);
                queue.Enqueue(go.GetComponent<csObjectsInGame>());

                m_ObjectByGO[go] = go.GetComponent<csObjectsInGame>();
                go.SetActive(false);
            }

            m_ObjcetsByType[m_ObjectPrefabs[j].m_Type] = queue;
        }
    }

    public csObjectsInGame GetObjectByType(ObjectType type, Vector3 postion, Quaternion rotation)
    {
        // The pool never grows. Requesting more objects of a type than its m_MaxSize before any
        // come back empties the queue, and Dequeue throws InvalidOperationException.
        csObjectsInGame csogn = m_ObjcetsByType[type].Dequeue();
        csogn.gameObject.SetActive(true);
        csogn.Init(postion, rotation);
        return csogn;
    }

    public csObjectsInGame GetObjectByGO(GameObject go)
    {
        if (m_ObjectByGO.ContainsKey(go))
            return m_ObjectByGO[go];
        else
            return null;
    }

    public void ReturnObjectIntoPool(GameObject go, bool delay = false)
    {
        // With delay false the object is hidden at once, while with delay true it stays active
        // during the 0.5 second wait. Objects this pool didn't create are never queued.
        if (!delay)
        {
            go.SetActive(false);
            if (m_ObjectByGO.ContainsKey(go))
            {
                StartCoroutine(DelayToReset(go));
            }
        }
        else
        {
            if (m_ObjectByGO.ContainsKey(go))
            {
                StartCoroutine(DelayToDestory(go));
            }
        }
    }

    IEnumerator DelayToReset(GameObject go)
    {
        yield return new WaitForSeconds(0.5f);
        m_ObjectByGO[go].Reset();
        // Requeueing uses the pooled component's own m_Type, which must match a type configured in
        // m_ObjectPrefabs.
        m_ObjcetsByType[m_ObjectByGO[go].m_Type].Enqueue(m_ObjectByGO[go]);
    }

    IEnumerator DelayToDestory(GameObject go)
    {
        yield return new WaitForSeconds(0.5f);
        m_ObjectByGO[go].Reset();
        m_ObjcetsByType[m_ObjectByGO[go].m_Type].Enqueue(m_ObjectByGO[go]);
    }
}

[System.Serializable]
public class csObject
{
    public ObjectType m_Type;
    public GameObject m_Object;
    public int m_MaxSize;
}
