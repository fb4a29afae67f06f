/*
 * Changes the tree element in response to the Control's tree-related events: autumn colours,
 * growth, falling, blossom, a bird and burning. Private flags record what has already happened, so
 * later events respect it. Once the tree has fallen or burnt, most handlers do nothing, and an
 * autumn tree gets no extra blossom. The combined events call the single-element handlers with a
 * fixed intensity, mostly 3. Sprite swaps go through ChangeSpriteEffect, and burning finishes in a
 * delayed coroutine that marks the tree's node dead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Boom : MonoBehaviour {

    public Sprite HerfstBoom;
    public float alphagain;
    public Sprite BloesemBoom;
    public Sprite GevallenBoom;
    public Sprite AfgebrandeBoom;
    public SpriteRenderer afgebrandeGrond;
    public SpriteRenderer BoomResten;
    public Animator ExtraBloesem;
    public SpriteRenderer Vogel;
    public Node BoomNode;
    public SpriteRenderer[] BangeDierenDieWegrennen;
    public Animator[] fires;
    public int[] fireamounts;
    public Animator RietpolToBurn;
    /// <summary>
    /// Set when fish fell the tree at intensity 2 or 3; it then blocks autumn, growth, burning and
    /// blossom.
    /// </summary>
    private bool Fell;
    /// <summary>
    /// Set as soon as burning starts; it blocks every handler here, including the fish handler,
    /// which does not check Fell.
    /// </summary>
    private bool Burntdown;
    /// <summary>
    /// True once extra blossom or the bird is shown, so burning clears them first.
    /// </summary>
    private bool BlossomORanimals;
    /// <summary>
    /// Set by the autumn change; it stops the extra blossom animation but not the blossom sprite.
    /// </summary>
    private bool Fall;

    private void Start()
    {
        Control.GetSingle().theEvents.OnlyBoom += HandleOnly;
        Control.GetSingle().theEvents.BoomVissen += Boomvissen;
        Control.GetSingle().theEvents.BoomZon += Boomzon;
        Control.GetSingle().theEvents.BoomWolk += Boomwolk;
        Control.GetSingle().theEvents.BoomBloemen += Boombloemen;
        Control.GetSingle().theEvents.BoomZonWolk += Boomzonwolk;
        Control.GetSingle().theEvents.BoomZonBloemen += Boomzonbloemen;
        Control.GetSingle().theEvents.BoomWolkBloemen += Boomwolkbloemen;
        Control.GetSingle().theEvents.BoomVissenWolk += Boomvissenwolk;
        Control.GetSingle().theEvents.BoomVissenBloemen += Boomvissenbloemen;
    }
    //Alle veranderingen die bij het boomelement horen.

    private void HandleOnly(int intensity)
    {
        if (!Fell && !Burntdown)
        {
            Control.GetSingle().AudioManager.PlayOneShot(this.gameObject, Control.GetSingle().AudioManager.HerfstBoom);
            GetComponent<ChangeSpriteEffect>().ChangeSprite(HerfstBoom);
            GetComponent<Animator>().SetBool("herfst", true);
            Fall = true;
        }
    }
    private void Boomvissen(int intensity)
    {
        if (!Burntdown)
        {
            switch (intensity)
            {
                case 1:
                    // Intensity 1 only shows the remains sprite and leaves the tree standing, so
                    // later events still apply.
                    BoomResten.enabled = true;
                    break;
                case 2:
                case 3:
                    GetComponent<ChangeSpriteEffect>().ChangeSprite(GevallenBoom);
                    GetComponent<Animator>().SetBool("herfst", true);
                    Fell = true;
                    break;
            }
        }
    }
    private void Boomzon(int intensity)
    {
        if (!Fell && !Burntdown)
        {
            switch (intensity)
            {
                case 1:
                case 2:
                    // Scaling compounds across calls: two intensity-1 events give 1.25 × 1.25 =
                    // 1.5625 times the original size. Translate moves the tree in its own local
                    // space.
                    transform.localScale = transform.localScale * 1.25f;
                    transform.Translate(new Vector3(-10, 0, 0));
                    //Grow slightly bigger
                    break;
                case 3:
                    transform.localScale = transform.localScale * 1.5f;
                    transform.Translate(new Vector3(-15, 0, 0));
                    //Grow slightly bigger
                    break;
            }
        }
    }
    private void Boomwolk(int intensity)
    {

        if (!Burntdown && !Fell)
        {
            if (BlossomORanimals) { ClearTree(); }
            Control.GetSingle().AudioManager.PlayOneShot(this.gameObject, Control.GetSingle().AudioManager.DodeBoom);
            // The coroutine is started by its name, so renaming ChangeSpriteBurnt breaks this call
            // only at run time. Burntdown is set right away, so events during the 3-second delay
            // are ignored.
            StartCoroutine("ChangeSpriteBurnt", intensity);
            Burntdown = true;
            switch (intensity)
            {
                case 1:
                    //Activate one fire
                    for (int i = 0; i < fireamounts[0]; i++)
                    {
                        fires[i].GetComponent<SpriteRenderer>().enabled = true;
                        fires[i].SetBool("start", true);
                        fires[i].GetComponent<SpriteRenderer>().flipX = Control.RandomBoolean();


                    }
                    break;
                case 2:
                    //Activate two fires.
                    for (int i = 0; i < fireamounts[1]; i++)
                    {
                        fires[i].GetComponent<SpriteRenderer>().enabled = true;
                        fires[i].SetBool("start", true);
                        fires[i].GetComponent<SpriteRenderer>().flipX = Control.RandomBoolean();


                    }
                    break;
                case 3:
                    //Activate three fires.
                    for (int i = 0; i < fires.Length; i++)
                    {
                        fires[i].GetComponent<SpriteRenderer>().enabled = true;
                        fires[i].SetBool("start", true);
                        fires[i].GetComponent<SpriteRenderer>().flipX = Control.RandomBoolean();


                    }
                    break;
            }
            // Only the lit fires start fading.
            foreach (Animator anim in fires)
            {
                anim.GetComponent<FadeOut>().StartFade = anim.GetComponent<SpriteRenderer>().enabled;
            }
        }
    }
    private void Boombloemen(int intensity)
    {
        if (!Fell && !Burntdown)
        {
            Control.GetSingle().AudioManager.PlayOneShot(this.gameObject, Control.GetSingle().AudioManager.BloesemBoom);
            // An autumn tree skips the extra blossom animation but can still become a blossom tree
            // at intensity 2 or 3.
            if (!Fall)
            {
                //Spawn the animation
                ExtraBloesem.SetBool("start", true);
                ExtraBloesem.GetComponent<SpriteRenderer>().enabled = true;
                BlossomORanimals = true;
            }
            if (intensity >= 2)
            {
                //Make the tree blossomtree
                GetComponent<ChangeSpriteEffect>().ChangeSprite(BloesemBoom);
                GetComponent<Animator>().SetBool("bloesem", true);
            }
            if (intensity == 3)
            {
                //Spawn bird
                Vogel.enabled = true;
                Control.GetSingle().AudioManager.PlaySpecht(this.gameObject);
                BlossomORanimals = true;
            }
        }
    }
    private void Boomvissenwolk(int intensity)
    {
        // Shows the tree remains, burns the tree with every fire, then hides the fleeing animals
        // 2.5 seconds later.
        Boomvissen(1);
        Boomwolk(3);
        StartCoroutine("BangeDieren");
    }
    private void Boomvissenbloemen(int intensity)
    {
        Boombloemen(3);
    }
    private void Boomzonwolk(int intensity)
    {
        Boomwolk(3);
    }
    private void Boomzonbloemen(int intensity)
    {
        Boombloemen(3);
    }
    private void Boomwolkbloemen(int intensity)
    {
        Boombloemen(3);
    }



    /// <summary>
    /// Started by name from Boomvissenwolk; the animals stay visible for 2.5 seconds before all are
    /// hidden.
    /// </summary>
    private IEnumerator BangeDieren()
    {
        yield return new WaitForSeconds(2.5f);
        foreach(SpriteRenderer dier in BangeDierenDieWegrennen)
        {
            dier.enabled = false;
        }
    }
    private void ClearTree()
    {
        ExtraBloesem.GetComponent<SpriteRenderer>().enabled = false;
        ExtraBloesem.SetBool("start", false);
        Vogel.enabled = false;
        Control.GetSingle().AudioManager.StopSpecht(this.gameObject);
    }
    /// <summary>
    /// Runs 3 seconds after burning starts. It marks the node dead if one is assigned. Intensity 2
    /// or 3 also burns the reed, and intensity 3 also shows the scorched ground.
    /// </summary>
    private IEnumerator ChangeSpriteBurnt(int intensity)
    {
        yield return new WaitForSeconds(3f);
        if (BoomNode)
        {
            BoomNode.SetDead();
        }
        else
        {
            Debug.Log("geenboomnode");
        }
        if (intensity >= 2)
        {
            RietpolToBurn.SetBool("verbrand", true);
        }
        // The tree's Animator is switched off before the burnt sprite fades in.
        GetComponent<Animator>().enabled = false;
        GetComponent<ChangeSpriteEffect>().ChangeSprite(AfgebrandeBoom);
        if (intensity == 3)
        {
            afgebrandeGrond.enabled = true;
        }
    }
}
