/*
 * Shows this panel only on the first launch and records a Private preference key, so later
 * launches hide it and show the Private button instead; Ret dismisses the panel the same way.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrivateHelper : MonoBehaviour {
    public PrivateHelper Instance;
    private Text content;
    public Button Private;
    void Awake() {
        print("执行awake+++++++++++++++++++");
        Instance = this;

        if (!PlayerPrefs.HasKey("Private"))//如果没有存档
        {
            Debug.Log("存档");
            gameObject.SetActive(true);
            PlayerPrefs.SetInt("Private", 5555555);
        }
        else//如果有
        {
            gameObject.SetActive(false);
            Private.gameObject.SetActive(true);
        }
    }

    void Start() {

    }
    void Update() {

    }

    public void Ret() {
        Private.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }
}
