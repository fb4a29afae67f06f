using UnityEngine;
using UnityEngine.SceneManagement;

public class ResetGame : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
    
    }

    // Update is called once per frame
    private void Update ()
    {

    }

    public void ResettheGame()
    {
        // Build index 0 is the first scene in the build settings.
        SceneManager.LoadScene(0);
    }

    public void ReloadScene()
    {
        // Reloads the active scene by its index, which resets all of its objects.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
