/*
 * Runs one bomb prop through a cycle of lighting the fuse, burning, exploding and resetting,
 * driven by two input buttons. On Fire1, Update starts the Fuse coroutine, which scrolls the fuse
 * texture and sets explodeset when it finishes. Update then calls Explosion on a later frame,
 * which swaps the bomb for its explosion objects and starts FadeLight. Fire2 restores the
 * unexploded state at any time. Integer fields act as flags shared between Update and the
 * coroutines.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;

[Serializable]
public partial class Bomb_LongFuse : MonoBehaviour
{
    public Bomb_LongFuse()
    {
        fuselightintensity = 0.4f;
        fadeStart = 1.5f;
        fadeTime = 1f;
    }

    public virtual void Start()
    {
        ExplodeLight.intensity = 0;
    }

    public virtual void Update()
    {
        // fuseLit is set by Fuse and cleared only by Fire2, so the fuse can be lit once per reset.
        if (Input.GetButtonDown("Fire1") && nobomb != 1 && fuseLit != 1)
        {
            offset = 0;
            StartCoroutine(Fuse());
            BurningFuseAudio.Play();
            FuseCentre.SetActive(true);
            explodehalt = 0;
            explodeset = 0;
        }

        if (Input.GetButtonDown("Fire2"))
        {
            // Setting explodehalt and pushing offset to 0.5, past the 0.43 limit, makes a running
            // Fuse leave its loop on its next step without setting explodeset.
            explodehalt = 1;
            explodeset = 0;
            offset = 0.5f;
            Bomb.SetActive(true);
            FuseObject.SetActive(true);
            FuseCentre.SetActive(false);
            BombExplode.SetActive(false);
            fuselightintensity = 0;
            FuseObject.GetComponent<Renderer>().material.SetTextureOffset(
                "_MainTex",
                new Vector2(0, 0)
            );
            ExplodeVideoParticles.Clear();
            SparkParticles.Clear();
            SparkTrailsParticles.Clear();
            BurningFuseAudio.Stop();
            ExplodeLight.intensity = 0;
            nobomb = 0;
            fuseLit = 0;
        }

        fuselightintensity = UnityEngine.Random.Range(0.2f, 0.4f);
        FuseLight.intensity = fuselightintensity;
        if (explodeset == 1)
            Explosion();
    }

    public virtual IEnumerator Fuse()
    {
        while (offset < 0.43f)
        {
            // At 0.055 per second the offset goes from 0 to 0.43 in about 7.8 seconds.
            offset += Time.deltaTime * 0.055f;
            FuseObject.GetComponent<Renderer>().material.SetTextureOffset(
                "_MainTex",
                new Vector2(offset, 0)
            );
            fuseLit = 1;
            yield return null;
        }

        if (explodehalt != 1)
            explodeset = 1;
        offset = 0;
    }

    public virtual void Explosion()
    {
        FuseCentre.SetActive(false);
        Bomb.SetActive(false);
        BombExplode.SetActive(true);
        // Clearing the flag here means Update calls Explosion only once per burn.
        explodeset = 0;
        ExplodeVideoParticles.Play();
        SparkParticles.Play();
        SparkTrailsParticles.Play();
        ExplodeAudio.Play();
        StartCoroutine(FadeLight());
    }

    public virtual IEnumerator FadeLight()
    {
        while (t < fadeTime)
        {
            t += Time.deltaTime;
            // Mathf.Lerp clamps its fraction, so the light starts near fadeStart (1.5) and ends
            // exactly at fadeEnd, even if t overshoots fadeTime.
            ExplodeLight.intensity = Mathf.Lerp(
                fadeStart,
                fadeEnd,
                t / fadeTime
            );
            yield return null;
        }

        // Resetting the shared t lets the next explosion fade from fadeStart again.
        t = 0;
    }

    public virtual void Main()
    {
    }
}
