/*
 * Listens to the OnlyBloem event to set the extra flower animators for intensity 1 (bederf), 2
 * (mixed) or 3 (bloeien), and records whether all three intensities have occurred.
 */
using UnityEngine;

public class BloemTutorial : MonoBehaviour {

	public bool allintensitiesreached;
	private bool seenintens1;
	private bool seenintens2;
	private bool seenintens3;
	public Animator[] ExtraBloemen = new Animator[4];
	
	// Use this for initialization
	void Start () 
	{	
		Control.GetSingle().theEvents.OnlyBloem += HandleOnly;
    }
	
	private void HandleOnly (int intensity)
	{
        if (intensity == 1)
        {
            seenintens1 = true;        
        }

        if (intensity == 2)
        {
            seenintens2 = true;
        }

        if (intensity == 3)
        {
            seenintens3 = true;
        }

        // Once all three have been seen, allintensitiesreached stays true, because nothing here
        // resets it.
        if (seenintens1 && seenintens2 && seenintens3)
        {
            allintensitiesreached = true;
        }


        // Every call first clears the animator flags, so only the latest intensity's state
        // remains.
        foreach (Animator A in ExtraBloemen)
        {
            A.SetBool("bloeien", false);
            A.SetBool("bederf", false);

            if (intensity == 1)
            {
                A.SetBool("bederf", true);
            }

            if (intensity == 3)
            {
                A.SetBool("bloeien", true);
            }

            A.SetBool("paddestoelen", false);
            Debug.Log("false");
        }

       
        // This runs after the clearing loop so its flags survive. ExtraBloemen needs at least four
        // animators: two bloom and two show paddestoelen.
        if (intensity == 2)
        {
            ExtraBloemen[0].SetBool("bloeien", true);
            ExtraBloemen[1].SetBool("bloeien", true);
            ExtraBloemen[2].SetBool("paddestoelen", true);
            ExtraBloemen[3].SetBool("paddestoelen", true);
        }
    }
}
