/*
 * Eases the AudioSource volume toward goalvolume each frame by lerping: by volumedrop when above
 * the goal, and by volumegain (clamped to 0–1) otherwise. For example, volume 0, goal 1 and gain
 * 0.1 give 0.1, then 0.19.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioSourceControl : MonoBehaviour
{

    public float goalvolume;
    public float volumegain;
    public float volumedrop;

    // Use this for initialization
    void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{

	    float currentvolume = GetComponent<AudioSource>().volume;
	    volumegain = Mathf.Clamp(volumegain, 0, 1);

	    if (currentvolume > goalvolume)
	    {
	        currentvolume = Mathf.Lerp(currentvolume, goalvolume, volumedrop);
	    }
	    else
	    {
	        currentvolume = Mathf.Lerp(currentvolume, goalvolume, volumegain);
	    }

        GetComponent<AudioSource>().volume = currentvolume;
    }
}
