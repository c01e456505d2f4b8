/*
 * Declares only fields, with no methods: the three bomb classes carry the same set (scene
 * references for the bomb parts, lights, particle systems and audio sources, then fade values and
 * private counters), while WFX_MouseOrbit holds a target transform, a distance, two speeds,
 * vertical limits and its own x and y. Each class is partial, so these fields belong to the one
 * class that every declaration of the same name forms.
 */
using UnityEngine;

// The fields that the bomb and orbit demo scripts use, each typed by its use.

public partial class Bomb_LongFuse
{
    /// <summary>
    /// Unity serializes public fields, so these references and values are set per instance in the
    /// scene or prefab rather than in code.
    /// </summary>
    public GameObject Bomb;
    public GameObject FuseObject;
    public GameObject FuseCentre;
    public GameObject BombExplode;
    public Light FuseLight;
    public Light ExplodeLight;
    public ParticleSystem ExplodeVideoParticles;
    public ParticleSystem SparkParticles;
    public ParticleSystem SparkTrailsParticles;
    public AudioSource BurningFuseAudio;
    public AudioSource ExplodeAudio;
    public float fuselightintensity;
    public float fadeStart;
    public int fadeEnd;
    public float fadeTime;
    /// <summary>
    /// Private and not serialized, so each starts at zero on a new instance.
    /// </summary>
    private float t;
    private float offset;
    private int fuseLit;
    private int nobomb;
    private int explodeset;
    private int explodehalt;
}

public partial class Bomb_MediumFuse
{
    public GameObject Bomb;
    public GameObject FuseObject;
    public GameObject FuseCentre;
    public GameObject BombExplode;
    public Light FuseLight;
    public Light ExplodeLight;
    public ParticleSystem ExplodeVideoParticles;
    public ParticleSystem SparkParticles;
    public ParticleSystem SparkTrailsParticles;
    public AudioSource BurningFuseAudio;
    public AudioSource ExplodeAudio;
    public float fuselightintensity;
    public float fadeStart;
    public int fadeEnd;
    public float fadeTime;
    private float t;
    private float offset;
    private int fuseLit;
    private int nobomb;
    private int explodeset;
    private int explodehalt;
}

public partial class Bomb_ShortFuse
{
    public GameObject Bomb;
    public GameObject FuseObject;
    public GameObject FuseCentre;
    public GameObject BombExplode;
    public Light FuseLight;
    public Light ExplodeLight;
    public ParticleSystem ExplodeVideoParticles;
    public ParticleSystem SparkParticles;
    public ParticleSystem SparkTrailsParticles;
    public AudioSource BurningFuseAudio;
    public AudioSource ExplodeAudio;
    public float fuselightintensity;
    public float fadeStart;
    public int fadeEnd;
    public float fadeTime;
    private float t;
    private float offset;
    private int fuseLit;
    private int nobomb;
    private int explodeset;
    private int explodehalt;
}

public partial class WFX_MouseOrbit
{
    public Transform target;
    public float distance;
    public float xSpeed;
    public float ySpeed;
    public int yMinLimit;
    public int yMaxLimit;
    /// <summary>
    /// Likewise unserialized; both start at 0.
    /// </summary>
    private float x;
    private float y;
}
