/*
 * Drives one held sword. It tracks the centre point's recent motion to get a velocity, which the
 * collider scripts use for their slice and flick checks, and it turns each slice into game effects
 * such as score, bombs, power-ups and menu clicks. InitState attaches the sword to a hand, and
 * when showing it hands the given colliders a back-reference to this sword only after the blade
 * has faded in. FixedUpdate drags those colliders toward the collider point, Update refreshes the
 * velocity and trail and closes finished combos, and LateUpdate performs the slices that
 * csSwordCollider queued during physics callbacks. Fruit sliced within 0.2 s of each other form a
 * combo scored by ShowCombo, and impaled fruit are released when the game ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NobleMuffins.TurboSlicer;
using NobleMuffins.TurboSlicer.Example;
using DG.Tweening;

public class csSword : MonoBehaviour
{
    /// <summary>
    /// Controller that Shock vibrates; set by InitState.
    /// </summary>
    public OVRInput.Controller m_Controller;
    public Sword m_SwordName;
    /// <summary>
    /// Percent chance, 0 to 100, compared against Random.Range(0, 100f) for the sword's skill: a
    /// melting bomb for Lucky, a freeze for Freeze and a doubled combo for Combo.
    /// </summary>
    public float m_SkillParameter = 0f;
    public SwordInfo m_SwordInfo;

    public Transform m_StartPoint;
    public Transform m_CenterPoint;
    public Transform m_SwordColliderPointT;
    private Vector3 m_ThisFramePointPos;
    private Vector3 m_LastFramePointPos;
    private Quaternion m_LastFramQuaternion;

    /// <summary>
    /// Smoothed velocity from Update: the direction of the last step times the mean step length
    /// scaled by 100. csSwordCollider tests it for slices, flicks use a tenth of it as impulse, and
    /// the sliced-fruit effect receives it.
    /// </summary>
    public Vector3 m_CurVelocity;
    /// <summary>
    /// Rolling window of the last ten centre-point positions, one per Update.
    /// </summary>
    public List<Vector3> positions = new List<Vector3>();
    protected Vector3 m_direction;
    public float magnitude;

    public AudioSource m_ImpactFruitAudio;
    public AudioSource m_ImpactBombAudio;
    public AudioSource m_ImpaleFruitAudio;
    public AudioSource m_SwhooshAudio;
    private bool m_HasPlaySwhooshAudio;

    public MeleeWeaponTrail m_SwordTrail;

    /// <summary>
    /// Speed thresholds that csSwordCollider compares against components of m_CurVelocity.
    /// minSkewerSliceSpeed applies only to a fruit already impaled on this sword, and
    /// minBombSliceSpeed applies to bombs.
    /// </summary>
    public float minEdgeSliceSpeed = 1;
    public float minTopSliceSpeed = 6;
    public float minSideSliceSpeed = 8;
    public float minPokeSpeed = 1;
    public float minBombSliceSpeed = 8;
    public float minSkewerSliceSpeed = 10;

    /// <summary>
    /// Position of the latest sliced fruit, where the combo tip is shown.
    /// </summary>
    private Vector3 m_LastComboFruitPos;
    private int m_ComboCount = 0;

    /// <summary>
    /// csSwordCollider fills this during physics callbacks, and LateUpdate drains it so the mesh
    /// cut runs after the physics step.
    /// </summary>
    public readonly Queue<PendingSlice> pendingSlices = new Queue<PendingSlice>();
    public List<csSwordCollider> m_SwordColliders;

    /// <summary>The length in world space that the sword is from the start/base to its respective collider</summary>
	[HideInInspector] public float m_Length;
    /// <summary>
    /// Three points spanning the cutting plane: their average is the plane position and their cross
    /// product is the cut normal.
    /// </summary>
    public Transform planeDefiner1, planeDefiner2, planeDefiner3;

    /// <summary>
    /// In order of impaling; csSwordCollider appends to it and pushes earlier entries back along
    /// local z.
    /// </summary>
    public List<csObjectsInGame> m_ImpaledFruits = new List<csObjectsInGame>();

    /// <summary>
    /// The non-trigger collider from the last ShowSword; fruit and bombs being sliced are set to
    /// ignore it so the blade does not knock them.
    /// </summary>
    public Collider m_PhysicalCollider;

    public PSMeshRendererUpdater psMeshRendererUpdater;
    public PSMeshRendererUpdater psMeshRendererUpdater2;
    public GameObject ren;

    public Material swordMat;

    public MeshRenderer m_DaoBinRenderer;
    public MeshRenderer m_DaoRenRenderer;

    /// <summary>
    /// Set to 0.2 s by each fruit slice and counted down in Update; when it runs out with slices
    /// counted, the combo is scored and reset.
    /// </summary>
    private float m_ComboTimer = 0;


    void Start()
    {
        // Blade length from start point to collider point; csSwordCollider uses it to place the
        // tip along forward.
        m_Length = Vector3.Distance(m_StartPoint.transform.position, m_SwordColliderPointT.position);
        m_LastFramePointPos = m_StartPoint.localToWorldMatrix.MultiplyPoint3x4(Vector3.forward);
        m_LastFramQuaternion = m_StartPoint.rotation;

        if (psMeshRendererUpdater != null && ren != null) psMeshRendererUpdater.UpdateMeshEffect(ren);
        if (psMeshRendererUpdater2 != null) psMeshRendererUpdater2.UpdateMeshEffect(ren);
    }

    /// <summary>
    /// Centroid of the three plane definers; csSwordCollider takes the fruit-bounds point closest
    /// to it as the slice point.
    /// </summary>
    public Vector3 positionInWorldSpace
    {
        get
        {
            return (planeDefiner1.position + planeDefiner2.position + planeDefiner3.position) / 3;
        }
    }
    /// <summary>
    /// The components expand the cross product (p2 - p1) × (p3 - p1), so the result is
    /// perpendicular to the plane and unnormalized. For example, p1 = (0,0,0), p2 = (1,0,0) and p3
    /// = (0,1,0) give (0,0,1).
    /// </summary>
    public Vector3 normalInWorldSpace
    {
        get
        {
            var p1 = planeDefiner1.position;
            var p2 = planeDefiner2.position;
            var p3 = planeDefiner3.position;

            Vector3 perp = new Vector3();
            perp.x = p1.y * (p2.z - p3.z) + p2.y * (p3.z - p1.z) + p3.y * (p1.z - p2.z);
            perp.y = p1.z * (p2.x - p3.x) + p2.z * (p3.x - p1.x) + p3.z * (p1.x - p2.x);
            perp.z = p1.x * (p2.y - p3.y) + p2.x * (p3.y - p1.y) + p3.x * (p1.y - p2.y);
            return perp;
        }
    }

    /// <summary>
    /// Parents the sword to the hand at zero offset. Showing starts the dissolve at 1 and fades it
    /// in. Hiding unlinks and disables every current collider and swaps in an empty list, so
    /// FixedUpdate moves nothing.
    /// </summary>
    public void InitState(Transform parent, bool show, OVRInput.Controller controller, List<csSwordCollider> colliders)
    {
        m_Controller = controller;

        transform.SetParent(parent);
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;

        if (show)
        {
            m_DaoBinRenderer.material.SetFloat("_DissolveAmount", 1);
            m_DaoRenRenderer.material.SetFloat("_DissolveAmount", 1);
            gameObject.SetActive(true);
            ShowSword(colliders);
        }
        else
        {
            for (int i = 0; i < m_SwordColliders.Count; i++)
            {
                m_SwordColliders[i].m_Sword = null;
                m_SwordColliders[i].m_Collider.enabled = false;
            }
            m_SwordColliders = new List<csSwordCollider>();
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Both materials tween _DissolveAmount to 0 over 1 s. The colliders are enabled and given this
    /// sword only when the blade tween completes, so nothing is sliced during the fade.
    /// </summary>
    private void ShowSword(List<csSwordCollider> colliders)
    {
        m_DaoBinRenderer.material.DOFloat(0, "_DissolveAmount", 1f);
        m_DaoRenRenderer.material.DOFloat(0, "_DissolveAmount", 1f).OnComplete(() =>
        {
            m_SwordColliders = colliders;
            for (int i = 0; i < colliders.Count; i++)
            {
                colliders[i].m_Collider.enabled = true;
                colliders[i].m_Sword = this;
                if (!colliders[i].m_Collider.isTrigger)
                {
                    m_PhysicalCollider = colliders[i].m_Collider;
                }
            }
        });
    }

    private void FixedUpdate()
    {
        if (m_SwordColliders.Count > 0)
        {
            // Collider i follows with ratio 1 - i/count, so the first snaps to the collider point
            // and later ones trail behind; with 4 colliders the ratios are 1, 0.75, 0.5 and 0.25.
            float a = 1f / (m_SwordColliders.Count);
            for (int i = 0; i < m_SwordColliders.Count; i++)
            {
                float ratio = 1 - (i * a);
                m_SwordColliders[i].m_Rigidbody.MoveRotation(Quaternion.Slerp (m_SwordColliders[i].transform.rotation, m_SwordColliderPointT.rotation, ratio));
                m_SwordColliders[i].m_Rigidbody.MovePosition(Vector3.Lerp(m_SwordColliders[i].transform.position, m_SwordColliderPointT.position, ratio));
            }
            
        }
        
    }

	void Update()
    {
        // Calculate average velocity vector for smoothing the flung direction.
        {
            positions.Add(m_CenterPoint.position);

            if (positions.Count > 10)
            {
                positions.RemoveAt(0);
            }

            int numberOfPositions = 0;
            float totalDistance = 0;
            // Sums the distances between consecutive samples, up to nine steps with a full window.
            for (int i = 0; i < positions.Count - 1; i++)
            {
                totalDistance += Vector3.Distance(positions[i + 1], positions[i]);
                numberOfPositions++;
            }

            if (positions.Count >= 2)
            {
                // The direction uses only the latest step, while the magnitude averages over the
                // whole window.
                m_direction = positions[positions.Count - 1] - positions[positions.Count - 2];
                m_direction.Normalize();
            }

            // For example, 0.02 m moved per step gives a magnitude of 2, which is below the trail
            // threshold of 3.
            magnitude = (totalDistance / numberOfPositions) * 100.0f;

            m_CurVelocity = m_direction * magnitude;

            if (magnitude >= 3)
            {
                m_SwordTrail.Emit = true;
            }
            else
            {
                m_SwordTrail.Emit = false;
            }
        }

        // The combo closes once 0.2 s pass with no new fruit slice; ShowCombo then scores the
        // count, and both the count and the timer reset.
        if (m_ComboTimer > 0)
        {
            m_ComboTimer -= Time.deltaTime;
        }
        else
        {
            if (m_ComboCount > 0)
            {
                ShowCombo();
                m_ComboTimer = 0;
                m_ComboCount = 0;
            }
        }
        
    }

    private void LateUpdate()
    {
        // Only targets that are MonoBehaviours are cut, using the plane normal at the queued
        // point. The GameObject is taken before the cut and then passed to HandleSlice for the
        // game effects.
        while (this.pendingSlices.Count > 0)
        {
            var slice = this.pendingSlices.Dequeue();
            var obj = slice.target as MonoBehaviour;
            if (obj != null)
            {
                var go = obj.gameObject;

                slice.target.Slice(slice.point, this.normalInWorldSpace);

                this.HandleSlice(go, slice.point);
            }
        }

        // At game over, each impaled fruit is released.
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
    /// Returns the fruit to free physics: Normal state, no parent, gravity on. Its collider stays a
    /// trigger for 0.5 s before becoming solid again.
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

    /// <summary>
    /// A 0.1 s haptic pulse at half frequency and half amplitude on this sword's controller.
    /// </summary>
    public void Shock()
    {
        StartCoroutine(Vibration(0.5F, 0.5F, m_Controller, 0.1F));
    }

    /// <summary>
    /// Reapplies the vibration each frame until the summed deltaTime reaches time, then sets it to
    /// zero to stop.
    /// </summary>
    IEnumerator Vibration(float frequency, float amplitude, OVRInput.Controller controllerMask, float time)
    {
        var temp = 0f;
        while (temp < time)
        {
            OVRInput.SetControllerVibration(frequency, amplitude, controllerMask);
            temp += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        OVRInput.SetControllerVibration(0f, 0f, controllerMask);
    }

    /// <summary>
    /// While gaming, bombs and fruit are resolved through the object pool; otherwise a sliced menu
    /// object fires its UI click. Every call ends with Shock, whichever branch ran.
    /// </summary>
    public void HandleSlice(GameObject target, Vector3 slicepos)
    {
        if (csGameSettings.m_CurrentGameState == GameState.Gaming)
        {
            if (target.CompareTag("Bomb"))
            {
                bool IsBomb = true;
                // With the Lucky sword and m_SkillParameter 30, a roll in [0, 30) makes the bomb
                // melt instead of exploding.
                if (m_SwordName == Sword.Lucky)
                {
                    float r = Random.Range(0, 100f);
                    if (r < m_SkillParameter)
                    {
                        IsBomb = false;
                    }
                    else
                    {
                        IsBomb = true;
                    }
                }
                var temp = (csBombInGame)Singleton<csObjectPool>.Instance.GetObjectByGO(target);
                if (temp != null)
                {
                    if (IsBomb)
                    {
                        // An exploding bomb ends a classic game, costs 10 points with a deduction
                        // tip in time mode, and plays the explosion in either case.
                        if (Singleton<csGameManager>.Instance.m_SceneManager.m_CurrentScene == SceneType.ClassicModel)
                        {
                            Singleton<csGameManager>.Instance.GameEnd();
                        }
                        else if (Singleton<csGameManager>.Instance.m_SceneManager.m_CurrentScene == SceneType.TimeModel)
                        {
                            Singleton<csGameManager>.Instance.m_UIManager.ShowComb(TipsType.Deduction, 0, temp.transform.position);
                            Singleton<csGameManager>.Instance.m_ScoreManager.ReduceScore(10);
                        }
                        temp.PlayExplosion();
                    }
                    else
                    {
                        temp.PlayMeltEffect();
                    }
                    
                }
            }
            else
            {
                // The Freeze sword can start a freeze on any fruit slice, with m_SkillParameter as
                // the percent chance.
                if (m_SwordName == Sword.Freeze)
                {
                    float r = Random.Range(0, 100f);
                    if (r < m_SkillParameter)
                    {
                        Singleton<csGameManager>.Instance.StartForzen();
                    }
                }
                var temp = (csFruitsInGame)Singleton<csObjectPool>.Instance.GetObjectByGO(target);
                // Fruit created by GuanZi lower that mode's count of such fruit still in play.
                if (temp.m_CreatedByGuanZi)
                {
                    Singleton<csGameManager>.Instance.m_CurrentMode.m_LeftGuanZiFruitInGame--;
                }
                temp.m_RigidBody.useGravity = true;
                temp.PlaySlicedEffect(m_CurVelocity, slicepos, m_StartPoint.eulerAngles);

                // Special fruit types add their effect on top of the normal point: Frozen shows a
                // tip, counts a stat and freezes; DoubleScore starts double score; Party sets the
                // party flag to 1; Blueberry adds 2 to the timer; LianPu jets fruit from its
                // position.
                if (temp.m_Type == ObjectType.Frozen)
                {
                    Singleton<csGameManager>.Instance.m_UIManager.ShowComb(TipsType.Freeze, 0, temp.transform.position);
                    csPlayerData.AddTotalSliceFreeze();
                    Singleton<csGameManager>.Instance.StartForzen();
                }
                else if (temp.m_Type == ObjectType.DoubleScore)
                {
                    Singleton<csGameManager>.Instance.m_UIManager.ShowComb(TipsType.DoubleScore, 0, temp.transform.position);
                    Singleton<csGameManager>.Instance.StartDoubleScore();
                }
                else if (temp.m_Type == ObjectType.Party)
                {
                    Singleton<csGameManager>.Instance.m_UIManager.ShowComb(TipsType.Party, 0, temp.transform.position);
                    csGameSettings.m_InPartyState = 1;
                }
                else if (temp.m_Type == ObjectType.Blueberry)
                {
                    Singleton<csGameManager>.Instance.m_UIManager.ShowComb(TipsType.AddTime, 0, temp.transform.position);
                    Singleton<csGameManager>.Instance.m_Timer.AddTime(2);
                }
                else if (temp.m_Type == ObjectType.LianPu)
                {
                    Singleton<csGameManager>.Instance.m_CurrentMode.JetFruitInGuanZi(temp.transform.position);
                }
                Singleton<csGameManager>.Instance.m_ScoreManager.AddScore(1);

                // Each fruit slice restarts the 0.2 s combo window and adds to the count.
                m_ComboTimer = 0.2f;
                m_ComboCount++;
                m_LastComboFruitPos = target.transform.position;
            }
        }
        else
        {
            // Menu objects are looked up by GameObject; objects not in the dictionary are ignored.
            if (Singleton<csGameManager>.Instance.m_UIManager.m_ObjectsInMenu.ContainsKey(target))
            {
                Singleton<csGameManager>.Instance.m_UIManager.m_ObjectsInMenu[target].DoUIClick();
            }
        }
        Shock();
    }

    /// <summary>
    /// Plays the fruit or bomb impact sound by tag; any other tag stays silent.
    /// </summary>
    public void HanleFick(GameObject target)
    {
        if (target.CompareTag("WholeFruit"))
        {
            m_ImpactFruitAudio.Play();

        }
        else if (target.CompareTag("Bomb"))
        {
            m_ImpactBombAudio.Play();
        }
    }
    
    /// <summary>
    /// Fewer than 3 slices score no bonus, 3 to 5 add the count, and 6 or more add twice the count.
    /// A successful Combo-sword roll doubles the bonus, so 7 slices give 2 * 7 * 2 = 28. The tip
    /// shows the same value, then the combo factor is recalculated.
    /// </summary>
    private void ShowCombo()
    {
        int doublecomboscore = 1;
        if (m_SwordName == Sword.Combo)
        {
            float r = Random.Range(0, 100f);
            if (r < m_SkillParameter)
            {
                doublecomboscore = 2;
            }
            else
            {
                doublecomboscore = 1;
            }
        }

        if (m_ComboCount >= 3 && m_ComboCount < 6)
        {
            Singleton<csGameManager>.Instance.m_ScoreManager.AddScore(m_ComboCount * doublecomboscore);
            Singleton<csGameManager>.Instance.m_UIManager.ShowComb(TipsType.Combo, m_ComboCount * doublecomboscore, m_LastComboFruitPos);
            Singleton<csGameManager>.Instance.m_ScoreManager.CalculateComboFactor();
        }
        else if (m_ComboCount >= 6)
        {
            Singleton<csGameManager>.Instance.m_ScoreManager.AddScore(2 * m_ComboCount * doublecomboscore);
            Singleton<csGameManager>.Instance.m_UIManager.ShowComb(TipsType.Combo, 2 * m_ComboCount * doublecomboscore, m_LastComboFruitPos);
            Singleton<csGameManager>.Instance.m_ScoreManager.CalculateComboFactor();
        }
    }

}
