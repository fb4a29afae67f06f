/*
 * Unity component holding one public float, size; Start and Update are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplaySize : MonoBehaviour {

	public float size;

	void Start(){
	}
	void Update () {
	}
}
