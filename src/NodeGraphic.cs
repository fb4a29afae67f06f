/*
 * Drives a node's UI Image. Every frame UpdateGraphic picks a sprite from the dead and used flags
 * and neutraalboomwolkbloem. LightUp runs a coroutine that tints the image toward HighColor and
 * back. Start scales the element to the screen width.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class NodeGraphic : MonoBehaviour {

    public bool used;
    public bool dead;

    public Sprite[] DeadActiveUsedBoomWolkBloem = new Sprite[12];
    public int neutraalboomwolkbloem;
    public Color HighColor;
    public float highlighttime;
    private Image I;

    public float time;
    public int movingup;
    public Color startcolor;

    public int timesLight;

    public float normalwidth = 739;

	// Use this for initialization
	void Start ()
	{
	    I = GetComponent<Image>();

	    if (!I)
	    {
            Debug.LogWarning("please attach a image component to this poor UI element. Oh, you will get errors.");
	    }

        // Size scales by Screen.width over normalwidth: unchanged at that width, doubled at twice
        // it.
        GetComponent<RectTransform>().sizeDelta = GetComponent<RectTransform>().sizeDelta*Screen.width/normalwidth;


    }
	
	// Update is called once per frame
	void Update () 
	{
	    UpdateGraphic();
    }

    /// <summary>
    /// A dead node maps to sprite 0, unused to 1 and used to 2. Kinds 1, 2 and 3 shift 1 and 2 to
    /// 3/4, 5/6 and 7/8, while a dead node stays 0 for every kind. For example, a used node of kind
    /// 2 gets index 6.
    /// </summary>
    public void UpdateGraphic()
    {
        int currentGraph = 2;

        if (!dead)
        {
            if (!used)
            {
                currentGraph = 1;
            }
            else
            {
                currentGraph = 2;
            }
        }
        else
        {
            currentGraph = 0;
        }

        if(neutraalboomwolkbloem == 1)
        {
            if (currentGraph == 1)
            {
                currentGraph = 3;
            }
            if (currentGraph == 2)
            {
                currentGraph = 4;
            }
        }

        if (neutraalboomwolkbloem == 2)
        {
            if (currentGraph == 1)
            {
                currentGraph = 5;
            }
            if (currentGraph == 2)
            {
                currentGraph = 6;
            }
        }

        if (neutraalboomwolkbloem == 3)
        {
            if (currentGraph == 1)
            {
                currentGraph = 7;
            }
            if (currentGraph == 2)
            {
                currentGraph = 8;
            }
        }


        // This is where the updating of the graphics happen
        I.sprite = DeadActiveUsedBoomWolkBloem[currentGraph];
        
    }

    public void LightUp()
    {
        // Resetting time and movingup restarts the tint from white, even in the middle of a
        // highlight.
        time = 0;
        startcolor = new Color(1,1,1,1);
        movingup = 1;
        // Another call during a highlight stops the running one, so only one advances time.
        timesLight++;
        StopCoroutine("HighLight");
        StartCoroutine("HighLight");
    }

    IEnumerator HighLight()
    {
        while (movingup == 1)
        {
            time += Time.deltaTime;
            if (time >= highlighttime)
            {
                movingup = 2;
            }

            // Color.Lerp clamps its factor, so when time overshoots highlighttime the colour is
            // exactly HighColor. When time drops below 0 on the way back, the colour is exactly
            // white.
            I.color = Color.Lerp(startcolor, HighColor, time/highlighttime);
            yield return new WaitForEndOfFrame();
        }

        while (movingup == 2)
        {
            time -= Time.deltaTime;
            if (time <= 0)
            {
                movingup = 0;
            }
            I.color = Color.Lerp(startcolor, HighColor, time / highlighttime);
            yield return new WaitForEndOfFrame();
        }

    }
}
