/*
 * Fades a SpriteRenderer to transparent once StartFade is set, or a UI Image when there is no
 * SpriteRenderer. It shows the graphic, waits delayseconds, then lowers alpha by a fixed step each
 * frame. When alpha reaches 0 it hides the graphic and clears StartFade.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeOut : MonoBehaviour {


    public float flatalphaloss = 0.03f;
    public bool StartFade;
    public float delayseconds;
    private float delayleft;
    private bool OnUI;
    Color c;

	// Use this for initialization
	void Start ()
	{
	    // delayleft is set only here, so a fade started again later begins without a delay.
	    delayleft = delayseconds;
		if (!GetComponent<SpriteRenderer>())
		{
		    OnUI = true;
        }

	}
	
	// Update is called once per frame
	void Update ()
	{
	    if (StartFade)
	    {
	        if (!OnUI)
	        {
	            GetComponent<SpriteRenderer>().enabled = true;;
	            if (delayleft <= 0)
	            {
	                c = GetComponent<SpriteRenderer>().color;
	                // The step is per frame, not per second. With 0.03, an opaque graphic takes 34
	                // frames to vanish.
	                float alpha = Mathf.Clamp(c.a - flatalphaloss, 0, 1);
	                // A FadeIn on the same object has its fractional gain zeroed and its flat gain
	                // subtracted too. Because the clamp comes first, alpha can go below 0.
	                if (GetComponent<FadeIn>())
	                {
	                    GetComponent<FadeIn>().fractionalphagain = 0;
	                    alpha -= GetComponent<FadeIn>().flatalphagain;
	                }
	                GetComponent<SpriteRenderer>().color = new Color(c.r, c.g, c.b, alpha);
	                if (alpha <= 0)
	                {
	                    StartFade = false;
	                    GetComponent<SpriteRenderer>().enabled = false;
	                }
	            }
	            else
	            {
	                delayleft -= Time.deltaTime;
	            }
	        }
	        else
	        {
	            GetComponent<Image>().enabled = true;

	            if (delayleft <= 0)
	            {
	                c = GetComponent<Image>().color;
	                float alpha = Mathf.Clamp(c.a - flatalphaloss, 0, 1);
	                if (GetComponent<FadeIn>())
	                {
	                    GetComponent<FadeIn>().fractionalphagain = 0;
	                    alpha -= GetComponent<FadeIn>().flatalphagain;
	                }
	                GetComponent<Image>().color = new Color(c.r, c.g, c.b, alpha);
	                if (alpha <= 0)
	                {
	                    StartFade = false;
	                    GetComponent<Image>().enabled = false;
	                }
	            }
	            else
	            {
	                delayleft -= Time.deltaTime;
	            }

	        }
	    }
	}
}
