/*
 * Runs a pooled bomb from launch to removal. Init shows the bomb mesh and lit fuse. A first hard
 * landing while the object is tagged "Bomb" either explodes it or fades the fuse out. Either way
 * the object goes back to the pool, and Reset restores the unlit look. Update pauses the fuse
 * sound while the game is paused. PlayMeltEffect is a second way out, which dissolves the bomb
 * before pooling it.
 */
using UnityEngine;
using DG.Tweening;

public class csBombInGame : csObjectsInGame
{
    public ParticleSystem m_FuseEffect;
    public AudioSource m_FuseAudio;
    public ParticleSystem m_ExplosionEffect;
    public AudioSource m_ExplosionAudio;
    public GameObject m_BombObj;
    public GameObject m_FuseObj;
    public GameObject m_ExplosionObj;

    [Header("MeltBomb")]
    bool m_FromPause;
    public MeshRenderer m_MeltBombRenderer;
    public GameObject m_MeltBombObj;
    public override void Init(Vector3 postion, Quaternion rotation)
    {
        base.Init(postion, rotation);
        m_BombObj.SetActive(true);
        m_FuseObj.SetActive(true);
    }

    public void PlayExplosion()
    {
        m_BombObj.SetActive(false);
        // The explosion is unparented so it keeps playing where it is after the bomb is pooled and
        // deactivated. Reset parents it back under the bomb.
        m_ExplosionObj.transform.parent = null;
        m_ExplosionObj.SetActive(true);
        m_ExplosionEffect.Play();
        m_ExplosionAudio.Play();
        Singleton<csObjectPool>.Instance.ReturnObjectIntoPool(this.gameObject);
    }

    public override void Reset()
    {
        gameObject.tag = "Bomb";
        m_BombObj.SetActive(true);
        m_FuseObj.SetActive(false);

        // Dissolve is reset to 0 so a bomb that melted earlier looks whole when reused.
        m_MeltBombRenderer.material.SetFloat("_DissolveAmount", 0);
        m_MeltBombObj.SetActive(false);

        m_ExplosionObj.transform.SetParent(transform);
        m_ExplosionObj.transform.localPosition = Vector3.zero;
        m_ExplosionObj.transform.localRotation = Quaternion.identity;
        m_ExplosionObj.SetActive(false);

        m_FuseAudio.volume = 0.1f;

        base.Reset();
    }

    private void OnCollisionEnter(Collision other)
    {
        //Ground,Moving and new sliced have ground tag
        if (other.gameObject.CompareTag("Ground") && this.gameObject.CompareTag("Bomb"))
        {
            gameObject.tag = "GroundFruit";
            //quick fall harmful
            if (other.relativeVelocity.magnitude > 7.5f)
            {
                PlayExplosion();
            }
            else
            {
                m_FuseAudio.DOFade(0, 2f).OnComplete(()=>
                {
                    m_FuseObj.SetActive(false);
                });
                Singleton<csObjectPool>.Instance.ReturnObjectIntoPool(this.gameObject, true);
            }
        }
    }

    void Update()
    {
        // m_FromPause marks that this code paused the fuse, so the fuse restarts only after a
        // pause and not after its sound stopped for another reason.
        if(csGameSettings.m_CurrentGameState == GameState.Pause && m_FuseAudio.isPlaying)
        {
            m_FuseAudio.Pause();
            m_FromPause = true;
        }else if(csGameSettings.m_CurrentGameState != GameState.Pause && !m_FuseAudio.isPlaying && m_FromPause)
        {
            m_FuseAudio.Play();
            m_FromPause = false;
        }
    }

    public void PlayMeltEffect()
    {
        m_BombObj.SetActive(false);
        m_MeltBombObj.SetActive(true);

        // Tweens _DissolveAmount from its current value to 0.5 over one second, and pools the bomb
        // only when the tween completes.
        Tweener tweener = m_MeltBombRenderer.material.DOFloat(0.5f, "_DissolveAmount", 1f);
        tweener.OnComplete(() =>
        {
            Singleton<csObjectPool>.Instance.ReturnObjectIntoPool(this.gameObject);
        });
    }
}
