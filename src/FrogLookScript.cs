/*
 * Turns the frog's sprite toward a dragged touch and plays a frog sound when a touch ends near it.
 * It hooks into TouchInput events only when that component is present.
 */
using UnityEngine;

public class FrogLookScript : MonoBehaviour {

    public Sprite[] LinksMiddenRechts = new Sprite[3];
    public float MiddleAreaWidth;
    private float middlemargin;
    private float OwnXPos;
    private float OwnYpos;
    public float detectionSoundradius = 25;
    public float normalwidth = 739;

    // Use this for initialization
    void Start ()
    {
        // The pixel radius scales with screen width over normalwidth. For example, 25 becomes 50
        // on a screen twice normalwidth wide.
        detectionSoundradius *= Screen.width/normalwidth;
        // The frog's screen position is taken once here, so later movement of the frog or camera
        // is not reflected.
        OwnXPos = Camera.main.WorldToScreenPoint(transform.position).x;
        OwnYpos = Camera.main.WorldToScreenPoint(transform.position).y;
        middlemargin = MiddleAreaWidth * 0.5f;
        if (GetComponent<TouchInput>())
        {
            GetComponent<TouchInput>().Touching += Dragging;
            GetComponent<TouchInput>().TouchEnd += KikkerTalk;
        }
    }

    /// <summary>
    /// Touches left or right of the middle band pick sprite 0 or 2. Touches inside the band but
    /// above the frog keep the current sprite.
    /// </summary>
    private void Dragging(Vector2 TouchPos)
    {
        if (TouchPos.x < OwnXPos - middlemargin)
        {
            GetComponent<SpriteRenderer>().sprite = LinksMiddenRechts[0];
        }
        if (TouchPos.x > OwnXPos + middlemargin)
            {
            GetComponent<SpriteRenderer>().sprite = LinksMiddenRechts[2];
        }
        // This check runs last, so a touch in the middle band below the frog shows the middle sprite.
        if ((TouchPos.x >= OwnXPos - middlemargin) && (TouchPos.x <= OwnXPos + middlemargin) && (TouchPos.y < OwnYpos))
        {
            GetComponent<SpriteRenderer>().sprite = LinksMiddenRechts[1];
        }
    }

    private void KikkerTalk(Vector2 TouchPos)
    {
        if (Vector2.Distance(new Vector2(OwnXPos, OwnYpos),TouchPos)< detectionSoundradius)
        {
            Control.GetSingle().AudioManager.PlayKikker(gameObject);
        }

    }
}
