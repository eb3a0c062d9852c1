// Stand-in for the Unity player that hosts the game: scenes, the frame loop and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Engine
{
    // Real seconds a frame takes: a power of two keeps scaled time exact.
    const float frameTime = 0.125f;
    public static readonly Dictionary<string, Action> scenes = new();
    public static readonly List<string> androidCalls = new();
    public static bool quit;
    internal static readonly List<GameObject> objects = new();
    internal static Scene scene;
    static readonly List<Routine> routines = new();
    static double time;

    class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator body;
        public double until;
    }

    // Ends every object and coroutine, as a new launch of the game would.
    public static void Reset()
    {
        objects.ToList().ForEach(Object.DestroyImmediate);
        routines.Clear();
        androidCalls.Clear();
        Time.timeScale = 1;
        quit = false;
    }

    // Destroys what DontDestroyOnLoad did not keep, builds the named scene and wakes its active
    // objects once their fields are set.
    internal static void Load(string name)
    {
        objects.Where(g => !g.kept).ToList().ForEach(Object.DestroyImmediate);
        scene.name = name;
        int first = objects.Count;
        scenes.GetValueOrDefault(name)?.Invoke();
        foreach (MonoBehaviour b in objects.Skip(first).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
        {
            if (b && b.gameObject.activeSelf)
            {
                Call(b, "Awake");
            }
        }
    }

    // Start where it has not run, Update, then the coroutines whose wait is over, end of frame last.
    public static void Frame()
    {
        time += frameTime * Time.timeScale;
        foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => !b.started))
        {
            b.started = true;
            if (Call(b, "Start") is IEnumerator body)
            {
                StartCoroutine(b, body);
            }
        }
        foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
        {
            if (b && b.gameObject.activeSelf)
            {
                Call(b, "Update");
            }
        }
        routines.Where(r => !(r.body.Current is WaitForEndOfFrame) && r.until <= time).ToList().ForEach(Step);
        routines.Where(r => r.body.Current is WaitForEndOfFrame).ToList().ForEach(Step);
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < seconds / frameTime; i++)
        {
            Frame();
        }
    }

    // The key goes down in one frame and up in the next.
    public static void Key(KeyCode key)
    {
        Input.down = key;
        Frame();
        (Input.down, Input.up) = (null, key);
        Frame();
        Input.up = null;
    }

    internal static object Call(MonoBehaviour b, string method) =>
        b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, null);

    internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
    {
        Routine r = new Routine { owner = owner, body = body };
        routines.Add(r);
        Step(r);
    }

    // Runs a coroutine to its next yield; a destroyed owner ends it.
    static void Step(Routine r)
    {
        if (!r.owner || !r.body.MoveNext())
        {
            routines.Remove(r);
            return;
        }
        r.until = r.body.Current is WaitForSeconds wait ? time + wait.seconds : time;
    }
}
