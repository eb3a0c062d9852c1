// Plays the game's scenes as the Unity player would, driven by commands read one a line from standard input.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Game
{
    public static void Main()
    {
        // Scenes must be registered before the first load, because loading builds a scene only
        // from what is registered; the first frame then runs each Start, so the first printout
        // shows the started scene.
        Register();
        SceneManager.LoadScene("Garage");
        Engine.Frame();
        Console.WriteLine(Show());
        string line;
        // The loop stops at the end of input or once Application.Quit has set Engine.quit.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            try
            {
                Console.WriteLine(Run(line) ? Show() : "commands: esc | click Type.Method [arg] | set Type.field value"
                    + " | steer V | drive Z | pref KEY VALUE | load NAME | wait N");
            }
            catch (Exception e)
            {
                // Reflection wraps a script's exception in a TargetInvocationException, so the
                // innermost message is printed, and a failing command ends only its own line.
                Console.WriteLine(e.GetBaseException().Message);
            }
        }
    }

    // Registers both scenes, laid out as their scene files would be.
    public static void Register()
    {
        Engine.scenes["Garage"] = () =>
        {
            new GameObject("AdController").AddComponent<AdController>();
            // The privacy panel starts shown and the button hidden, and the button is handed to
            // PrivateHelper through its Private field.
            Panel("PrivacyPanel", true).AddComponent<PrivateHelper>().Private = Panel("PrivateButton", false).AddComponent<Button>();
            new GameObject("ExitGame").AddComponent<ExitGame>();
        };
        Engine.scenes["Race"] = () =>
        {
            new GameObject("AdController").AddComponent<AdController>();
            // The drive command finds the racer by this Player tag.
            new GameObject("Player") { tag = "Player" }.AddComponent<RacerController>();
            PauseMenu pause = new GameObject("PauseMenu").AddComponent<PauseMenu>();
            pause.pauseMenu = Panel("PausePanel", false);
            pause.exitLoadingText = Label("ExitLoadingText");
            pause.steerText = Label("SteerText");
            pause.steerSlider = new GameObject("SteerSlider").AddComponent<Slider>();
            // With this range a steer value is clamped into 10 to 40, so "steer 50" sets 40.
            pause.steerSlider.minValue = 10;
            pause.steerSlider.maxValue = 40;
            ScoreManager score = new GameObject("ScoreManager").AddComponent<ScoreManager>();
            score.distanceText = Label("DistanceText");
            score.timeDownTXT = Label("TimeDownText");
            score.timeDownTXT.text = "30";
            score.totalCoins = Label("TotalCoinsText");
            score.currentRecord = Label("CurrentRecordText");
            score.bestRecord = Label("BestRecordText");
            score.lostMenu = Panel("LostMenu", false);
            score.timeLimitPanel = Panel("TimeLimitPanel", true);
            score.healthPanel = Panel("HealthPanel", true);
        };
    }

    static GameObject Panel(string name, bool active)
    {
        // The Panel tag lets Show and the tests list a panel, but only while it is active, because
        // tag lookups skip inactive objects.
        GameObject panel = new GameObject(name) { tag = "Panel" };
        panel.SetActive(active);
        return panel;
    }

    static Text Label(string name) => new GameObject(name).AddComponent<Text>();

    // What the player sees: the scene, timeScale, the panels shown and each text.
    public static string Show() => SceneManager.GetActiveScene().name + ", timeScale " + Time.timeScale
        + "\nshown: " + string.Join(", ", GameObject.FindGameObjectsWithTag("Panel").Select(g => g.name))
        + string.Concat(Object.FindObjectsOfType<Text>().Select(t => "\n" + t.gameObject.name + ": " + t.text));

    // Runs one command and the frames it takes; false for an unknown one.
    public static bool Run(string line)
    {
        // Two empty words are appended so that words[1] and words[2] always exist; "esc" becomes
        // esc, empty, empty, and "wait 2" gets an empty third word.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Concat(new[] { "", "" }).ToArray();
        string[] member = words[1].Split('.');
        // The target is the first active MonoBehaviour whose type name is the part before the dot;
        // when there is none, click and set fall through to default and the usage is printed.
        MonoBehaviour target = Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(b => b.GetType().Name == member[0]);
        switch (words[0])
        {
            case "esc":
                Engine.Key(KeyCode.Escape);
                return true;
            case "click" when target:
                MethodInfo method = target.GetType().GetMethod(member[1]);
                // Every parameter gets the same third word converted to its type: "click
                // ScoreManager.AddTime true" passes true, and a method without parameters gets an
                // empty array.
                method.Invoke(target, method.GetParameters().Select(p => Convert.ChangeType(words[2], p.ParameterType)).ToArray());
                break;
            case "set" when target:
                FieldInfo field = target.GetType().GetField(member[1]);
                field.SetValue(target, Convert.ChangeType(words[2], field.FieldType));
                break;
            case "steer":
                PauseMenu pause = Object.FindObjectOfType<PauseMenu>();
                pause.steerSlider.value = float.Parse(words[1]);
                pause.SetSteerSens();
                break;
            case "drive":
                GameObject.FindGameObjectWithTag("Player").transform.position = new Vector3(0, 0, float.Parse(words[1]));
                break;
            case "pref":
                // Every pref is stored as a float, and integer settings such as Difficulty are
                // read back from that same stored text.
                PlayerPrefs.SetFloat(words[1], float.Parse(words[2]));
                break;
            case "load":
                SceneManager.LoadScene(words[1]);
                break;
            // Frames run while their count is below seconds divided by the 0.125 frame time, so
            // "wait 1" runs eight frames and "wait 0.3" runs three. Like esc, it returns before
            // the extra frame below.
            case "wait":
                Engine.Run(float.Parse(words[1]));
                return true;
            default:
                return false;
        }
        // Every other command is followed by one frame, so Start and Update see the change before
        // the scene is shown.
        Engine.Frame();
        return true;
    }
}
