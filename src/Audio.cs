/*
 * Drives the scene's audio mix. Start creates child looping sources from the audio-loop prefab:
 * one per music clip, one per soundscape and one for the woodpecker. Each starts playing at goal
 * volume 0. Every frame Update sets only goal volumes, picking a music loop from the happiness
 * band and a soundscape from the Wolk's sky state. The AudioSourceControl on each child does the
 * actual fading. Play methods spawn self-destroying one-shot sources.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class Audio : MonoBehaviour {
   

    public float happiness;

    public bool Mute;
    public bool muteClips;
    public AudioClip[] Clips = new AudioClip[3];
    public float[] happylimits;

    public bool MuteScapes;
    public AudioClip[] Soundscapes = new AudioClip[3];

    public AudioClip[] KikkerSound = new AudioClip[3];
    public bool MuteOneshots;

    public bool MuteUI;
    public AudioClip[] UIDrops = new AudioClip[3];

    public AudioClip BloesemBoom;
    public AudioClip HerfstBoom;
    public AudioClip DodeBoom;
    public AudioClip Donder;

    public AudioClip SpechtSound;
    public bool MuteSpecht;

    private AudioListener MainListener;

    private List<AudioSourceControl> Loops = new List<AudioSourceControl>();
    private List<AudioSourceControl> Scapes = new  List<AudioSourceControl>();

    private Wolk wolk;

    private GameObject Specht;

    private bool UIPass;

    void Start()
    {
        // Any scene not named scene1 starts muted, and Update keeps the listener disabled every
        // frame while Mute is set.
        if (SceneManager.GetActiveScene().name != ("scene1"))
        {
            Mute = true;
            Debug.Log("Muted all Sound because it is not the main scene");
        }
        MainListener = FindObjectOfType<AudioListener>();
        wolk = FindObjectOfType<Wolk>();

        for (int i = 0; i < Clips.Length; i++)
        {
            // The prefab at audiolooppath must carry both an AudioSource and an
            // AudioSourceControl. Playback starts now, so from then on only the goal volume
            // decides whether a loop is heard.
            GameObject Ploep = Instantiate(Resources.Load<GameObject>(Control.GetSingle().audiolooppath));
            Ploep.transform.parent = transform;
            Ploep.GetComponent<AudioSource>().clip = Clips[i];
            Loops.Add(Ploep.GetComponent<AudioSourceControl>());
            Ploep.GetComponent<AudioSourceControl>().goalvolume = 0;
            Ploep.GetComponent<AudioSource>().Play();
            Ploep.name = "BackgroundMusic" + i;
        }

        
        for (int i = 0; i < Soundscapes.Length; i++)
        {
            GameObject Ploep = Instantiate(Resources.Load<GameObject>(Control.GetSingle().audiolooppath));
            Ploep.transform.parent = transform;
            Ploep.GetComponent<AudioSource>().clip = Soundscapes[i];
            Scapes.Add(Ploep.GetComponent<AudioSourceControl>());
            Ploep.GetComponent<AudioSourceControl>().goalvolume = 0;
            Ploep.GetComponent<AudioSource>().Play();
            Ploep.name = "AmbientSoundBasedonClouds" + i;
        }

        Specht = Instantiate(Resources.Load<GameObject>(Control.GetSingle().audiolooppath));
        Specht.transform.parent = transform;
        Specht.GetComponent<AudioSource>().clip = SpechtSound;
        Specht.GetComponent<AudioSourceControl>().goalvolume = 0;
        Specht.GetComponent<AudioSource>().Play();
        Specht.name = "Specht";
    }

    void Update()
    {
        MainListener.enabled = !Mute;
        // happylimits must be ascending and non-empty, and clamping to its first and last entries
        // keeps happiness inside the bands.
        happiness = Mathf.Clamp(happiness, happylimits[0], happylimits[happylimits.Length - 1]);

        // Each pair of neighbouring limits is a band that selects Loops[i], so Clips needs at
        // least happylimits.Length - 1 entries. With limits 0, 10, 20, a happiness of 10 falls in
        // band 1 because upper bounds are exclusive. A happiness of 20 also lands in band 1,
        // because the last band includes its top.
        for (int i = 0; i < (happylimits.Length - 1); i++)
        {
            bool prefoundPlayer = false;

            if (happiness >= happylimits[i] && happiness < happylimits[i+1])
            {
                prefoundPlayer = true;
            }

            if (happiness >= happylimits[i] && happiness <= happylimits[i + 1] && i == (happylimits.Length - 2))
            {
                prefoundPlayer = true;
            }

            // muteClips overrides the band choice and fades every music loop out.
            if (muteClips == true)
            {
                prefoundPlayer = false;
            }

            if (prefoundPlayer)
            {
                Loops[i].goalvolume = 1;
            }
            else
            {
                Loops[i].goalvolume = 0;
            }
            
            }

        // Without a Wolk the soundscape goals are left as they are. Otherwise all are zeroed
        // first, so only the one matching the sky state keeps goal 1.
        if (wolk)
        {
            foreach (AudioSourceControl A in Scapes)
            {
                A.goalvolume = 0;
            }

            if (!MuteScapes)
            {
                // Soundscapes index 0 is normaal (clear sky), 1 is bewolkt and 2 is storm, so three entries are
                // required.
                if (wolk.Luchtstate == Wolk.lucht.normaal)
                {
                    Scapes[0].goalvolume = 1;
                }
                if (wolk.Luchtstate == Wolk.lucht.bewolkt)
                {
                    Scapes[1].goalvolume = 1;
                }
                if (wolk.Luchtstate == Wolk.lucht.storm)
                {
                    Scapes[2].goalvolume = 1;
                }
            }
        }


        // Muting the woodpecker only lowers its goal volume, and the source keeps playing.
        if (Specht.GetComponent<AudioSource>().isPlaying && MuteSpecht)
        {
            Specht.GetComponent<AudioSourceControl>().goalvolume = 0;
        }

    }

    public void PlayOneShot(GameObject CallingGameObject, AudioClip ClipToPlay)
    {

        // && binds tighter than ||, so UIPass lets one sound through even when muted, and that
        // sound clears it.
        if (!Mute && !MuteOneshots || UIPass)
        {
            UIPass = false;
            GameObject Ploep = new GameObject("OneShot" + ClipToPlay.name);
            Ploep.transform.parent = transform;
            Ploep.AddComponent<AudioSource>().clip = ClipToPlay;
            // DestroyWhenDonePlaying starts the new source and removes the object once playback
            // ends.
            Ploep.AddComponent<DestroyWhenDonePlaying>();
        }
    }

    public void PlayUIDrop(GameObject CallingGameObject)
    {
         if (!MuteUI)
         {
             PlayOneShot(CallingGameObject, UIDrops[Random.Range(0, UIDrops.Length)]);
         } 
    }

    public void PlayKikker(GameObject CallingGameObject)
    {
        PlayOneShot(CallingGameObject, KikkerSound[Random.Range(0,KikkerSound.Length)]);
    }

    public void PlaySpecht(GameObject CallingGameObject)
    {
        if (!MuteSpecht)
        {
            // Volume jumps to 1, then AudioSourceControl eases it toward 0.25 by 0.2 percent of
            // the gap per frame. For example, 1 becomes 0.9985 after the first frame.
            Specht.GetComponent<AudioSource>().volume = 1;
            Specht.GetComponent<AudioSourceControl>().goalvolume = 0.25f;
            Specht.GetComponent<AudioSourceControl>().volumedrop = 0.002f;
        }

    }

    public void StopSpecht(GameObject CallingGameObject)
    {
        Specht.GetComponent<AudioSourceControl>().goalvolume = 0f;
    }
}
