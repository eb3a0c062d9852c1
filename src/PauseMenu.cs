/*
 * Runs the in-race pause menu: Escape freezes time and shows the panel, and the buttons resume,
 * restart the scene or load the garage scene, each making an ad call first. Leaving the pause
 * restores Time.timeScale from the saved TimeScale preference, falling back to 2. It also loads
 * and saves the steering sensitivity and applies it to the RacerController on the object tagged
 * Player.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour {

    public GameObject pauseMenu;

    private AudioSource As;

    public Text exitLoadingText;

    public Text steerText;

    public Slider steerSlider;



    public string garageName = "Garage";

    [HideInInspector]
    public bool isFinished;

    IEnumerator Start()
    {
        // Defers the lookup until the end of the first frame, so objects set up during this
        // frame's Start calls can be found.
        yield return new WaitForEndOfFrame();
        steerSlider.value = PlayerPrefs.GetFloat("MaxSteer");
        GameObject.FindGameObjectWithTag("Player").GetComponent<RacerController>().maxSteer = steerSlider.value;
        steerText.text = Mathf.Floor(steerSlider.value).ToString();
    }

    void Update () {
	    if(Input.GetKeyDown(KeyCode.Escape))
        {
            Pause();
        }
	}

    public void Resume()
    {
        AdController._AdController.ShowAD();
        pauseMenu.SetActive(false);

        // GetFloat returns 0 for a missing key, so 0 means no saved speed; without this check
        // resuming would leave the game frozen.
        if (PlayerPrefs.GetFloat("TimeScale") != 0)
        {
            Time.timeScale = PlayerPrefs.GetFloat("TimeScale");
        }
        else
        {
            Time.timeScale = 2;
        }
    }

    public void Retry()
    {
        AdController._AdController.ShowAD();
        if (PlayerPrefs.GetFloat("TimeScale") != 0)
        {
            Time.timeScale = PlayerPrefs.GetFloat("TimeScale");
        }
        else
        {
            Time.timeScale = 2;
        }
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void Exit()
    {
        AdController._AdController.ShowADChangeScene();
        if (PlayerPrefs.GetFloat("TimeScale") != 0)
        {
            Time.timeScale = PlayerPrefs.GetFloat("TimeScale");
        }
        else
        {
            Time.timeScale = 2;
        }
        exitLoadingText.text = "稍等...";
        SceneManager.LoadSceneAsync(garageName);
    }

    public void Pause()
    {
        // Once ScoreManager has marked the run finished, Escape no longer opens the menu or
        // changes timeScale.
        if (isFinished == false)
        {
            Time.timeScale = 0;
            pauseMenu.SetActive(true);
            AdController._AdController.ShowADChangeScene();
        }
    }

    public void SetSteerSens()
    {
        GameObject.FindGameObjectWithTag("Player").GetComponent<RacerController>().maxSteer = steerSlider.value;
        PlayerPrefs.SetFloat("MaxSteer", steerSlider.value);
        steerText.text = Mathf.Floor(steerSlider.value).ToString();
    }
}
