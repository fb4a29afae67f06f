/*
 * Animates the cloud element and the sky behind it in response to the Control's cloud-related
 * events. A cloud on its own grows to a size chosen by intensity and clouds the sky. With a tree
 * it starts lightning, which Update flickers on the cloud sprite and background. With flowers it
 * plays falling petal systems. Luchtstate tracks the sky, so a storm sky is not replaced by the
 * cloudy one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Wolk : MonoBehaviour {

    public enum lucht {normaal, bewolkt, storm}

    public SpriteRenderer Lucht;
    public Sprite Stormlucht;
    public Sprite BewolkteLucht;
    public ParticleSystem[] Bloemblaadjes;
    SpriteRenderer SR;
    Sprite originalsprite;
    public Sprite Donderwolk;
    public Sprite Lightningwolk;
    public SpriteRenderer BackgroundLightning;
    public SpriteRenderer BoomLightning;
    public float BoomLightningstandtime;
    private bool Lightning;
    /// <summary>
    /// interval is the short gap between flicker toggles; biggerinterval counts down to the next
    /// pause and is reset from longinterval.
    /// </summary>
    private float interval;
    public float longinterval;
    public float stilltime;
    float biggerinterval;
    public lucht Luchtstate;

    public float growfraction = 1.01f;
    public float[] growtosize = new float[3];

    private void Start()
    {
        Luchtstate = lucht.normaal;
        Control.GetSingle().theEvents.OnlyWolk += HandleOnly;
        Control.GetSingle().theEvents.WolkVissen += Wolkvissen;
        Control.GetSingle().theEvents.WolkZon += Wolkzon;
        Control.GetSingle().theEvents.BoomWolk += Wolkboom;
        Control.GetSingle().theEvents.WolkBloemen += Wolkbloemen;
        Control.GetSingle().theEvents.BoomZonWolk += Wolkzonboom;
        Control.GetSingle().theEvents.BoomVissenWolk += Wolkvissenboom;
        Control.GetSingle().theEvents.BoomWolkBloemen += Wolkboombloemen;

        SR = GetComponent<SpriteRenderer>();
        originalsprite = SR.sprite;
        biggerinterval = longinterval;
    }
    //Alle veranderingen die bij het wolkelement horen.

    void Update()
    {
        if (Lightning)
        {
            interval -= Time.deltaTime;
            biggerinterval -= Time.deltaTime;
            //This code causes a lightning flash to appear in the number indicated by the intervals which are adjustable.
            if (interval <= 0)
            {
                // Each expired interval toggles between the lightning cloud with a lit background
                // and the original cloud.
                if (SR.sprite == originalsprite)
                {
                    SR.sprite = Lightningwolk;
                    BackgroundLightning.enabled = true;
                }
                else
                {
                    SR.sprite = originalsprite;
                    BackgroundLightning.enabled = false;
                }
                // Flicker toggles come every 0.01 to 0.05 seconds.
                interval = Random.Range(0.01f, 0.05f);
                if (biggerinterval <= 0)
                {
                    // Random.Range with int arguments excludes the upper bound, so it returns -1
                    // or 0. With longinterval 5, the next pause comes 4.5 or 5 seconds later. A
                    // still gap of stilltime to twice stilltime is then added before flickering
                    // resumes.
                    biggerinterval = longinterval + longinterval * 0.1f * Random.Range(-1, 1);
                    interval += Random.Range(stilltime, stilltime * 2f);
                    SR.sprite = originalsprite;
                    BackgroundLightning.flipX = Control.RandomBoolean();
                    BackgroundLightning.enabled = false;
                }
            }


        }
        else
        {
            // While there is no lightning, the original sprite and hidden background are restored
            // every frame.
            SR.sprite = originalsprite;
            BackgroundLightning.enabled = false;
        }
    }

    private void HandleOnly(int intensity)
    {
        StartCoroutine("GrowInSize", growtosize[intensity - 1]);
        // A storm sky keeps its sprite and state; only a normal or cloudy sky becomes cloudy.
        if (Luchtstate != lucht.storm)
        {
            Luchtstate = lucht.bewolkt;
            Lucht.GetComponent<ChangeSpriteEffect>().ChangeSprite(BewolkteLucht);
        }
       
    }

    void Wolkvissen(int intensity)
    {
        switch (intensity)
        {
            case 1:

                break;
            case 2:
            case 3:

                break;
        }
    }
    void Wolkzon(int intensity)
    {

    }
    void Wolkboom(int intensity)
    {
        Lightning = true;
        StartCoroutine("BlikseminslagBoom");
        Control.GetSingle().AudioManager.PlayOneShot(this.gameObject, Control.GetSingle().AudioManager.Donder);

        //Lightning
    }
    void Wolkbloemen(int intensity)
    {
        //Let blossom petals fall.
        for (int i = 0; i < Bloemblaadjes.Length; i++)
        {
            Bloemblaadjes[i].Stop();
        }
        // All petal systems are stopped, then the first intensity of them play. Wolkboombloemen
        // passes 4, so Bloemblaadjes needs at least four entries.
        for (int i = 0; i < intensity; i++)
        {
            Bloemblaadjes[i].Play();
        }
    }
    void Wolkzonboom(int intensity)
    {
        Wolkboom(3);
        Lucht.GetComponent<ChangeSpriteEffect>().ChangeSprite(Stormlucht);
        // Setting storm stops later lone-cloud events from switching the sky back to cloudy.
        Luchtstate = lucht.storm;
    }
    void Wolkvissenboom(int intensity)
    {
        Wolkboom(3);
    }
    void Wolkboombloemen(int intensity)
    {
        Wolkbloemen(4);
    }
    IEnumerator BlikseminslagBoom()
    {
        // Shows the strike at full alpha, holds it for BoomLightningstandtime seconds, then sets
        // FadeOut's StartFade.
        BoomLightning.enabled = true;
        BoomLightning.color = new Color(BoomLightning.color.r, BoomLightning.color.g, BoomLightning.color.b, 1);
        yield return new WaitForSeconds(BoomLightningstandtime);
        BoomLightning.GetComponent<FadeOut>().StartFade = true;
    }
    /// <summary>
    /// Multiplies the scale by growfraction each frame and clamps x and y to newSize. With
    /// growfraction 1.01, growing from 1 to 1.2 takes 19 frames. A target at or below the current x
    /// scale leaves the scale unchanged.
    /// </summary>
    IEnumerator GrowInSize(float newSize)
    {
        if (newSize > transform.localScale.x)
        {
            while (transform.localScale.x < newSize)
            {
                transform.localScale *= growfraction;
                yield return new WaitForEndOfFrame();

                transform.localScale = new Vector3(Mathf.Clamp(transform.localScale.x, 0, newSize), Mathf.Clamp(transform.localScale.y, 0, newSize), transform.localScale.z);
            }
        }
        else
        {
            Debug.Log("Needs some code");
            yield return true;
        }
    }
}
