using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[RequireComponent (typeof (SpriteRenderer))]
public class ChangeSpriteEffect : MonoBehaviour {

    public float delay;
    private float usedelay;
    SpriteRenderer SR;
    public float alphagain = 0.03f;
    // Use this for initialization
    private void Start () {
        SR = GetComponent<SpriteRenderer>();
	}

    // Update is called once per frame
    private void Update () {
		
	}

    //Change the sprite of the element.
    public void ChangeSprite(Sprite spr)
    {
        usedelay = delay;
        StartCoroutine("ChangeeSpritee", spr);
    }

    //A little animation to change the sprite in a fading way.
    IEnumerator ChangeeSpritee(Sprite spr)
    {
        // The wait counts down real frame time, so a delay of 0.5 starts the fade after roughly
        // half a second; a delay below zero skips the wait.
        while(usedelay >= 0)
        {
            yield return new WaitForEndOfFrame();
            usedelay -= Time.deltaTime;
        }
        //Create new object with new sprite.
        GameObject g = new GameObject("BoomChangeSprite");
        g.transform.parent = this.transform;
        g.transform.localScale = Vector3.one;
        // The copy sits a hair closer in z so it draws over the original while both are visible.
        g.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z - 0.000001f);
        g.AddComponent<SpriteRenderer>().sprite = spr;
        g.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        // With the default gain of 0.03 the crossfade takes about 34 frames, so its length depends
        // on frame rate.
        while (g.GetComponent<SpriteRenderer>().color.a < 0.99)
        {
            g.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, g.GetComponent<SpriteRenderer>().color.a + alphagain);
            // The original fades out as the copy fades in, keeping the combined look close to full
            // opacity.
            SR.color = new Color(1, 1, 1, 1 - g.GetComponent<SpriteRenderer>().color.a);
            yield return new WaitForEndOfFrame();
        }
        // The real sprite is swapped only once the copy is opaque, so destroying the copy shows no
        // jump.
        SR.sprite = spr;
        SR.color = new Color(1, 1, 1, 1);
        Destroy(g);
    }
}
