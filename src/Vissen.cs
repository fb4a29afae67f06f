/*
 * Shows every lily sprite when the Control raises the combined tree, fish and flower event, the
 * only event this component subscribes to.
 */
using UnityEngine;

public class Vissen : MonoBehaviour {

    public SpriteRenderer[] Lelies;
    // Use this for initialization
    void Start () {
        Control.GetSingle().theEvents.BoomVissenBloemen += Vissenboombloemen;
    }

    void HandleOnly(int intensity)
    {
        
    }

    void Vissenboombloemen(int intensity)
    {
        //Plant the lilies.
        foreach(SpriteRenderer lelie in Lelies)
        {
            lelie.enabled = true;
        }
        
    }
}
