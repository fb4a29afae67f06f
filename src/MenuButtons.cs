/*
 * Button actions for the menu: swapping the active panel for the next or previous one, and
 * starting the game. Starting shows the fade image and an optional loading sprite, then loads the
 * first scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class MenuButtons : MonoBehaviour {

    public string nameofFirstScene = "scene1";
    public Sprite LoadingScreen;
    public FadeIn Fade;
    public GameObject nextScreen;
    public GameObject prevScreen;
    public GameObject self;

    public void NextScreen()
    {
        nextScreen.SetActive(true);
        self.SetActive(false);
    }

    public void PrevScreen()
    {
        prevScreen.SetActive(true);
        self.SetActive(false);
    }

    public void StartGame()
    {
        Fade.GetComponent<Image>().enabled = true;
        if (LoadingScreen)
        {
            gameObject.GetComponent<Image>().sprite = LoadingScreen;
        }
        StartCoroutine("ChangeScene");
    }

    IEnumerator ChangeScene()
    {
        // The wait uses scaled time, so the fade image and loading sprite show for 0.4 seconds
        // before LoadScene replaces the scene.
        yield return new WaitForSeconds(0.4f);
        SceneManager.LoadScene(nameofFirstScene);
    }
}
