/*
 * Empty component: Start and Update do nothing.
 */
using UnityEngine;

public class tutorialWin : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }
}
