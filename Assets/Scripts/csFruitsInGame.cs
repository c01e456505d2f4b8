/*
 * Runs a pooled fruit from launch, through slicing, to landing. InitRef caches optional child
 * audio sources by name. Init and Reset add and remove the Sliced handler as a pair, so a reused
 * fruit never gets the handler twice. When the fruit is sliced, each part is pushed away from the
 * parts' common centre. Each part becomes a trigger until it touches the ground. A whole fruit
 * that lands during play costs a life in ClassicModel. A fruit with m_CreatedByGuanZi set lowers
 * that counter instead. Frozen, DoubleScore, Party and Blueberry fruits carry a special effect and
 * a launch sound that is paused along with the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NobleMuffins.TurboSlicer;
using System;

public class csFruitsInGame : csObjectsInGame
{
    Sliceable m_Sliceable;
    AudioSource m_SlicedAudio, m_GroundedAudio, m_SpecialFruitLaunchAudio;

    public float burstForce = 0.35f;

    public GameObject m_JuiceEffectObj;
    public GameObject m_SpecialFruitEffct;
    public GameObject m_SpecialOutline;

    float m_TempVolume;
    bool m_FromPause;

    public override void InitRef()
    {
        base.InitRef();
        m_FruitState = FruitState.Normal;
        m_ImpaledSword = null;

        m_Sliceable = GetComponent<Sliceable>();
        // Each child audio source is looked up only if the named child exists, so fruits without
        // that sound keep a null reference.
        if(TransformExtension.FindChildByName(this.transform, "SlicedAudio") != null)
        {
            m_SlicedAudio = TransformExtension.GetChildComponent<AudioSource>(this.transform, "SlicedAudio");
        }
        if(TransformExtension.FindChildByName(this.transform, "GroundedAudio") != null)
        {
            m_GroundedAudio = TransformExtension.GetChildComponent<AudioSource>(this.transform, "GroundedAudio");
        }
        if(TransformExtension.FindChildByName(this.transform, "LaunchAudio") != null)
        {
            m_SpecialFruitLaunchAudio = TransformExtension.GetChildComponent<AudioSource>(this.transform, "LaunchAudio");
        }
        if(m_Type == ObjectType.Frozen || m_Type == ObjectType.DoubleScore ||
            m_Type == ObjectType.Party || m_Type == ObjectType.Blueberry)
        {
            m_SpecialFruitEffct.SetActive(false);
        }

        // An object whose tag is already PartsFruit when it wakes is removed 0.5 s later and never
        // joins the pool.
        if (gameObject.CompareTag("PartsFruit"))
            StartCoroutine(DestoryFruit());
    }

    public override void Init(Vector3 postion, Quaternion rotation)
    {
        base.Init(postion, rotation);
        // This must be paired with the removal in Reset. Because += adds duplicates, skipping
        // Reset before the next Init would run SliceableSliced twice per slice.
        m_Sliceable.Sliced += SliceableSliced;
        if(m_Type == ObjectType.Frozen || m_Type == ObjectType.DoubleScore ||
            m_Type == ObjectType.Party || m_Type == ObjectType.Blueberry)
        {
            //special effect 
            m_SpecialFruitEffct.SetActive(true);
            m_SpecialFruitLaunchAudio.Play();
        }
    }


    public void PlaySlicedEffect(Vector3 dir, Vector3 postion, Vector3 eulerAngles)
    {
        // The push is dir scaled by 0.01 as an instant velocity change, so a dir of length 300
        // adds 3 m/s.
        if ((dir * 0.01f).magnitude != float.PositiveInfinity)
        {
            m_RigidBody.AddForce(dir * 0.01f, ForceMode.VelocityChange);
        }

        transform.SetParent(Singleton<csObjectPool>.Instance.transform);
        // The juice effect and slice sound are detached so they stay at the cut point while the
        // fruit moves on. Reset reattaches them to the fruit.
        m_JuiceEffectObj.transform.parent = null;
        m_JuiceEffectObj.transform.position = postion;
        m_JuiceEffectObj.transform.eulerAngles = eulerAngles;
        m_JuiceEffectObj.SetActive(true);
        m_SlicedAudio.transform.parent = null;
        m_SlicedAudio.Play();
    }

    public override void Reset()
    {
        m_FruitState = FruitState.Normal;
        m_ImpaledSword = null;
        gameObject.tag = "WholeFruit";

        m_SlicedAudio.transform.SetParent(transform);
        m_SlicedAudio.transform.localPosition = Vector3.zero;
        m_SlicedAudio.transform.localRotation = Quaternion.identity;

        m_JuiceEffectObj.transform.SetParent(transform);
        m_JuiceEffectObj.transform.localPosition = Vector3.zero;
        m_JuiceEffectObj.transform.localRotation = Quaternion.identity;
        m_JuiceEffectObj.SetActive(false);

        m_Sliceable.Sliced -= SliceableSliced;

        if (m_Type == ObjectType.Frozen || m_Type == ObjectType.DoubleScore ||
                m_Type == ObjectType.Party || m_Type == ObjectType.Blueberry)
        {
            m_SpecialFruitEffct.SetActive(false);
        }

        base.Reset();
    }

    void SliceableSliced(object sender, SliceEventArgs e)
    {
        // Each part's collider bounds centre is recorded, and their average becomes the origin
        // that parts are pushed away from. For centres at (0,0,0) and (0,0.2,0), the origin is
        // (0,0.1,0). The parts then get (0,-0.35,0) and (0,0.35,0) with the default burstForce.
        // With no parts, both loops are skipped.
        Vector3[] directions = new Vector3[e.Parts.Length];
        for (int i = 0; i < e.Parts.Length; i++)
        {
            directions[i] = e.Parts[i].GetComponent<Collider>().bounds.center;
        }

        var origin = Vector3.zero;
        for (int i = 0; i < directions.Length; i++)
        {
            origin += directions[i];
        }
        origin /= directions.Length;

        for (int i = 0; i < e.Parts.Length; i++)
        {
            GameObject obj = e.Parts[i];

            Rigidbody rigidbody = obj.GetComponent<Rigidbody>();

            // Earlier motion is cleared so every part leaves with only its burst velocity.
            rigidbody.velocity = Vector3.zero;
            rigidbody.angularVelocity = Vector3.zero;

            if (rigidbody != null)
            {
                Vector3 dir = (directions[i] - origin);
                dir.Normalize();
                dir *= burstForce;
                rigidbody.AddForce(dir, ForceMode.VelocityChange);
            }

            obj.tag = "PartsFruit";
            obj.transform.parent = null;
            csFruitsInGame fruit = obj.GetComponent<csFruitsInGame>();
            // Parts are triggers so they pass through other colliders. OnTriggerEnter turns them
            // solid again once they reach the ground.
            fruit.m_Collider.isTrigger = true;
            if (m_Type == ObjectType.Frozen || m_Type == ObjectType.DoubleScore ||
                m_Type == ObjectType.Party || m_Type == ObjectType.Blueberry)
            {
                fruit.m_SpecialOutline.SetActive(false);
                fruit.m_SpecialFruitEffct.SetActive(false);
            }
            // Parts ignore the physical collider of each equipped sword, so a blade does not knock
            // freshly cut pieces around.
            if(Singleton<csGameManager>.Instance.m_SwordManager.m_LeftHandSword != null)
            {
                Physics.IgnoreCollision(obj.GetComponent<Collider>(),
                    Singleton<csGameManager>.Instance.m_SwordManager.m_LeftHandSword.m_PhysicalCollider, true);
            }
            if(Singleton<csGameManager>.Instance.m_SwordManager.m_RightHandSword != null)
            {
                Physics.IgnoreCollision(obj.GetComponent<Collider>(),
                    Singleton<csGameManager>.Instance.m_SwordManager.m_RightHandSword.m_PhysicalCollider, true);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // This is the only path from PartsFruit to GroundFruit. It also makes the part solid so it
        // can rest on the ground.
        if (other.CompareTag("Ground") && this.gameObject.CompareTag("PartsFruit"))
        {
            gameObject.tag = "GroundFruit";
            m_Collider.isTrigger = false;
        }
    }

    IEnumerator DestoryFruit()
    {
        yield return new WaitForSeconds(.5f);
        Destroy(gameObject);
    }

    private void OnCollisionEnter(Collision other)
    {
        //Ground,Moving and new sliced have ground tag
        if (other.gameObject.CompareTag("Ground") && !this.gameObject.CompareTag("GroundFruit"))
        {
            // Only whole fruit landing while the state is Gaming counts as a miss, so landings
            // during a pause or after game over cost nothing.
            if (this.gameObject.CompareTag("WholeFruit") && csGameSettings.m_CurrentGameState == GameState.Gaming)
            {
                if (Singleton<csGameManager>.Instance.m_SceneManager.m_CurrentScene == SceneType.ClassicModel)
                {
                    m_GroundedAudio.Play();
                    // The HP shown is 3 minus the landings. After the third landing the count is
                    // 3, the shown HP is 0, and the game ends.
                    csGameSettings.m_LandingNumInClassic++;
                    Singleton<csGameManager>.Instance.m_UIManager.m_ClassicInfoUI.UpdateHP(
                        3 - csGameSettings.m_LandingNumInClassic);
                    if(csGameSettings.m_LandingNumInClassic >= 3)
                    {
                        //Game Lose
                        csGameSettings.m_CurrentGameState = GameState.GameOver;
                        Singleton<csGameManager>.Instance.GameEnd();
                    }
                }
                else if(m_CreatedByGuanZi)
                {
                    Singleton<csGameManager>.Instance.m_CurrentMode.m_LeftGuanZiFruitInGame--;
                }
            }

            if (m_Type == ObjectType.Frozen || m_Type == ObjectType.DoubleScore ||
                m_Type == ObjectType.Party || m_Type == ObjectType.Blueberry || m_Type == ObjectType.LianPu)
            {
                m_SpecialFruitEffct.SetActive(false);
            }
            // Every first ground contact returns the fruit to the pool. The GroundFruit tag keeps
            // any further contact from being counted again.
            Singleton<csObjectPool>.Instance.ReturnObjectIntoPool(this.gameObject, true);
            gameObject.tag = "GroundFruit";
        }
    }

    private void Update()
    {
        if(m_Type == ObjectType.Frozen || m_Type == ObjectType.DoubleScore ||
            m_Type == ObjectType.Party || m_Type == ObjectType.Blueberry)
        {
            // m_FromPause records that this code paused the launch sound, so the sound is resumed
            // only after a pause and not after it finished playing.
            if (csGameSettings.m_CurrentGameState == GameState.Pause && m_SpecialFruitLaunchAudio.isPlaying)
            {
                m_SpecialFruitLaunchAudio.Pause();
                m_FromPause = true;
            }
            else if (csGameSettings.m_CurrentGameState != GameState.Pause && !m_SpecialFruitLaunchAudio.isPlaying && m_FromPause)
            {
                m_SpecialFruitLaunchAudio.Play();
                m_FromPause = false;
            }
        }
    }
}
