/*
 * Keeps one persistent instance reachable through a static field and forwards ad, video,
 * more-games and exit requests to the current Android activity by calling a Java method of the
 * same name on it. While pingce is true, every request except exit is only logged, and exit quits
 * the application directly. Other scripts call these methods through _AdController, so an instance
 * must have run Awake first.
 */
using UnityEngine;

public class AdController : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later copies destroy themselves, so this keeps pointing
    /// at the one that survives scene loads.
    /// </summary>
    public static AdController _AdController;
    public bool pingce;
    void Awake()
    {
        // A second AdController arriving with a newly loaded scene is removed at once, keeping the
        // first one and its settings.
        if (_AdController)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            _AdController = this;
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }
    public void ShowAD()
    {
        print("广告");
        if (pingce==false)
        {
            // Each call looks up UnityPlayer.currentActivity afresh, and the using blocks dispose
            // the Java references once the call returns.
            using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    obj_Activity.Call("ShowAD");
                }
            }
        }
    }
    public void ShowADChangeScene()
    {
        print("ShowADChangeScene");
        if (pingce == false)
        {
            using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    obj_Activity.Call("ShowADChangeScene");
                }
            }
        }
    }
    public void WatchVideo()
    {
        print("WatchVideo");
        if (pingce == false)
        {
            using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    obj_Activity.Call("WatchVideo");
                }
            }
        }
    }
    public void exit()
    {
        print("exit");
        // Unlike the other methods, exit acts in both modes: it quits from Unity when pingce is
        // set and otherwise leaves it to the activity.
        if (pingce == true)
        {
            Application.Quit();
        }
        else
        {
            using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    obj_Activity.Call("exit");
                }
            }
        }
    }
    public void MoreGame()
    {
        print("MoreGame");
        if (pingce == false)
        {
            using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    obj_Activity.Call("MoreGame");
                }
            }
        }
    }
}
