/*
 * Knocks whole fruit and bombs aside instead of cutting them. Sliced and impaled objects are
 * skipped. Otherwise a contact marks the fruit Flicking and applies a tenth of the sword velocity
 * as an impulse on first contact and again each physics step while touching. The impact sound
 * plays only on first contact, and exit returns a Flicking fruit to Normal.
 */
using UnityEngine;

public class csSwordFlickCollider : MonoBehaviour
{
    public csSword m_Sword;

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.CompareTag("WholeFruit") || other.gameObject.CompareTag("Bomb"))
        {
            csObjectsInGame fruit = Singleton<csObjectPool>.Instance.GetObjectByGO(other.gameObject);
            if (fruit != null)
            {
                if (fruit.m_FruitState == FruitState.Sliced || fruit.m_FruitState == FruitState.Impaled)
                {
                    return;
                }
                fruit.m_FruitState = FruitState.Flicking;
                other.rigidbody.AddForce(m_Sword.m_CurVelocity * 0.1f, ForceMode.Impulse);
                m_Sword.HanleFick(other.gameObject);
            }
        }
    }

    private void OnCollisionStay(Collision other)
    {
        if (other.gameObject.CompareTag("WholeFruit") || other.gameObject.CompareTag("Bomb"))
        {
            csObjectsInGame fruit = Singleton<csObjectPool>.Instance.GetObjectByGO(other.gameObject);
            
            if (fruit != null)
            {
                if (fruit.m_FruitState == FruitState.Sliced || fruit.m_FruitState == FruitState.Impaled)
                {
                    return;
                }
                // Pushes again every physics step while contact lasts, without sound.
                fruit.m_FruitState = FruitState.Flicking;
                other.rigidbody.AddForce(m_Sword.m_CurVelocity * 0.1f, ForceMode.Impulse);
            }
        }
    }

    private void OnCollisionExit(Collision other)
    {
        if (other.gameObject.CompareTag("WholeFruit") || other.gameObject.CompareTag("Bomb"))
        {
            // Only a flicked fruit goes back to Normal; sliced and impaled ones keep their state.
            csObjectsInGame fruit = Singleton<csObjectPool>.Instance.GetObjectByGO(other.gameObject);
            if (fruit != null && fruit.m_FruitState == FruitState.Flicking)
            {
                fruit.m_FruitState = FruitState.Normal;
            }
        }
    }
}
