/*
 * Skewers fruit that enter this trigger, tracked in its own list separate from
 * csSword.m_ImpaledFruits. A Normal whole or party fruit is reparented to this collider's parent
 * at local z 0.9, made a weightless trigger, and stacked so earlier fruit move back along the
 * blade. The oldest fruit is released once pushed below z 0.2, and every fruit is released at game
 * over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class csSwordImpaleCollider : MonoBehaviour {
    public csSword m_Sword;

    private List<csObjectsInGame> m_ImpaledFruits = new List<csObjectsInGame>();

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("WholeFruit") || other.CompareTag("PartyFruit"))
        {
            csObjectsInGame fruit = Singleton<csObjectPool>.Instance.GetObjectByGO(other.gameObject);
            if (fruit != null)
            {
                // Only Normal fruit are taken; flicking, sliced or already impaled ones are
                // skipped.
                if (fruit.m_FruitState != FruitState.Normal)
                {
                    return;
                }
                fruit.m_FruitState = FruitState.Impaled;
                fruit.m_ImpaledSword = m_Sword;
                other.transform.SetParent(transform.parent);
                other.transform.localPosition = new Vector3(other.transform.localPosition.x, other.transform.localPosition.y, 0.9f);
                other.isTrigger = true;
                fruit.m_RigidBody.useGravity = false;
                fruit.m_RigidBody.velocity = Vector3.zero;
                fruit.m_RigidBody.angularVelocity = Vector3.zero;
                m_ImpaledFruits.Add(fruit);
                // Pushes cascade down the list: fruit at 0.75 and 0.9 plus a new one at 0.9 end at
                // 0.6, 0.75 and 0.9.
                for (int i = m_ImpaledFruits.Count - 1; i > 0; i--)
                {
                    if (m_ImpaledFruits[i].transform.localPosition.z - m_ImpaledFruits[i - 1].transform.localPosition.z <= 0.14f)
                    {
                        m_ImpaledFruits[i - 1].transform.localPosition -= Vector3.forward * 0.15f;
                    }
                }
                //检测所有刺中的水果，判定与剑尖距离
                if (m_ImpaledFruits[0].transform.localPosition.z < 0.2f)
                {
                    StartCoroutine(SetFruitNonimpaled(m_ImpaledFruits[0]));
                }
            }
        }
    }

    private void Update()
    {
        // At game over, each tracked fruit is released.
        if (csGameSettings.m_CurrentGameState == GameState.GameOver)
        {
            if (m_ImpaledFruits.Count > 0)
            {
                for (int i = 0; i < m_ImpaledFruits.Count; i++)
                {
                    StartCoroutine(SetFruitNonimpaled(m_ImpaledFruits[i]));
                }
            }

        }
    }

    /// <summary>
    /// Same release as csSword.SetFruitNonimpaled, but for this collider's own list.
    /// </summary>
    public IEnumerator SetFruitNonimpaled(csObjectsInGame fruit)
    {
        fruit.m_FruitState = FruitState.Normal;
        fruit.m_ImpaledSword = null;
        m_ImpaledFruits.Remove(fruit);
        fruit.transform.parent = null;
        fruit.m_RigidBody.useGravity = true;
        yield return new WaitForSeconds(0.5f);
        fruit.m_Collider.isTrigger = false;
    }
}
