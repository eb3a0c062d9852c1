/*
 * Drives the race HUD: it shows distance travelled, sets up the time and health panels from the
 * saved Difficulty, and in hard mode runs a countdown that ends the run. When the countdown
 * reaches zero, Finished marks the pause menu as finished, shows the lost menu after two delays,
 * records the distance against the level's best and freezes time. AddTime lets other code extend
 * the countdown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {

    public Slider playerHealthSlider;
    public Text distanceText;
    public Text timeDownTXT;
    public Text totalCoins;
    [HideInInspector]
    public Transform player;
    public GameObject lostMenu;
    public Text currentRecord;
    public Text bestRecord;
    private float current;

    public GameObject timeLimitPanel;
    public GameObject healthPanel;

    private int difficulty;

    public int timeSeccond = 30;
    public int awardedTime = 10;
    public float timeDownInterval = 1f;

    IEnumerator Start()
    {
        //1 easy  2medium 3hard
        difficulty = PlayerPrefs.GetInt("Difficulty");//默认为0
        yield return new WaitForEndOfFrame();
        player = GameObject.FindGameObjectWithTag("Player").transform;
        // Difficulty 0, the default when nothing is saved, and 1 both hide the two panels; 2 shows
        // health only, and 3 shows both and starts the countdown.
        if (difficulty != 0)
        {
            if (difficulty == 1)
            {
                timeLimitPanel.SetActive(false);
                healthPanel.SetActive(false);
            }
            if (difficulty == 2)
            {
                timeLimitPanel.SetActive(false);
                healthPanel.SetActive(true);
            }
            if (difficulty == 3)
            {
                timeLimitPanel.SetActive(true);
                healthPanel.SetActive(true);
                // The loop ends once the countdown has started Finished. Each wait is in scaled time,
                // so the countdown stops while timeScale is 0.
                while (true)
                {
                    yield return new WaitForSeconds(timeDownInterval);
                    timeSeccond--;
                    // The label stops at 0.
                    if (timeSeccond > 0)
                    {
                        timeDownTXT.text = timeSeccond.ToString();
                    }
                    else
                    {
                        timeDownTXT.text = "0";
                    }
                    if (timeSeccond <= 0)
                    {
                        StartCoroutine("Finished");
                        yield break;
                    }
                }
            }
        }
        else
        {
            timeLimitPanel.SetActive(false);
            healthPanel.SetActive(false);
        }
    }

    IEnumerator Finished()
    {
        FindObjectOfType<PauseMenu>().isFinished = true;
        yield return new WaitForSeconds(3);
        // The first wait runs at whatever timeScale is current; setting 1 here makes the second
        // wait take 3 real seconds before the lost menu appears.
        Time.timeScale = 1;
        yield return new WaitForSeconds(3);
        lostMenu.SetActive(true);
        AdController._AdController.ShowAD();
        ManageRecords();
        totalCoins.text = PlayerPrefs.GetInt("TotalCoins").ToString();
        Time.timeScale = 0;
    }

    void Update ()
    {
        if (!player)
            return;
        // Distance is the whole units of z divided by 10, so z = 57.8 shows 5.7.
        current = Mathf.Floor(player.position.z) / 10;//Mathf.Floor:向下取整
        distanceText.text = current.ToString();
    }

   public void AddTime(bool half)
    {
        // Integer division: with awardedTime 10 a half award adds 5, and with 11 it also adds 5.
        if (half)
            timeSeccond += awardedTime / 2;
        else
            timeSeccond += awardedTime;
    }

    void ManageRecords()
    {
        currentRecord.text = current.ToString();
        // A stored best of 0, which is also what a missing key returns, counts as no record and is
        // overwritten by the current distance.
        if (PlayerPrefs.GetFloat("BestRecord" + PlayerPrefs.GetInt("LevelID")) == 0)
        {
            bestRecord.text = current.ToString();
            PlayerPrefs.SetFloat("BestRecord" + PlayerPrefs.GetInt("LevelID"), current);

        }
        else if (current >= PlayerPrefs.GetFloat("BestRecord" + PlayerPrefs.GetInt("LevelID")))//显示最靠前的位置
        {
            bestRecord.text = currentRecord.text;
            PlayerPrefs.SetFloat("BestRecord" + PlayerPrefs.GetInt("LevelID"), current);
        }
        else
        {
            bestRecord.text = PlayerPrefs.GetFloat("BestRecord" + PlayerPrefs.GetInt("LevelID")).ToString();
        }
    }
}
