using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class DestroyWhenDonePlaying : MonoBehaviour
{

    private AudioSource AS;

	// Use this for initialization
	void Start () 
	{
        AS = GetComponent<AudioSource>();
        AS.Play();
    }
	
	// Update is called once per frame
	void Update () 
	{
	    // Destroys the object on the first frame the source is not playing, including when it is
	    // paused or stopped.
	    if (!AS.isPlaying)
	    {
	        Destroy(this.gameObject);
	    }

	}
}
