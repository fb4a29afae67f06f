using UnityEngine;

public class HierarchyBottom : MonoBehaviour {

    public int steps;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Each frame this moves the object to the end, then back by `steps`, so it stays that many
		// places above the last sibling.
		transform.SetAsLastSibling();
	    transform.SetSiblingIndex(transform.GetSiblingIndex() - steps);
	}
}
