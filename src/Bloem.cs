/*
 * Drives the flower element's visuals. Start subscribes to the Control's flower-related events,
 * and the handlers switch on sprites and set animator parameters. Each handler receives an
 * intensity from 1 to 3. The flower-cloud-tree event reuses the sun-tree handler to show all
 * flowers.
 */
using UnityEngine;

public class Bloem : MonoBehaviour {
    public SpriteRenderer[] LandBloemen;
    public Animator Bloemen;
    public Animator[] Rietpollen;
    public float[] waaisnelheid = new float[3];
    public SpriteRenderer Vlinder;

	// Use this for initialization
	void Start () {
        Control.GetSingle().theEvents.OnlyBloem += HandleOnly;
        Control.GetSingle().theEvents.WolkBloemen += Bloemenwolk;
        Control.GetSingle().theEvents.BoomWolkBloemen += Bloemenwolkboom;
        Control.GetSingle().theEvents.BoomZonBloemen += Bloemenzonboom;
        Control.GetSingle().theEvents.BoomWolk += Burn;
        Control.GetSingle().theEvents.BoomZonWolk += Burn;

    }

    private void Burn(int intensity)
    {
    }
    private void HandleOnly(int intensity)
    {
        //Make the flower appear.
        for (int i = 0; i < intensity; i++)
        {
            // Enables the first intensity flowers, so LandBloemen needs at least three entries for
            // intensity 3.
            LandBloemen[i].enabled = true;
        }
        //Make flower Blossom
        Bloemen.SetBool("bloeien", true);
        if(intensity == 3)
        {
            //Spawn vlinder.
            Vlinder.enabled = true;
        }
    }
    private void Bloemenwolk(int intensity)
    {
        foreach(Animator rietpol in Rietpollen)
        {
            rietpol.SetBool("waaiend", true);
            // waaisnelheid is indexed by intensity minus one: intensity 1 reads entry 0 and
            // intensity 3 reads entry 2.
            rietpol.SetFloat("speed", waaisnelheid[intensity - 1]);
        }
    }
    private void Bloemenzonboom(int intensity)
    {
        //Spawn all flowers
        foreach (SpriteRenderer bloem in LandBloemen)
        {
            bloem.enabled = true;
        }
    }
    private void Bloemenwolkboom(int intensity)
    {
        Bloemenzonboom(3);
    }
}
