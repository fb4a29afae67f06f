/*
 * Sways the camera about its vertical axis. Each frame it applies a small sinusoidal yaw, and if
 * that would reach maxrotation degrees from the start rotation, it returns to the rotation of two
 * frames earlier.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraScript : MonoBehaviour 
{

    public Vector3 initialoffset;
    public float power = 0.01f;
    public float period = 1f;
    public float maxrotation = 0.3f;
    private Quaternion startrotation;
    private Quaternion[] PreviousRotations = new Quaternion[2];

  // Use this for initialization
    void Awake () 
	{
        startrotation = transform.rotation;
        // The sway begins at one edge of the allowed range, and Quaternion.Angle works in degrees,
        // so maxrotation is in degrees too.
        transform.Rotate(new Vector3(0, -maxrotation, 0));
        PreviousRotations[0] = PreviousRotations[1] = transform.rotation;
    }
	
	// Update is called once per frame
	void Update () 
	{
        Quaternion nextrotation = transform.rotation*Quaternion.Euler(new Vector3(0, power * Mathf.Sin(2 * Mathf.PI / period * Time.time), 0));
        PreviousRotations[1] = PreviousRotations[0];
        PreviousRotations[0] = transform.rotation;

        if (Quaternion.Angle(startrotation, nextrotation) < maxrotation)
        {
            transform.rotation = nextrotation;
        }
        else
        {
            transform.rotation = PreviousRotations[1];
        }
	}
}
