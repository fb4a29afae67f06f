/*
 * Fades a sprite or UI image in from transparent once its delay has passed.
 */
using UnityEngine;
using UnityEngine.UI;
public class FadeIn : MonoBehaviour {

    public float delayseconds;
    private float delayleft;
    
    private bool OnUI;
    private Color c;

    public float flatalphagain = 0.03f;
    public float fractionalphagain = 1;
	// Use this for initialization
	void Start () {
		// Remembers the colour and sets alpha to 0. A SpriteRenderer is used if present; otherwise
		// the object must have an Image.
		if(GetComponent<SpriteRenderer>())
        {
            c = GetComponent<SpriteRenderer>().color;
            GetComponent<SpriteRenderer>().color = new Color(c.r, c.g, c.b, 0);
        }
        else
        {
            OnUI = true;
            c = GetComponent<Image>().color;
            GetComponent<Image>().color = new Color(c.r, c.g, c.b, 0);
        }
        delayleft = delayseconds;
	}
	
	// Update is called once per frame
	void Update () {
        //Basically changes the alpha of the element to make it appear to fade in.
        if (!OnUI)
        {
            // The delay counts down only while the renderer is enabled, so a hidden element still
            // waits its full delay after being shown.
            if(GetComponent<SpriteRenderer>().enabled)
            {
                if (delayleft <= 0)
                {
                    c = GetComponent<SpriteRenderer>().color;
                    // Each frame alpha becomes (alpha + flatalphagain) × fractionalphagain. With
                    // the defaults 0.03 and 1, alpha rises by 0.03 per frame and reaches 1 after
                    // about 34 frames. With 0.03 and 0.9, alpha settles near 0.27.
                    GetComponent<SpriteRenderer>().color = new Color(c.r, c.g, c.b, ( GetComponent<SpriteRenderer>().color.a + flatalphagain) * fractionalphagain);
                }
                else
                {
                    delayleft -= Time.deltaTime;
                }
            }
        }
        else
        {
            if(GetComponent<Image>().enabled)
            {
                if (delayleft <= 0)
                {
                    c = GetComponent<Image>().color;
                    GetComponent<Image>().color = new Color(c.r, c.g, c.b, (GetComponent<Image>().color.a + flatalphagain) * fractionalphagain);
                }
                else
                {
                    delayleft -= Time.deltaTime;
                }
            }
        }
	}
}
