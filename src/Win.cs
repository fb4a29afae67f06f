/*
 * Checks level completion every frame. The first two tutorials need at least
 * MinimumNodesWithConnection connected nodes and the flower element used; tutorial3 also needs
 * Bloemtut.allintensitiesreached. When that holds, Transition waits, hides the nodes, waits again
 * and loads the next scene by build index. In main, once enough nodes are connected and all three
 * elements are used, it hides the nodes and shows a darkening Image, capping its alpha at 0.6. It
 * also enables BezintEerGeBegint once that alpha reaches 0.3.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Win : MonoBehaviour
{
    public enum levels { tutorial1, tutorial2, tutorial3, main }
    public Image BezintEerGeBegint;

    public BloemTutorial Bloemtut;
    public levels CurrentLevel = levels.main;
    public int MinimumNodesWithConnection = 6;

    void Start()
    {

    }

    void Update()
    {
        if (CurrentLevel != levels.main && CurrentLevel != levels.tutorial3)
        {
            // Covers tutorial1 and tutorial2.
            if (Control.GetSingle().theNodeManager.NodesWithAConnection() >= MinimumNodesWithConnection &&
            Control.GetSingle().theEvents.usedBloemen)
            {
                StartCoroutine("Transition");
                // Update stops here so the transition starts once; the coroutine runs on.
                enabled = false;
            }
        }
        if (CurrentLevel == levels.tutorial3)
        {
            if (Bloemtut.allintensitiesreached && Control.GetSingle().theNodeManager.NodesWithAConnection() >= MinimumNodesWithConnection && Control.GetSingle().theEvents.usedBloemen)
            {
                StartCoroutine("Transition");
                enabled = false;
            }
        }
        if (CurrentLevel == levels.main)
        {
            if (Control.GetSingle().theNodeManager.NodesWithAConnection() >= MinimumNodesWithConnection &&
            Control.GetSingle().theEvents.UsedAllElements())
            {          
                // This branch does not disable the component, so these steps repeat every frame
                // while the condition holds and the alpha checks below are re-evaluated each time.
                Control.GetSingle().theNodeManager.HideNodes(true);
                if (GetComponent<FadeOut>())
                {
                    Destroy(GetComponent<FadeOut>());
                }
                if (GetComponent<Image>())
                {
                    Image Donker = GetComponent<Image>();
                    Donker.enabled = true;
                    if (Donker.color.a >= 0.3f)
                    {
                        if (BezintEerGeBegint)
                        {
                            BezintEerGeBegint.enabled = true;
                        }
                    }
                    if (Donker.color.a >= 0.6f)
                    {
                        // Caps the overlay's alpha at 0.6.
                        Donker.color = new Color(Donker.color.r, Donker.color.g, Donker.color.b, 0.6f);
                    }

                }
                if (GetComponent<FadeIn>())
                {
                    GetComponent<FadeIn>().fractionalphagain = 1.0001f;
                }
            }
        }
    }

    IEnumerator Transition()
    {
        yield return new WaitForSeconds(1.5f);
        Control.GetSingle().theNodeManager.HideNodes(true);
        yield return new WaitForSeconds(1.5f);
        // Loads the scene that follows the current one in the build order.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);

    }
}
